/*
 * Shows a filterable list of analog detector readings with a colour legend of alarm levels.
 * Assigning Values binds the list and hooks the filter control, which reads a copy of the values
 * through GetDetectorAnalog and reports the matches to CallBackFilter, which flips each item's
 * Visible flag. Double-clicking an active item opens a modal detail window that receives CallBack
 * and the current result of CanCallBack. Texts are refreshed by the LanguageChanged override that
 * the base class calls.
 */
namespace MD2400v3.Gui.UserControls
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Input;
	using System.Linq;
	using System.Collections.ObjectModel;

	using MisaVia;

	using MD2400v3.Data;
	using MD2400v3.Gui.Windows;
	using MD2400v3.Data.Gui;

	/// <summary>
	/// Lógica de interacción para UserControlAnalog.xaml
	/// </summary>
	public partial class UserControlAnalog : UserControlBase
	{
		private ObservableCollection<DetectorAnalog> mValues;

		public UserControlAnalog()
		{
			// Init component
			this.InitializeComponent();

			// Events
			this.CallBack = null;

			// Visibility
			this.pnlDrift.Visibility = Singleton<PcConfig>.Instance.Soteria ? Visibility.Visible : System.Windows.Visibility.Collapsed;
			// The drift and isolator legend panels appear only when the Soteria setting is on;
			// otherwise they are collapsed and take no space.
			this.pnlIsolator.Visibility = Singleton<PcConfig>.Instance.Soteria ? Visibility.Visible : System.Windows.Visibility.Collapsed;

			// Colors
			this.lblLevelShort.Foreground = new SolidColorBrush(Constants.OpenColor);
			this.lblLevelAlarm2.Foreground = new SolidColorBrush(Constants.Alarm2Color);
			this.lblLevelAlarm1.Foreground = new SolidColorBrush(Constants.Alarm1Color);
			this.lblLevelPreAlarm.Foreground = new SolidColorBrush(Constants.PreAlarmColor);
			this.lblLevelRest.Foreground = new SolidColorBrush(Constants.RestColor);
		}

		public ObservableCollection<DetectorAnalog> Values
		{
			get => this.mValues;
			// The filter is wired here and not in the constructor because ValuesFunction and
			// CallBackFilter both read mValues, which exists only once a collection is assigned;
			// each assignment also adds another filter line.
			set
			{
				this.lbItems.ItemsSource = value;
				this.mValues = value;
				this.ucFilter.ValuesFunction = this.GetDetectorAnalog;
				this.ucFilter.CallBack = this.CallBackFilter;
				this.ucFilter.AddFilterLine(true);
			}
		}
		/// <summary>
		/// Starts as null in the constructor and is passed unchanged to the detail window.
		/// </summary>
		public Action<bool> CallBack { set; get; }

		/// <summary>
		/// Must be set before an item is double-clicked, because it is invoked without a null check
		/// when the detail window opens.
		/// </summary>
		public Func<bool> CanCallBack { set; get; }

		protected override void LanguageChanged(object sender)
		{
			this.lblFilter.Content = Singleton<PcConfig>.Instance.GetString("filter");
			this.lblDetectors.Content = Singleton<PcConfig>.Instance.GetString("detectors");
			this.lblLevel.Content = Singleton<PcConfig>.Instance.GetString("level");
			this.lblLevelShort.Content = Singleton<PcConfig>.Instance.GetString("fault");
			this.lblLevelAlarm2.Content = Singleton<PcConfig>.Instance.GetString("alarm_2");
			this.lblLevelAlarm1.Content = Singleton<PcConfig>.Instance.GetString("alarm_1");
			this.lblLevelPreAlarm.Content = Singleton<PcConfig>.Instance.GetString("prealarm");
			this.lblLevelRest.Content = Singleton<PcConfig>.Instance.GetString("rest");
			this.lblObservation.Content = Singleton<PcConfig>.Instance.GetString("observation");
			this.lblNotRespond.Content = Singleton<PcConfig>.Instance.GetString("no_response");
			this.lblOutService.Content = Singleton<PcConfig>.Instance.GetString("out_service");
			this.lblInTest.Content = Singleton<PcConfig>.Instance.GetString("in_test");
			this.lblDrift.Content = Singleton<PcConfig>.Instance.GetString("drift");
			this.lblIsolator.Content = Singleton<PcConfig>.Instance.GetString("isolator");
			this.ttAddFilter.Content = Singleton<PcConfig>.Instance.GetString("add_filter_tt");
		}

		protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
		{
		}

		public bool CheckFilter(DetectorAnalog detectorAnalog)
		{
			return this.ucFilter.CheckFilter(detectorAnalog);
		}

		/// <summary>
		/// Items are not removed from the collection; each one stays bound and only its Visible
		/// flag changes, true when the filter's result list contains it and false otherwise.
		/// </summary>
		private void CallBackFilter(List<DetectorAnalog> values)
		{
			foreach (DetectorAnalog value in this.mValues)
			{
				value.Visible = values.Contains(value);
			}
		}

		/// <summary>
		/// Returns a new list holding the same items, so the filter can build its result without
		/// touching the bound collection.
		/// </summary>
		private List<DetectorAnalog> GetDetectorAnalog()
		{
			return new List<DetectorAnalog>(this.mValues);
		}

		private void btnAdd_Click(object sender, RoutedEventArgs e)
		{
			this.ucFilter.AddFilterLine(true);
		}

		private void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// ClickCount 2 limits this to double-clicks, and only items whose Active is YES open
			// the detail window; the Border's DataContext is the bound DetectorAnalog.
			if (e.ClickCount == 2 && (sender as Border).DataContext is DetectorAnalog value && value.Active == ActiveValue.YES)
			{
				WindowDetectorDetail window = new WindowDetectorDetail(value, this.mValues, this.CallBack, this.CanCallBack.Invoke());
				window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
				window.ShowDialog();
			}
		}
	}
}
