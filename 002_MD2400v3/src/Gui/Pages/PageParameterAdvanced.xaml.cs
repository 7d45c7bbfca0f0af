using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;

namespace MD2400v3.Gui.Pages
{
    public partial class PageParameterAdvanced : UserControlBase
    {
        //The parameters data
        private Parameters mParameter;

        /// <summary>
        /// Create the overview page for the parameters
        /// </summary>
        /// <param name="parameter">The parameters data</param>
        public PageParameterAdvanced(Parameters parameter)
        {
            //Create the form
            InitializeComponent();

            //Store the data
            mParameter = parameter;

            //Update the current configuration of the checkbox
            cbTechnicianLogging.IsChecked = mParameter.General.AdvancedLogbookTechnician;
            // Each checkbox is set from the stored value before any user action; the Checked
            // handlers fire now but find the value unchanged, so the parameters are not marked
            // dirty on construction.
            cbLcdOnlyEvacDelayed.IsChecked = mParameter.General.AdvancedSwitchoverOnlyDelay;
            // Same as above: setting IsChecked from the stored value raises Checked without
            // marking dirty.
            cbSirenesOutServiceEvacSirenes.IsChecked = mParameter.General.AdvancedSirenesOutServiceEvacSirenes;
            cbSirenesOutServiceSilenceReset.IsChecked = mParameter.General.AdvancedSirenesOutServiceEvacSilenceReset;
            cbEvacKey.IsChecked = mParameter.General.AdvancedEvacGeneralAlarmEvacKey;
            cbEvacDetector.IsChecked = mParameter.General.AdvancedEvacGeneralAlarmEvacDetector;

            //Update the sirene startstop
            if (mParameter.General.AdvancedSirenesStartStop)
            {
                // Exactly one radio button is checked, so the two-way start/stop choice always
                // shows a selection.
                rbWarningEvacuationSirenes.IsChecked = true;
            }
            else
            {
                // A false flag maps to the warning-only option.
                rbWarning.IsChecked = true;
            }
        }

        /// <summary>
        /// Update the event when the language is changed
        /// </summary>
        /// <param name="sender">The sender</param>
        protected override void LanguageChanged(object sender)
        {
            //Change texts
            lblTechnicianMode.Content = Singleton<PcConfig>.Instance.GetString("technician_mode");
            // Labels and tooltips are fetched by key on every language switch, so the whole set is
            // rewritten each time.
            cbTechnicianLogging.Content = Singleton<PcConfig>.Instance.GetString("technician_mode_logging");
            ttTechnicianLogging.Content = Singleton<PcConfig>.Instance.GetString("technician_mode_logging_tt");
            lblPanel.Content = Singleton<PcConfig>.Instance.GetString("panels");
            lblEvacuationDelay.Content = Singleton<PcConfig>.Instance.GetString("evacuation_delay");
            cbLcdOnlyEvacDelayed.Content = Singleton<PcConfig>.Instance.GetString("only_evacuation_delayed");
            ttLcdOnlyEvacDelayed.Content = Singleton<PcConfig>.Instance.GetString("only_evacuation_delayed_tt");
            lblSirenesStartStop.Content = Singleton<PcConfig>.Instance.GetString("sirenes_start_stop");
            rbWarning.Content = Singleton<PcConfig>.Instance.GetString("warning");
            ttWarning.Content = Singleton<PcConfig>.Instance.GetString("warning_sirenes_start_stop_tt");
            // The combined option is built from the two separate strings, so it follows both
            // translations without its own key.
            rbWarningEvacuationSirenes.Content = $"{Singleton<PcConfig>.Instance.GetString("warning")} / {Singleton<PcConfig>.Instance.GetString("evacuation_sirenes")}";
            ttWarningEvacuationSirenes.Content = Singleton<PcConfig>.Instance.GetString("warning_evacuation_sirenes_sirenes_start_stop_tt");
            lblSirenesOutService.Content = Singleton<PcConfig>.Instance.GetString("sirenes_out_service");
            cbSirenesOutServiceEvacSirenes.Content = Singleton<PcConfig>.Instance.GetString("evacuation_sirenes");
            ttSirenesOutServiceEvacSirenes.Content = Singleton<PcConfig>.Instance.GetString("evacuation_sirenes_sirenes_out_service_tt");
            cbSirenesOutServiceSilenceReset.Content = Singleton<PcConfig>.Instance.GetString("evacuation_silence_reset");
            ttSirenesOutServiceSilenceReset.Content = Singleton<PcConfig>.Instance.GetString("evacuation_silence_reset_sirenes_out_service_tt");
            lblEvacGeneralAlarm.Content = Singleton<PcConfig>.Instance.GetString("evacuation_activates_general_alarm");
            cbEvacKey.Content = Singleton<PcConfig>.Instance.GetString("evacuation_key");
            ttEvacKey.Content = Singleton<PcConfig>.Instance.GetString("evacuation_general_alarm_evacuation_key_tt");
            cbEvacDetector.Content = Singleton<PcConfig>.Instance.GetString("evacuation_detector");
            ttEvacDetector.Content = Singleton<PcConfig>.Instance.GetString("evacuation_general_alarm_evacuation_detector_tt");
        }

