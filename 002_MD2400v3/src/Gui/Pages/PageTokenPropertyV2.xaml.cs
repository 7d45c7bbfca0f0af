/*
 * Loads the legacy token settings from the Parameters object passed to the constructor into WPF
 * checkboxes and combo boxes, and writes each user edit back to that same object. The constructor
 * copies every flag and number from mParameter.Token into the controls. It then runs each
 * send-checkbox handler once so that the combo box beside it is enabled only when the box is
 * ticked. Every handler writes to Token and raises Dirty only when the control's value differs
 * from the stored one, so loading does not mark the parameters as changed. LanguageChanged fills
 * all label and tooltip texts by looking up keys through the PcConfig singleton.
 */
using System.Windows;

using MisaVia;

using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageTokenPropertyV2.xaml
    /// </summary>
    public partial class PageTokenPropertyV2 : UserControlBase
    {
        /// <summary>
        /// Shared settings object that all handlers read and write; it is kept by reference, so
        /// edits here change the caller's object directly.
        /// </summary>
        private Parameters mParameter;

        /// <summary>
        /// Order matters here: the controls must exist (InitializeComponent) before values are
        /// assigned, and the combo items must be filled before SelectedItem is set, or no item
        /// could be matched.
        /// </summary>
        public PageTokenPropertyV2(Parameters parameter)
        {
            InitializeComponent();

            // Creation
            mParameter = parameter;

            // Legacy
            cbBroadCastAlarmFault.IsChecked = mParameter.Token.OldBroadcastAlarmFault;
            // The broadcast checkboxes have no paired combo box, so they only need their initial
            // state set here.
            cbBroadCastSilenceReset.IsChecked = mParameter.Token.OldBroadcastSilenceReset;
            cbBroadCastOutServiceInTest.IsChecked = mParameter.Token.OldBroadcastOutServiceTest;
            cbBroadCastEvacDelay.IsChecked = mParameter.Token.OldBroadcastEvacDelayed;

            // The send flags below also decide whether each paired central combo is enabled; that
            // is applied by the handler calls at the end of the constructor.
            cbAlarm.IsChecked = mParameter.Token.OldSendAlarm;
            cbFault.IsChecked = mParameter.Token.OldSendFault;
            cbSilenceReset1.IsChecked = mParameter.Token.OldSendSilenceReset1;
            cbSilenceReset2.IsChecked = mParameter.Token.OldSendSilenceReset2;
            cbOutServiceInTest1.IsChecked = mParameter.Token.OldSendOutServiceTest1;
            cbOutServiceInTest2.IsChecked = mParameter.Token.OldSendOutServiceTest2;
            cbEvacDelay1.IsChecked = mParameter.Token.OldSendEvacDelayed1;
            cbEvacDelay2.IsChecked = mParameter.Token.OldSendEvacDelayed2;

            // Each central combo holds the boxed integers 0 to 31 as its items, so the
            // DropDownClosed handlers can cast SelectedItem straight back to int.
            for (int i = 0; i < 32; i++)
            {
                cbAlarmCentral.Items.Add(i);
                cbFaultCentral.Items.Add(i);
                cbSilenceResetCentral1.Items.Add(i);
                cbSilenceResetCentral2.Items.Add(i);
                cbOutServiceTestCentral1.Items.Add(i);
                cbOutServiceTestCentral2.Items.Add(i);
                cbEvacDelayCentral1.Items.Add(i);
                cbEvacDelayCentral2.Items.Add(i);
            }

            // WPF selects the item that equals the assigned value; a stored value outside 0–31
            // leaves the combo with nothing selected.
            cbAlarmCentral.SelectedItem = mParameter.Token.OldAlarm;
            cbFaultCentral.SelectedItem = mParameter.Token.OldFault;
            cbSilenceResetCentral1.SelectedItem = mParameter.Token.OldSilenceReset1;
            cbSilenceResetCentral2.SelectedItem = mParameter.Token.OldSilenceReset2;
            cbOutServiceTestCentral1.SelectedItem = mParameter.Token.OldOutServiceTest1;
            cbOutServiceTestCentral2.SelectedItem = mParameter.Token.OldOutServiceTest2;
            cbEvacDelayCentral1.SelectedItem = mParameter.Token.OldEvacDelayed1;
            cbEvacDelayCentral2.SelectedItem = mParameter.Token.OldEvacDelayed2;

            // Each call syncs a combo's IsEnabled with its checkbox. Because IsChecked was just
            // copied from Token, the value comparison inside the handler finds no difference and
            // Dirty stays unchanged.
            cbAlarm_Checked(this, null);
            cbFault_Checked(this, null);
            cbSilenceReset1_Checked(this, null);
            cbSilenceReset2_Checked(this, null);
            cbOutServiceInTest1_Checked(this, null);
            cbOutServiceInTest2_Checked(this, null);
            cbEvacDelay1_Checked(this, null);
            cbEvacDelay2_Checked(this, null);
        }

        /// <summary>
        /// Reads every display string from the PcConfig singleton by key. The paired rows 1 and 2
        /// share the same keys, so they show identical captions and tooltips.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            // Text
            lblBroadCast.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("broadcast");
            // Labels get their Content replaced outright, so calling this again after a language
            // switch simply overwrites the previous texts.
            lblRepeatFunctions.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("repeat_functions");

            lblCentral.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("central");

            // Tooltip
            ttBroadCastAlarmFault.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_broadcast_alarm_fault_tt");
            ttBroadCastSilenceReset.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_broadcast_silence_reset_tt");
            ttBroadCastOutServiceInTest.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_broadcast_service_test_tt");
            ttBroadCastEvacDelay.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_broadcast_evac_delay_tt");

            cbAlarm.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("alarm");
            ttAlarm.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_alarm_tt");

            cbFault.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("fault");
            ttFault.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_fault_tt");

            // Silence/reset, service-test and evacuation-delayed each appear twice (rows 1 and 2)
            // with the same text; they are told apart only by the Token fields behind them.
            cbSilenceReset1.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("silence_reset");
            ttSilenceReset1.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_silence_reset_tt");

            cbSilenceReset2.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("silence_reset");
            ttSilenceReset2.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_silence_reset_tt");

            cbOutServiceInTest1.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("service_test");
            ttOutServiceInTest1.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_service_test_tt");

            cbOutServiceInTest2.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("service_test");
            ttOutServiceInTest2.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_service_test_tt");

            cbEvacDelay1.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("evacuation_delayed");
            ttEvacDelay1.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_evacuation_delayed_tt");

            cbEvacDelay2.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("evacuation_delayed");
            ttEvacDelay2.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_evacuation_delayed_tt");

            // Central combo tooltips are set here; the combos themselves have no caption text.
            ttAlarmCentral.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_alarm_central_tt");
            ttFaultCentral.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_fault_central_tt");
            ttSilenceResetCentral1.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_silence_reset_central_tt");
            ttSilenceResetCentral2.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_silence_reset_central_tt");
            ttOutServiceTestCentral1.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_service_test_central_tt");
            ttOutServiceTestCentral2.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_service_test_central_tt");
            ttEvacDelayCentral1.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_evacuation_delayed_central_tt");
            ttEvacDelayCentral2.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("token_legacy_evacuation_delayed_central_tt");
        }

        //>>> Legacy
        private void cbBroadCastAlarmFault_Checked(object sender, RoutedEventArgs e)
        {
            // This compares bool with bool?; an indeterminate (null) IsChecked counts as different
            // from either stored value, so it stores false and sets Dirty.
            if (mParameter.Token.OldBroadcastAlarmFault != cbBroadCastAlarmFault.IsChecked)
            {
                // GetValueOrDefault turns a null check state into false before it is stored.
                mParameter.Token.OldBroadcastAlarmFault = cbBroadCastAlarmFault.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Follows the same compare-then-store pattern as the alarm/fault broadcast handler, here
        /// for silence/reset.
        /// </summary>
        private void cbBroadCastSilenceReset_Checked(object sender, RoutedEventArgs e)
        {
            if (mParameter.Token.OldBroadcastSilenceReset != cbBroadCastSilenceReset.IsChecked)
            {
                mParameter.Token.OldBroadcastSilenceReset = cbBroadCastSilenceReset.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Follows the same pattern for the out-of-service/test broadcast flag.
        /// </summary>
        private void cbBroadCastOutServiceInTest_Checked(object sender, RoutedEventArgs e)
        {
            if (mParameter.Token.OldBroadcastOutServiceTest != cbBroadCastOutServiceInTest.IsChecked)
            {
                mParameter.Token.OldBroadcastOutServiceTest = cbBroadCastOutServiceInTest.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Follows the same pattern for the evacuation-delayed broadcast flag.
        /// </summary>
        private void cbBroadCastEvacDelay_Checked(object sender, RoutedEventArgs e)
        {
            if (mParameter.Token.OldBroadcastEvacDelayed != cbBroadCastEvacDelay.IsChecked)
            {
                mParameter.Token.OldBroadcastEvacDelayed = cbBroadCastEvacDelay.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Besides storing the flag, this enables the alarm central combo only while the box is
        /// ticked, e.g. unticking greys out the combo but keeps its selected number in Token.
        /// </summary>
        private void cbAlarm_Checked(object sender, RoutedEventArgs e)
        {
            // The enabled state is updated before the comparison so it also applies when the value
            // is unchanged, which is what the constructor calls rely on.
            cbAlarmCentral.IsEnabled = cbAlarm.IsChecked.GetValueOrDefault();

            // Dirty is set only on a real change, so clicking back to the stored value does not
            // set it again; it also never clears it.
            if (mParameter.Token.OldSendAlarm != cbAlarm.IsChecked)
            {
                mParameter.Token.OldSendAlarm = cbAlarm.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true; ;
            }
        }

        /// <summary>
        /// Same pattern as the alarm handler, tying the fault flag to the fault central combo.
        /// </summary>
        private void cbFault_Checked(object sender, RoutedEventArgs e)
        {
            cbFaultCentral.IsEnabled = cbFault.IsChecked.GetValueOrDefault();

            if (mParameter.Token.OldSendFault != cbFault.IsChecked)
            {
                mParameter.Token.OldSendFault = cbFault.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true; ;
            }
        }

        /// <summary>
        /// Row 1 of silence/reset; its combo and Token fields are separate from row 2 below.
        /// </summary>
        private void cbSilenceReset1_Checked(object sender, RoutedEventArgs e)
        {
            cbSilenceResetCentral1.IsEnabled = cbSilenceReset1.IsChecked.GetValueOrDefault();

            if (mParameter.Token.OldSendSilenceReset1 != cbSilenceReset1.IsChecked)
            {
                mParameter.Token.OldSendSilenceReset1 = cbSilenceReset1.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Row 2 of silence/reset, driving its own central combo and flag.
        /// </summary>
        private void cbSilenceReset2_Checked(object sender, RoutedEventArgs e)
        {
            cbSilenceResetCentral2.IsEnabled = cbSilenceReset2.IsChecked.GetValueOrDefault();

            if (mParameter.Token.OldSendSilenceReset2 != cbSilenceReset2.IsChecked)
            {
                mParameter.Token.OldSendSilenceReset2 = cbSilenceReset2.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Row 1 of out-of-service/test, handled the same way as the other send flags.
        /// </summary>
        private void cbOutServiceInTest1_Checked(object sender, RoutedEventArgs e)
        {
            cbOutServiceTestCentral1.IsEnabled = cbOutServiceInTest1.IsChecked.GetValueOrDefault();

            if (mParameter.Token.OldSendOutServiceTest1 != cbOutServiceInTest1.IsChecked)
            {
                mParameter.Token.OldSendOutServiceTest1 = cbOutServiceInTest1.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Row 2 of out-of-service/test.
        /// </summary>
        private void cbOutServiceInTest2_Checked(object sender, RoutedEventArgs e)
        {
            cbOutServiceTestCentral2.IsEnabled = cbOutServiceInTest2.IsChecked.GetValueOrDefault();

            if (mParameter.Token.OldSendOutServiceTest2 != cbOutServiceInTest2.IsChecked)
            {
                mParameter.Token.OldSendOutServiceTest2 = cbOutServiceInTest2.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Row 1 of evacuation-delayed.
        /// </summary>
        private void cbEvacDelay1_Checked(object sender, RoutedEventArgs e)
        {
            cbEvacDelayCentral1.IsEnabled = cbEvacDelay1.IsChecked.GetValueOrDefault();

            if (mParameter.Token.OldSendEvacDelayed1 != cbEvacDelay1.IsChecked)
            {
                mParameter.Token.OldSendEvacDelayed1 = cbEvacDelay1.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Row 2 of evacuation-delayed; this is the last handler the constructor calls.
        /// </summary>
        private void cbEvacDelay2_Checked(object sender, RoutedEventArgs e)
        {
            cbEvacDelayCentral2.IsEnabled = cbEvacDelay2.IsChecked.GetValueOrDefault();

            if (mParameter.Token.OldSendEvacDelayed2 != cbEvacDelay2.IsChecked)
            {
                mParameter.Token.OldSendEvacDelayed2 = cbEvacDelay2.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// The value is taken when the drop-down closes rather than on every selection change; the
        /// sender is the combo that raised the event.
        /// </summary>
        private void cbAlarmCentral_DropDownClosed(object sender, System.EventArgs e)
        {
            // Closing the drop-down while nothing is selected leaves SelectedItem null; this check
            // skips the write in that case.
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem != null)
            {
                // The cast is valid because the combo's only items are the ints added in the
                // constructor.
                int _selected = (int)(sender as System.Windows.Controls.ComboBox).SelectedItem;

                // Example: with OldAlarm at 3, picking 5 stores 5 and sets Dirty, while picking 3
                // again changes nothing.
                if (mParameter.Token.OldAlarm != _selected)
                {
                    mParameter.Token.OldAlarm = _selected;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Same steps as the alarm central handler, writing OldFault.
        /// </summary>
        private void cbFaultCentral_DropDownClosed(object sender, System.EventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem != null)
            {
                int _selected = (int)(sender as System.Windows.Controls.ComboBox).SelectedItem;

                if (mParameter.Token.OldFault != _selected)
                {
                    mParameter.Token.OldFault = _selected;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Writes the row 1 silence/reset central number, 0–31.
        /// </summary>
        private void cbSilenceResetCentral1_DropDownClosed(object sender, System.EventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem != null)
            {
                int _selected = (int)(sender as System.Windows.Controls.ComboBox).SelectedItem;

                if (mParameter.Token.OldSilenceReset1 != _selected)
                {
                    mParameter.Token.OldSilenceReset1 = _selected;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Writes the row 2 silence/reset central number.
        /// </summary>
        private void cbSilenceResetCentral2_DropDownClosed(object sender, System.EventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem != null)
            {
                int _selected = (int)(sender as System.Windows.Controls.ComboBox).SelectedItem;

                if (mParameter.Token.OldSilenceReset2 != _selected)
                {
                    mParameter.Token.OldSilenceReset2 = _selected;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Writes the row 1 out-of-service/test central number.
        /// </summary>
        private void cbOutServiceTestCentral1_DropDownClosed(object sender, System.EventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem != null)
            {
                int _selected = (int)(sender as System.Windows.Controls.ComboBox).SelectedItem;

                if (mParameter.Token.OldOutServiceTest1 != _selected)
                {
                    mParameter.Token.OldOutServiceTest1 = _selected;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Writes the row 2 out-of-service/test central number.
        /// </summary>
        private void cbOutServiceTestCentral2_DropDownClosed(object sender, System.EventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem != null)
            {
                int _selected = (int)(sender as System.Windows.Controls.ComboBox).SelectedItem;

                if (mParameter.Token.OldOutServiceTest2 != _selected)
                {
                    mParameter.Token.OldOutServiceTest2 = _selected;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Writes the row 1 evacuation-delayed central number.
        /// </summary>
        private void cbEvacDelayCentral1_DropDownClosed(object sender, System.EventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem != null)
            {
                int _selected = (int)(sender as System.Windows.Controls.ComboBox).SelectedItem;

                if (mParameter.Token.OldEvacDelayed1 != _selected)
                {
                    mParameter.Token.OldEvacDelayed1 = _selected;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Writes the row 2 evacuation-delayed central number. As in every combo handler, Dirty
        /// changes only when the picked number differs.
        /// </summary>
        private void cbEvacDelayCentral2_DropDownClosed(object sender, System.EventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem != null)
            {
                int _selected = (int)(sender as System.Windows.Controls.ComboBox).SelectedItem;

                if (mParameter.Token.OldEvacDelayed2 != _selected)
                {
                    mParameter.Token.OldEvacDelayed2 = _selected;
                    mParameter.Dirty = true;
                }
            }
        }
        //<<<
    }
}
