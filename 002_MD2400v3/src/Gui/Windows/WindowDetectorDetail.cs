/*
 * A detail window for one detector: it shows the detector's zone, group, live state flags,
 * recorded value history and marked observations, and sends state, alarm-test, LED and isolator
 * commands for it over the shared serial link. The constructor fills the lists from the
 * DetectorAnalog and, if allowed, pauses the caller through a callback that is released again on
 * close. Each command button disables itself, sends its command and then requests a fresh status
 * reply. PacketReceived reads that reply to refresh the flags and re-enable the buttons. Timeout
 * callbacks re-enable buttons and report failure; the export buttons build a printable panel from
 * the history or observation list.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Logique d'interaction pour WindowDetectorDetail.xaml
    /// </summary>
    public partial class WindowDetectorDetail : WindowBase
    {
        #region Private variable

        /// <summary>
        /// Called with true when the window opens and with false when it closes, but only when
        /// mCanPause is set.
        /// </summary>
        private Action<bool> mPauseCallBack;
        private bool mCanPause;
        /// <summary>
        /// The detector shown here; its state flags are rewritten by PacketReceived and read by
        /// UpdateText and every command handler.
        /// </summary>
        private DetectorAnalog mValue;
        /// <summary>
        /// The caller's collection of detectors, searched by the LED button for another detector in
        /// the same zone whose LED is lit.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<DetectorAnalog> mValues;

        #endregion

        #region Public variables

        #endregion

        #region MessageArgs For IDataContext

        /// <summary>
        /// Constructor
        /// </summary>
        public WindowDetectorDetail(DetectorAnalog analog, System.Collections.ObjectModel.ObservableCollection<DetectorAnalog> values, Action<bool> pauseCallBack, bool canPauseCallBack) : base(true, false, false)
        {
            InitializeComponent();
            this.mValue = analog;
            this.mValues = values;
            this.mPauseCallBack = pauseCallBack;
            this.mCanPause = canPauseCallBack;
            // The filter control pulls its values from GetAnalog and pushes its filtered result
            // back through CallBackFilter.
            this.ucFilter.AddFilterLine(false);
            this.ucFilter.ValuesFunction = GetAnalog;
            this.ucFilter.CallBack = CallBackFilter;
            this.lbHistory.ItemsSource = GetAnalog();
            this.lbMarked.ItemsSource = analog.HistoryMarker.List();
            Title = analog.Name;
            Closing += WindowDetectorDetail_Closing;

            this.lblZoneValue.Content = analog.Zone;
            this.lblDetectorValue.Content = analog.Detector;
            // Looks the detector up in the parameters by zone and address; without a match the
            // group is unknown, so the group controls and the isolator button are hidden below.
            Detector detector = PcConfig.Instance.Parameters.Detectors.FirstOrDefault(d => d.Zone == analog.Zone && d.Address == analog.Detector);
            if (detector != null)
            {
                this.lblGroupValue.Content = detector.Group;
                // Copies the configured group into the analog value, because the group buttons
                // send mValue.Group.Value as their target.
                mValue.Group = detector.Group;
                this.btnIsolator.Visibility = PcConfig.Instance.Soteria ? Visibility.Visible : Visibility.Collapsed;
                // The isolator command writes to the detector's NVM, so the button is enabled only
                // when the detector type has NVM data.
                this.btnIsolator.IsEnabled = detector.Type.NVM != null;
            }
            else
            {
                this.pnlGroup.Visibility = Visibility.Hidden;
                this.btnInServiceGroup.Visibility = Visibility.Hidden;
                this.btnOutServiceGroup.Visibility = Visibility.Hidden;
                this.btnInTestGroup.Visibility = Visibility.Hidden;
                this.btnOutTestGroup.Visibility = Visibility.Hidden;
                this.btnIsolator.Visibility = Visibility.Hidden;
            }
            // The LED button is hidden when the detector was already in alarm as the window
            // opened.
            this.btnLED.Visibility = analog.InAlarm ? Visibility.Collapsed : Visibility.Visible;
            if (mCanPause)
            {
                mPauseCallBack?.Invoke(true);
            }
        }

        /// <summary>
        /// The close is cancelled while PcConfig.Instance.Serial.PacketCount is not zero, so the
        /// window stays open until queued packets are gone; only then is the caller's pause
        /// released.
        /// </summary>
        private void WindowDetectorDetail_Closing(object sender, CancelEventArgs e)
        {
            if (PcConfig.Instance.Serial.PacketCount == 0)
            {
                if (mCanPause)
                {
                    mPauseCallBack?.Invoke(false);
                }
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region Base part

        /// <summary>
        /// Reloads every fixed caption and tooltip from the current language, then UpdateText sets
        /// the four toggle captions that depend on the detector's state.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            this.lblInfo.Content = PcConfig.Instance.GetString("info");
            this.lblZone.Content = PcConfig.Instance.GetString("zone");
            this.lblDetector.Content = PcConfig.Instance.GetString("detector");
            this.lblGroup.Content = PcConfig.Instance.GetString("group");
            this.lblFunction.Content = PcConfig.Instance.GetString("function");

            this.btnTestAlarmText.Text = PcConfig.Instance.GetString("test_alarm");

            this.lblHistory.Content = PcConfig.Instance.GetString("history");
            this.lblObservation.Content = PcConfig.Instance.GetString("observation");

            this.btnOutServiceZone.Content = PcConfig.Instance.GetString("zone_out_service");
            this.btnInTestZone.Content = PcConfig.Instance.GetString("zone_in_test");
            this.btnInServiceZone.Content = PcConfig.Instance.GetString("zone_in_service");
            this.btnOutTestZone.Content = PcConfig.Instance.GetString("zone_out_test");
            this.btnOutServiceGroup.Content = PcConfig.Instance.GetString("group_out_service");
            this.btnInTestGroup.Content = PcConfig.Instance.GetString("group_in_test");
            this.btnInServiceGroup.Content = PcConfig.Instance.GetString("group_in_service");
            this.btnOutTestGroup.Content = PcConfig.Instance.GetString("group_out_test");
            this.btnTestAlarmText.Text = PcConfig.Instance.GetString("test_alarm");
            this.lblFilter.Content = PcConfig.Instance.GetString("filter");
            this.btnExportHistory.Content = PcConfig.Instance.GetString("print_history");
            this.btnExportObservation.Content = PcConfig.Instance.GetString("export_observation");
            this.ttService.Content = PcConfig.Instance.GetString("service_tt");
            this.ttTest.Content = PcConfig.Instance.GetString("test_tt");
            this.ttTestAlarm.Content = PcConfig.Instance.GetString("test_alarm_tt");
            this.ttIsolator.Content = PcConfig.Instance.GetString("isolator_tt");
            this.ttLED.Content = PcConfig.Instance.GetString("set_led_tt");
            this.ttExportHistory.Content = PcConfig.Instance.GetString("print_history_single_tt");
            this.ttExportObservation.Content = PcConfig.Instance.GetString("export_observation_tt");
            UpdateText();
        }

        /// <summary>
        /// Only group 85 is handled. Code 56 is the status reply that AskValue asks for, code 1
        /// with a first body byte of 25 re-enables the alarm test, and code 27 re-enables the
        /// isolator button.
        /// </summary>
        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            IoPacket packet = new IoPacket(e.Packet);
            switch (packet.Group)
            {
                case 85:
                    switch (packet.Code)
                    {
                        case 56:
                            {
                                int index = 0;
                                // The body holds a first and a last detector address, each merged
                                // from two bytes, and a zone byte at index 4. After that come
                                // three bytes per address, with the status byte at 7 + index * 3.
                                // For example, a range of 10 to 12 with this detector at 11 gives
                                // index 1, so the status is read from Body[10].
                                for (int i = Utils.MergeValue(packet.Body[0], packet.Body[1]); i <= Utils.MergeValue(packet.Body[2], packet.Body[3]); i++)
                                {
                                    if (i == mValue.Detector && packet.Body[4] == mValue.Zone)
                                    {
                                        // A matching reply means the earlier command was answered,
                                        // so every button that a click disabled is enabled again,
                                        // apart from the alarm test and isolator buttons.
                                        if (!this.btnService.IsEnabled)
                                        {
                                            this.btnService.IsEnabled = true;
                                        }
                                        if (!this.btnTest.IsEnabled)
                                        {
                                            this.btnTest.IsEnabled = true;
                                        }
                                        if (!this.btnOutServiceZone.IsEnabled)
                                        {
                                            this.btnOutServiceZone.IsEnabled = true;
                                        }
                                        if (!this.btnInTestZone.IsEnabled)
                                        {
                                            this.btnInTestZone.IsEnabled = true;
                                        }
                                        if (!this.btnInServiceZone.IsEnabled)
                                        {
                                            this.btnInServiceZone.IsEnabled = true;
                                        }
                                        if (!this.btnOutTestZone.IsEnabled)
                                        {
                                            this.btnOutTestZone.IsEnabled = true;
                                        }
                                        if (!this.btnOutServiceGroup.IsEnabled)
                                        {
                                            this.btnOutServiceGroup.IsEnabled = true;
                                        }
                                        if (!this.btnInTestGroup.IsEnabled)
                                        {
                                            this.btnInTestGroup.IsEnabled = true;
                                        }
                                        if (!this.btnInServiceGroup.IsEnabled)
                                        {
                                            this.btnInServiceGroup.IsEnabled = true;
                                        }
                                        if (!this.btnOutTestGroup.IsEnabled)
                                        {
                                            this.btnOutTestGroup.IsEnabled = true;
                                        }
                                        if (!this.btnLED.IsEnabled)
                                        {
                                            this.btnLED.IsEnabled = true;
                                        }
                                        // Status byte bits: 0 isolator open, 1 drift, 2 LED, 3
                                        // alarm, 4 active, 5 out of service, 6 in test.
                                        mValue.IsolatorOpen = Utils.CheckBit(packet.Body[7 + (index * 3)], 0);
                                        mValue.Drift = Utils.CheckBit(packet.Body[7 + (index * 3)], 1);
                                        mValue.LED = Utils.CheckBit(packet.Body[7 + (index * 3)], 2);
                                        mValue.InAlarm = Utils.CheckBit(packet.Body[7 + (index * 3)], 3);
                                        mValue.Active = Utils.CheckBit(packet.Body[7 + (index * 3)], 4) ? Data.ActiveValue.YES : Data.ActiveValue.NO;
                                        mValue.OutService = Utils.CheckBit(packet.Body[7 + (index * 3)], 5);
                                        mValue.InTest = Utils.CheckBit(packet.Body[7 + (index * 3)], 6);
                                        UpdateText();
                                    }
                                    // The index counts every address in the range, not only
                                    // matches, so it stays in step with the three-byte blocks.
                                    ++index;
                                }
                            }
                            break;
                        case 1:
                            if(packet.Body[0] == 25)
                            {
                                this.btnTestAlarm.IsEnabled = true;
                            }
                            break;
                        case 27:
                            this.btnIsolator.IsEnabled = true;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Each toggle caption names the action a click would take, which is the opposite of the
        /// current state; for example, InTest true shows "out_test".
        /// </summary>
        private void UpdateText()
        {
            this.btnTestText.Text = PcConfig.Instance.GetString(mValue.InTest ? "out_test" : "in_test");
            this.btnServiceText.Text = PcConfig.Instance.GetString(mValue.OutService ? "in_service" : "out_service");
            this.btnIsolatorText.Text = PcConfig.Instance.GetString(mValue.IsolatorOpen ? "isolator_off" : "isolator_on");
            this.btnLEDText.Text = PcConfig.Instance.GetString(mValue.LED ? "led_off" : "led_on");
        }

        /// <summary>
        /// The ItemsSource is cleared first so the list box rebinds even when the filter hands back
        /// the same list instance.
        /// </summary>
        private void CallBackFilter(List<AnalogValue> values)
        {
            this.lbHistory.ItemsSource = null;
            this.lbHistory.ItemsSource = values;
        }

        /// <summary>
        /// Passed as the retry handler on the sends that take one; it does nothing, so retries
        /// leave the buttons unchanged.
        /// </summary>
        private void RetryCallBack(List<byte> packet)
        {

        }

        /// <summary>
        /// Handles a timeout of a state or alarm command: it enables every command button except
        /// the LED one, then shows the failure message.
        /// </summary>
        private void TimeOutCallBack(List<byte> packet)
        {
            this.btnTest.IsEnabled = true;
            this.btnTestAlarm.IsEnabled = true;
            this.btnService.IsEnabled = true;
            this.btnIsolator.IsEnabled = true;
            this.btnOutServiceZone.IsEnabled = true;
            this.btnInTestZone.IsEnabled = true;
            this.btnInServiceZone.IsEnabled = true;
            this.btnOutTestZone.IsEnabled = true;
            this.btnOutServiceGroup.IsEnabled = true;
            this.btnInTestGroup.IsEnabled = true;
            this.btnInServiceGroup.IsEnabled = true;
            this.btnOutTestGroup.IsEnabled = true;
            MessageBox.Show(PcConfig.Instance.GetString("error_action_failed"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Used for the status request and the Delay send, so a timeout on those shows no message
        /// and leaves the buttons disabled until a status reply arrives.
        /// </summary>
        private void TimeOutCallBackDummy(List<byte> packet)
        {

        }

        /// <summary>
        /// Re-enables only the LED button, since the LED click disables only that one.
        /// </summary>
        private void TimeOutCallBackLED(List<byte> packet)
        {
            this.btnLED.IsEnabled = true;
            MessageBox.Show(PcConfig.Instance.GetString("error_action_failed"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void TimeOutCallBackIsolator(List<byte> packet)
        {
            this.btnIsolator.IsEnabled = true;
            MessageBox.Show(PcConfig.Instance.GetString("error_action_failed"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        #endregion

        #region Private method
        /// <summary>
        /// Returns the full stored history; the filter control calls this as its source and the
        /// constructor uses it for the first fill.
        /// </summary>
        private List<AnalogValue> GetAnalog()
        {
            return mValue.History.List();
        }

        /// <summary>
        /// Sends the Delay packet first and then the live-value request for this zone and detector.
        /// The request's reply codes are reduced to 56, which is the reply that PacketReceived
        /// decodes.
        /// </summary>
        private void AskValue()
        {
            Delay(1);
            SendValue value = PcConfigV3.AskAnalogLive(PcConfig.Instance.CentralSelected, (byte)mValue.Zone, (byte)mValue.Detector);
            value.ReplyCodes.Clear();
            value.ReplyCodes.Add(56);
            PcConfig.Instance.Serial.Send(value, 3, 3, TimeOutCallBackDummy, RetryCallBack);
        }

        /// <summary>
        /// Sends a SendValue with an empty first list and a single 0 in the second, passing the
        /// given seconds as the third argument of Send.
        /// </summary>
        private void Delay(int seconds)
        {
            PcConfig.Instance.Serial.Send(new SendValue(new List<byte>(), new List<byte>() { 0 }), 1, seconds, TimeOutCallBackDummy, RetryCallBack);
        }
        #endregion

        #region Controls event
        /// <summary>
        /// In the zone and group buttons, the first flag of SetState picks service (true) or test
        /// (false) and the second gives the wanted in-service or in-test state. Passing OutService
        /// therefore asks for in service when the detector is out, and the reverse when it is in.
        /// </summary>
        private void btnService_Click(object sender, RoutedEventArgs e)
        {
            this.btnService.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_DETECTOR, true, mValue.OutService, mValue.Zone, mValue.Detector), TimeOutCallBack);
            AskValue();
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            this.btnTest.IsEnabled = false;
            // Sends the inverse of the current test flag, so each click toggles test mode.
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_DETECTOR, false, !mValue.InTest, mValue.Zone, mValue.Detector), TimeOutCallBack);
            AskValue();
        }

        private void btnTestAlarm_Click(object sender, RoutedEventArgs e)
        {
            this.btnTestAlarm.IsEnabled = false;
            // Sends no status request afterwards; this button is enabled again by the code 1 reply
            // or by a timeout.
            PcConfig.Instance.Serial.Send(PcConfigV3.SetAlarm(PcConfig.Instance.CentralSelected, mValue.Detector, (byte)mValue.Zone), TimeOutCallBack);
        }

        /// <summary>
        /// Acts only when the configured detector exists and its type flag is set; otherwise the
        /// click does nothing. The NVM value sets bit 0 to the inverse of the current isolator
        /// state, so each click toggles the isolator.
        /// </summary>
        private void btnIsolator_Click(object sender, RoutedEventArgs e)
        {
            Detector detector = PcConfig.Instance.Parameters.Detectors.FirstOrDefault(d => d.Zone == mValue.Zone && d.Address == mValue.Detector);
            if (detector != null)
            {
                if (detector.Type.Soteria)
                {
                    this.btnIsolator.IsEnabled = false;
                    PcConfig.Instance.Serial.Send(PcConfigV3.SetDetectorNVM(PcConfig.Instance.CentralSelected, detector.Address, (byte)detector.Zone, (byte)1, (byte)1, Utils.SetBit(0, 0, !mValue.IsolatorOpen), 2), 5, 1, TimeOutCallBackIsolator, RetryCallBack);
                    AskValue();
                }
            }
        }

        private void btnLED_Click(object sender, RoutedEventArgs e)
        {
            // Finds the first other detector in the same zone whose LED is lit, switches its LED
            // off and clears its flag locally, then toggles this detector's LED.
            DetectorAnalog item = mValues.FirstOrDefault(v => v.LED && v.Zone == mValue.Zone && v != mValue);
            if (item != null)
            {
                PcConfig.Instance.Serial.Send(PcConfigV3.SetDetectorLed(PcConfig.Instance.CentralSelected, (byte)item.Zone, item.Detector, false), TimeOutCallBack);
                item.LED = false;
            }
            this.btnLED.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetDetectorLed(PcConfig.Instance.CentralSelected, (byte)mValue.Zone, mValue.Detector, !mValue.LED), TimeOutCallBackLED);
            AskValue();
        }

        /// <summary>
        /// A zone command addresses the whole zone, so the detector argument is 0. Each of the four
        /// zone buttons sends a fixed state instead of toggling.
        /// </summary>
        private void btnOutServiceZone_Click(object sender, RoutedEventArgs e)
        {
            this.btnOutServiceZone.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_ZONE, true, false, mValue.Zone, 0), TimeOutCallBack);
            AskValue();
        }

        private void btnInTestZone_Click(object sender, RoutedEventArgs e)
        {
            this.btnInTestZone.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_ZONE, false, true, mValue.Zone, 0), TimeOutCallBack);
            AskValue();
        }

        private void btnInServiceZone_Click(object sender, RoutedEventArgs e)
        {
            this.btnInServiceZone.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_ZONE, true, true, mValue.Zone, 0), TimeOutCallBack);
            AskValue();
        }

        private void btnOutTestZone_Click(object sender, RoutedEventArgs e)
        {
            this.btnOutTestZone.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_ZONE, false, false, mValue.Zone, 0), TimeOutCallBack);
            AskValue();
        }

        /// <summary>
        /// The group buttons rely on mValue.Group set in the constructor; they are hidden when no
        /// configured detector matched, so no group command is sent then.
        /// </summary>
        private void btnOutServiceGroup_Click(object sender, RoutedEventArgs e)
        {
            this.btnOutServiceGroup.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_GROUP, true, false, mValue.Group.Value, 0), TimeOutCallBack);
            AskValue();
        }

        private void btnInTestGroup_Click(object sender, RoutedEventArgs e)
        {
            this.btnInTestGroup.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_GROUP, false, true, mValue.Group.Value, 0), TimeOutCallBack);
            AskValue();
        }

        private void btnInServiceGroup_Click(object sender, RoutedEventArgs e)
        {
            this.btnInServiceGroup.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_GROUP, true, true, mValue.Group.Value, 0), TimeOutCallBack);
            AskValue();
        }

        private void btnOutTestGroup_Click(object sender, RoutedEventArgs e)
        {
            this.btnOutTestGroup.IsEnabled = false;
            PcConfig.Instance.Serial.Send(PcConfigV3.SetState(PcConfig.Instance.CentralSelected, SetStateSelectionV3.SET_STATE_GROUP, false, false, mValue.Group.Value, 0), TimeOutCallBack);
            AskValue();
        }

        /// <summary>
        /// Prints lbHistory.Items, which is the filtered view currently shown, not the full
        /// history. Every entry becomes one row with a 120-wide date label and a 30-wide value in a
        /// rounded box coloured by its level. The vertical WrapPanel of 700 by 890 starts a new
        /// column when a column fills.
        /// </summary>
        private void btnExportHistory_Click(object sender, RoutedEventArgs e)
        {
            List<UIElement> elements = new List<UIElement>();
            WrapPanel panel = new WrapPanel()
            {
                Height = 890,
                Width = 700,
                Orientation = Orientation.Vertical
            };
            foreach (AnalogValue analog in this.lbHistory.Items)
            {
                StackPanel line = new StackPanel()
                {
                    Margin = new Thickness(3),
                    Orientation = Orientation.Horizontal
                };
                Label date = new Label()
                {
                    Width = 120,
                    Content = analog.DateGUI,
                };
                Label label = new Label()
                {
                    Width = 30,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    Content = analog.Value,
                };
                Border box = new Border()
                {
                    CornerRadius = new CornerRadius(3),
                    Child = label,
                    Background = new System.Windows.Media.SolidColorBrush(Gui.Convertor.DetectorAnalogLevelConvertor.GetColorFromLevel(analog.Level, true))
                };
                line.Children.Add(date);
                line.Children.Add(box);
                panel.Children.Add(line);
            }
            elements.Add(panel);
            PcConfig.Instance.PrintDocument($"{PcConfig.Instance.GetString("export_history")} : {mValue.Name}", elements);
        }

        private void btnExportObservation_Click(object sender, RoutedEventArgs e)
        {
            List<UIElement> elements = new List<UIElement>();
            WrapPanel panel = new WrapPanel()
            {
                Height = 890,
                Width = 700,
                Orientation = Orientation.Vertical
            };
            // Uses the marked-observation list set in the constructor, so the history filter has
            // no effect on this export; the layout is the same as the history export.
            foreach (AnalogValue analog in this.lbMarked.ItemsSource)
            {
                StackPanel line = new StackPanel()
                {
                    Margin = new Thickness(3),
                    Orientation = Orientation.Horizontal
                };
                Label date = new Label()
                {
                    Width = 120,
                    Content = analog.DateGUI,
                };
                Label label = new Label()
                {
                    Width = 30,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    Content = analog.Value,
                };
                Border box = new Border()
                {
                    CornerRadius = new CornerRadius(3),
                    Child = label,
                    Background = new System.Windows.Media.SolidColorBrush(Gui.Convertor.DetectorAnalogLevelConvertor.GetColorFromLevel(analog.Level, true))
                };
                line.Children.Add(date);
                line.Children.Add(box);
                panel.Children.Add(line);
            }
            elements.Add(panel);
            PcConfig.Instance.PrintDocument($"{PcConfig.Instance.GetString("export_observation")} : {mValue.Name}", elements);
        }
        #endregion
    }
}