        /// <summary>
        /// Event when the technicial logging is checked
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional parameters</param>
        private void cbTechnicianLogging_Checked(object sender, RoutedEventArgs e)
        {
            //Check if config has changed, to reduce writes
            if (mParameter.General.AdvancedLogbookTechnician != cbTechnicianLogging.IsChecked)
            {
                // IsChecked is a nullable bool; the comparison above treats null as a change, and
                // null is then stored as false.
                mParameter.General.AdvancedLogbookTechnician = cbTechnicianLogging.IsChecked.GetValueOrDefault();
                // Dirty is set only after a real value change, so toggling back and forth still
                // leaves it set.
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Event when the only evacuation delayed is check
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional parameters</param>
        private void cbLcdOnlyEvacDelayed_Checked(object sender, RoutedEventArgs e)
        {
            //Check if config has changed, to reduce writes
            if (mParameter.General.AdvancedSwitchoverOnlyDelay != cbLcdOnlyEvacDelayed.IsChecked)
            {
                // Null from the checkbox is stored as false.
                mParameter.General.AdvancedSwitchoverOnlyDelay = cbLcdOnlyEvacDelayed.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Event when the warning is selected
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional parameters</param>
        private void rbWarning_Checked(object sender, RoutedEventArgs e)
        {
            //Check if config has changed, to reduce writes
            if (mParameter.General.AdvancedSirenesStartStop)
            {
                // Only the Checked event of a radio button is handled; unchecking the other one
                // needs no handler because the flag is a single bool.
                mParameter.General.AdvancedSirenesStartStop = false;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Event when the warning and evaculation sirenes is checked
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional parameters</param>
        private void rbWarningEvacuationSirenes_Checked(object sender, RoutedEventArgs e)
        {
            //Check if config has changed, to reduce writes
            if (!mParameter.General.AdvancedSirenesStartStop)
            {
                // Checking this option sets the flag to true; the guard keeps a repeat selection
                // from marking the parameters dirty.
                mParameter.General.AdvancedSirenesStartStop = true;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Event when the evacuation sirenes is activated
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional parameters</param>
        private void cbSirenesOutServiceEvacSirenes_Checked(object sender, RoutedEventArgs e)
        {
            //Check if config has changed, to reduce writes
            if (mParameter.General.AdvancedSirenesOutServiceEvacSirenes != cbSirenesOutServiceEvacSirenes.IsChecked)
            {
                // Null from the checkbox is stored as false; dirty is set only when the stored
                // value differs.
                mParameter.General.AdvancedSirenesOutServiceEvacSirenes = cbSirenesOutServiceEvacSirenes.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Event when the silene reset is activated
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional parameters</param>
        private void cbSirenesOutServiceSilenceReset_Checked(object sender, RoutedEventArgs e)
        {
            //Check if config has changed, to reduce writes
            if (mParameter.General.AdvancedSirenesOutServiceEvacSilenceReset != cbSirenesOutServiceSilenceReset.IsChecked)
            {
                // Null from the checkbox is stored as false; dirty is set only when the stored
                // value differs.
                mParameter.General.AdvancedSirenesOutServiceEvacSilenceReset = cbSirenesOutServiceSilenceReset.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Event when the evacuation key is activated
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional parameters</param>
        private void cbEvacKey_Checked(object sender, RoutedEventArgs e)
        {
            //Check if config has changed, to reduce writes
            if (mParameter.General.AdvancedEvacGeneralAlarmEvacKey != cbEvacKey.IsChecked)
            {
                // Null from the checkbox is stored as false; dirty is set only when the stored
                // value differs.
                mParameter.General.AdvancedEvacGeneralAlarmEvacKey = cbEvacKey.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Event when the evacuation detector is activated
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Additional parameters</param>
        private void cbEvacDetector_Checked(object sender, RoutedEventArgs e)
        {
            //Check if config has changed, to reduce writes
            if (mParameter.General.AdvancedEvacGeneralAlarmEvacDetector != cbEvacDetector.IsChecked)
            {
                // Null from the checkbox is stored as false; dirty is set only when the stored
                // value differs.
                mParameter.General.AdvancedEvacGeneralAlarmEvacDetector = cbEvacDetector.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }
    }
}
