/*
 * A WPF window that lists control lines from a parameter set, narrows them by a filter control and
 * by checked flags, and starts or stops test runs on the selected lines. The filter control pulls
 * candidate lines through GetControlLines and pushes its result back through CallBackFilter, which
 * rebuilds the bound line list and then applies the flag mask held in mFlagLine. Each line entry
 * calls CallBackStart, which locks the filter, flag list and add button while any line is
 * executing. Closing the window and turning technician mode off both react to lines still
 * executing.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.Windows
{
	/// <summary>
	/// Lógica de interacción para WindowTestControl.xaml
	/// </summary>
	public partial class WindowTestControl : WindowBase
	{
		#region Atributos
		/// <summary>
		/// One shared toggle for the whole window, not per line: it decides the value written to
		/// ExecuteLine on selected lines and the start/stop button text.
		/// </summary>
		private bool mStarted;
		private Parameters mParameter;
		/// <summary>
		/// Serves only as a holder for the flag bitmask built from the checked flags; Flags equal
		/// to 0 means no flag filtering.
		/// </summary>
		private ControlLine mFlagLine;
		private ObservableCollection<DriverLineTestData> mLines;
		#endregion

		#region Notificaciones
		public WindowTestControl(Parameters parameter)
			: base(false, false, true)
		{
			InitializeComponent();
			mParameter = parameter;
			mStarted = false;
			mFlagLine = new ControlLine(0, 0);
			mLines = new ObservableCollection<DriverLineTestData>();
			ucFilter.Parameters = parameter;
			// The value source and callback must be set before AddFilterLine and CallBackChanged
			// so the first filter pass has lines to work on and a place to deliver them.
			ucFilter.ValuesFunction = new System.Func<List<ControlLine>>(this.GetControlLines);
			ucFilter.CallBack = new System.Action<List<ControlLine>>(this.CallBackFilter);
			ucFilter.AddFilterLine(true);
			ucFilter.CallBackChanged();
			ObservableCollection<ControlFlagGui> flags = new ObservableCollection<ControlFlagGui>();
			foreach (ControlFlag item in Singleton<PcConfig>.Instance.ControlFlags)
			{
				flags.Add(new ControlFlagGui(item));
			}
			// Both list boxes share the same ControlFlagGui objects, so Selected set from one
			// list's checkbox handlers acts on the item also shown in the other.
			this.lbEvents.ItemsSource = flags;
			this.lbFlags.ItemsSource = flags;
			this.lbLines.ItemsSource = mLines;
			this.Closing += new CancelEventHandler(WindowTestControl_Closing);
		}

		private void WindowTestControl_Closing(object sender, CancelEventArgs e)
		{
			if (mLines.Any(l => l.Executing) && Singleton<PcConfig>.Instance.Connected)
			{
				MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_closing_test_control"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Hand);
				// Closing is blocked only while connected; when disconnected the window still
				// closes and merely warns below.
				e.Cancel = true;
			}
			if (!Singleton<PcConfig>.Instance.Connected)
			{
				if (mLines.Any(l => l.Executing))
				{
					MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_closing_test_control"), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
		}

		protected override void LanguageChanged(object sender)
		{
			Title = Singleton<PcConfig>.Instance.GetString("test_control");
			lblFilter.Content = Singleton<PcConfig>.Instance.GetString("filter");
			lblLines.Content = Singleton<PcConfig>.Instance.GetString("control_lines");
			btnSelectAll.Content = Singleton<PcConfig>.Instance.GetString("select_all");
			btnDeSelectAll.Content = Singleton<PcConfig>.Instance.GetString("deselect_all");
			btnStartStop.Content = Singleton<PcConfig>.Instance.GetString(mStarted ? "stop_selection" : "start_selection");
			tbWarningToken.Text = Singleton<PcConfig>.Instance.GetString("warning_token_control_line");
		}

		protected override void CentralConnected(object sender, bool e)
		{
			btnStartStop.IsEnabled = e;
			lbLines.IsEnabled = e;
		}

		protected override void TechnicianChanged(object sender, TechnicianModeV3 mode, int count)
		{
			if (mode == TechnicianModeV3.TECHNICIAN_MODE_OFF)
			{
				// Executing lines are told to force stop, and start/stop and line list are
				// disabled until technician mode is on again.
				foreach (DriverLineTestData line in mLines.Where(l => l.Executing))
				{
					line.ExecuteLineForceStop = true;
				}
				btnStartStop.IsEnabled = false;
				lbLines.IsEnabled = false;
			}
			else
			{
				btnStartStop.IsEnabled = true;
				lbLines.IsEnabled = true;
			}
		}
		#endregion

		#region Funciones Generales
		private List<ControlLine> GetControlLines()
		{
			List<ControlLine> lines = new List<ControlLine>();
			foreach (ControlLine line in mParameter.ControlLines)
			{
				lines.Add(line);
			}
			return lines;
		}

		private void CallBackFilter(List<ControlLine> lines)
		{
			// Iterates a snapshot because removing from the ObservableCollection while enumerating
			// it would throw.
			foreach (DriverLineTestData d in mLines.ToList())
			{
				if (!lines.Contains(d.Line))
				{
					mLines.Remove(d);
				}
			}
			foreach (ControlLine line in lines)
			{
				// Existing entries are kept rather than recreated, so their Selected and Executing
				// state survives a refilter.
				DriverLineTestData item = mLines.FirstOrDefault(dlt => dlt.Line == line);
				if (item == null)
				{
					mLines.Add(new DriverLineTestData(line, mParameter, new System.Action(CallBackStart)));
				}
			}
			foreach (DriverLineTestData i in mLines.ToList())
			{
				// A line stays if it shares at least one bit with the mask: mask 0b0101 keeps a
				// line with 0b0100 but drops one with 0b0010.
				if (mFlagLine.Flags != 0 && (mFlagLine.Flags & i.Line.Flags) == 0)
				{
					mLines.Remove(i);
				}
			}
			// Warns when not in token mode and any listed line belongs to a central other than the
			// token's central.
			tbWarningToken.Visibility = (Singleton<PcConfig>.Instance.TechnicianMode != TechnicianModeV3.TECHNICIAN_MODE_TOKEN) && mLines.Any(dl => dl.Line.Central != mParameter.Token.CentralNumber) ? Visibility.Visible : Visibility.Hidden;
		}

		private void CallBackStart()
		{
			// Called by line entries when execution changes; the controls that alter the list
			// reopen only once no line is executing.
			bool enable = !mLines.Any(l => l.Executing);
			ucFilter.IsEnabled = enable;
			lbFlags.IsEnabled = enable;
			btnAdd.IsEnabled = enable;
		}
		#endregion

		#region Controles de Usuario
		private void btnAdd_Click(object sender, RoutedEventArgs e)
		{
			ucFilter.AddFilterLine(true);
			ucFilter.CallBackChanged();
		}

		private void cbSelect_Checked(object sender, RoutedEventArgs e)
		{
			CheckBox select = sender as CheckBox;
			ControlFlagGui flag = select.DataContext as ControlFlagGui;
			flag.Selected = select.IsChecked.GetValueOrDefault();
		}

		private void CheckBox_Changed(object sender, RoutedEventArgs e)
		{
			CheckBox select = sender as CheckBox;
			ControlFlagGui flag = select.DataContext as ControlFlagGui;
			bool value = select.IsChecked.GetValueOrDefault();
			// Writes the bit only when it differs, but the filter is refreshed on every change so
			// the mask is reapplied.
			if (MisaVia.Utils.CheckBit(mFlagLine.Flags, flag.Index) != value)
			{
				mFlagLine.Flags = MisaVia.Utils.SetBit(mFlagLine.Flags, flag.Index, value);
			}
			ucFilter.CallBackChanged();
		}

		private void CheckBox_MouseEnter(object sender, MouseEventArgs e)
		{
			CheckBox select = sender as CheckBox;
			ControlFlagGui flag = select.DataContext as ControlFlagGui;
			flag.Selected = true;
		}

		private void CheckBox_MouseLeave(object sender, MouseEventArgs e)
		{
			CheckBox select = sender as CheckBox;
			ControlFlagGui flag = select.DataContext as ControlFlagGui;
			flag.Selected = false;
		}

		private void btnSelectAll_Click(object sender, RoutedEventArgs e)
		{
			foreach (DriverLineTestData line in mLines)
			{
				line.Selected = true;
			}
		}

		private void btnDeSelectAll_Click(object sender, RoutedEventArgs e)
		{
			foreach (DriverLineTestData line in mLines)
			{
				line.Selected = false;
			}
		}

		private void btnStartStop_Click(object sender, RoutedEventArgs e)
		{
			if (mLines.Any(l => l.Selected))
			{
				// Token counts of the selected lines are summed for the token's central; for
				// example 20 plus 6 gives 26, which is refused and leaves every line and mStarted
				// unchanged.
				int sum = mLines.ToList().FindAll(d => d.Selected).Sum(m => m.Line.TokenCount(mParameter.Token.CentralNumber));
				if (sum > 25)
				{
					MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_token_control"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				foreach (DriverLineTestData line in mLines)
				{
					if (line.Selected)
					{
						// Every selected line gets the same value from the shared toggle, whatever
						// its own current state.
						line.ExecuteLine = !mStarted;
					}
				}
				mStarted = !mStarted;
				// Reuses the language refresh to swap the button text for the new mStarted value.
				LanguageChanged(null);
			}
		}
		#endregion
	}
}
