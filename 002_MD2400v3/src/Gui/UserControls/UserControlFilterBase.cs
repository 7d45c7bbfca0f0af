using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace MD2400v3.Gui.UserControls
{
	/// <typeparam name="O">The Type of object that will be filtered</typeparam>
	public abstract class UserControlFilterBase<O> : UserControlBase
	{
		#region Fields

		private ScrollViewer mViewer;
		private WrapPanel mPanel;

		#endregion

		#region Properties

		/// <summary>
		/// if the checkbox will contain different values the next time used the refresh must be set to true
		/// </summary>
		public bool RefreshValues
		{
			get; set;
		}

		/// <summary>
		/// The scrollbar property for the horizontal scrolling
		/// </summary>
		public ScrollBarVisibility ScrollHorizontal
		{
			get { return mViewer.HorizontalScrollBarVisibility; }
			set { mViewer.HorizontalScrollBarVisibility = value; }
		}

		/// <summary>
		/// The scrollbar property for the vertical scrolling
		/// </summary>
		public ScrollBarVisibility ScrollVertical
		{
			get { return mViewer.VerticalScrollBarVisibility; }
			set { mViewer.VerticalScrollBarVisibility = value; }
		}

		/// <summary>
		/// A function to get the correct values from a class to do the filtering
		/// </summary>
		public Func<List<O>> ValuesFunction { get; set; }

		/// <summary>
		/// The function to call when a selected filter will have to do another filtering
		/// </summary>
		public Action<List<O>> CallBack { get; set; }

		/// <summary>
		/// The filters have to added in the correct order so they can be found in a function
		/// </summary>
		public List<Data.Gui.IFilterValue<O>> Filters { get; protected set; }

		#endregion

		public UserControlFilterBase() : base()
		{
			InitialiseComponent();
		}

		protected override void LanguageChanged(object sender)
		{
		}

		/// <summary>
		/// Lines built without a remove action cannot be removed; this keeps at least one line in
		/// the panel.
		/// </summary>
		public void AddFilterLine(bool canRemove)
		{
			if (canRemove)
				mPanel.Children.Add(new UserControlFilterLine<O>(Filters, CallBackChanged, RemoveFilter));
			else
				mPanel.Children.Add(new UserControlFilterLine<O>(Filters, CallBackChanged, null));
		}

		#region Private functions (except events)

		/// <summary>
		/// The wrap panel sits inside the scroll viewer, so ScrollHorizontal and ScrollVertical are
		/// only usable after the constructor has run.
		/// </summary>
		private void InitialiseComponent()
		{
			mPanel = new WrapPanel();
			mPanel.Orientation = Orientation.Horizontal;

			mViewer = new ScrollViewer();
			mViewer.Content = mPanel;
			AddChild(mViewer);
		}

		/// <summary>
		/// Remove a filter with more than 1 filter
		/// </summary>
		/// <param name="filter"></param>
		private void RemoveFilter(UserControlFilterLine<O>filter)
		{
			// The list is filtered again after removal so the dropped criterion stops applying at
			// once.
			mPanel.Children.Remove(filter);
			CallBackChanged();
		}

		#endregion

		#region public functions

		/// <summary>
		/// All the filter will be checked with the current values and the result Action will be called
		/// </summary>
		public void CallBackChanged()
		{
			if (CallBack != null)
			{
				List<O> newList = new List<O>();

				// ValuesFunction is only called when CallBack is set, and the list is rebuilt from
				// it on every change.
				foreach (O o in ValuesFunction())
				{
					if (CheckFilter(o))
						newList.Add(o);
				}
				CallBack(newList);
			}
		}

		public bool CheckFilter(O o)
		{
			bool isIt = true;
			int count = Filters.Count;

			var valid = new List<Tuple<int, bool>>();

			//get for every line if the item is valid
			foreach (UserControlFilterLine<O> line in mPanel.Children)
			{
				// The line's index into Filters is the criterion key, so lines on the same
				// criterion are OR'ed and different criteria are AND'ed.
				int filterNumber = line.SelectedFilterNumber;
				bool check = true;
				// An ignored item counts as a match for this line, so it is never filtered out by
				// it.
				if (!line.SelectedFilter.CheckIgnore(o))
				{
					check = line.SelectedFilter.CheckValue(line.SelectedFilterValue, o);
				}
				valid.Add(Tuple.Create(filterNumber, check));
			}

			// A criterion with no lines is skipped, so it never rejects an item; with no lines at
			// all every item passes. Example: lines zone=3, zone=5, group=2 keep items in zone 3
			// or 5 that are also in group 2.
			for (int i = 0; i < count; i++)
			{
				if (valid.Exists(t => t.Item1 == i))
				{
					isIt &= valid.Exists(t => t.Item1 == i && t.Item2);
				}
			}
			return isIt;
		}
		#endregion
	}
}
