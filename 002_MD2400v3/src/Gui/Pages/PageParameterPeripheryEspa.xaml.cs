/*
 * Code-behind for an editor page that shows one ESPA parameter set and writes user edits straight
 * back into that ESPA object. The constructor fills every control from the model and then runs the
 * message-list selection handler once, so the per-message editors start out matching an empty
 * selection. Each global setting (baud rate, parity, length, timing, structure flags, cyclic test
 * time) has its own handler that writes only when the control differs from the model and then sets
 * the owning Parameters object's Dirty flag. Per-message editors act on every message selected in
 * the list box at once. The mLoading flag tells those editors' handlers to ignore the changes made
 * while the selection handler is filling them in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Utilities;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageParameterPeripheryEspa.xaml
    /// </summary>
    public partial class PageParameterPeripheryEspa : UserControlBase
    {
        /// <summary>
        /// Is loading?
        /// </summary>
        private bool mLoading;

        /// <summary>
        /// Parameter
        /// </summary>
        private Parameters mParameter;

        /// <summary>
        /// ESPA
        /// </summary>
        private ESPA mEspa;
        
        /// <summary>
        /// MD2400v3.Gui.Pages.PageParameterPeripheryEspa
        /// Page :: Parameter :: Periphery :: ESPA
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="espa">ESPA parameters</param>
        public PageParameterPeripheryEspa(Parameters parameter, ESPA espa)
        {
            // The named controls must exist before any of them is filled in, so
            // InitializeComponent has to run first.
            InitializeComponent();

            // Both references are kept rather than copied, so every handler below edits the
            // caller's ESPA object in place. Setting Dirty on the Parameters object is how those
            // edits are reported.
            this.mParameter = parameter;
            this.mEspa = espa;
            this.mLoading = false;

            // Init
            cbUseLocal.IsChecked = mEspa.UseDefaults;
            // In legacy mode the "use local settings" box is collapsed, so it takes no layout
            // space, but its IsChecked value is still set from UseDefaults above.
            cbUseLocal.Visibility = PcConfig.Instance.Legacy ? Visibility.Collapsed : Visibility.Visible;

            // Baudrate
            cbBaudRate.DisplayMemberPath = "Name";
            // The combo holds NameValue<int> entries whose Name is shown (DisplayMemberPath) and
            // whose Value is what gets stored in the model.
            cbBaudRate.ItemsSource = ESPA.GetBaudRates();
            // The entry is matched on Value. If no entry equals the stored baud rate,
            // FirstOrDefault yields null and the combo shows no selection.
            cbBaudRate.SelectedItem = cbBaudRate.Items.Cast<NameValue<int>>().FirstOrDefault(v => v.Value == mEspa.BaudRate);

            // Parity
            cbParity.DisplayMemberPath = "Name";
            // Parity uses the same NameValue<int> pattern as baud rate: Name is shown and Value is
            // stored.
            cbParity.ItemsSource = ESPA.GetParity();
            // The entry is matched on Value, as for baud rate. If no entry matches, nothing is
            // selected.
            cbParity.SelectedItem = cbParity.Items.Cast<NameValue<int>>().FirstOrDefault(v => v.Value == mEspa.Parity);

            // Max length
            tbMaxLength.Text = mEspa.MaxLengthMessage.ToString();

            // Length call number
            for (int i = 2; i <= 15; i++)
            {
                // The items are boxed ints from 2 to 15. Because ComboBox matches items with
                // Equals, assigning the stored int below selects the entry with the same value.
                cbLengthCallNumber.Items.Add(i);
            }
            // Selection goes by value. For example, a stored length of 6 selects the entry at
            // index 4 (items 2, 3, 4, 5, 6).
            cbLengthCallNumber.SelectedItem = mEspa.LengthCallNumber;

            // Time between calls
            for (int i = 0; i <= 60; i++)
            {
                // The choices run from 0 to 60. The label that LanguageChanged sets to "seconds"
                // sits next to this combo.
                cbTimeBetweenCalls.Items.Add(i);
            }
            // As with the call number length, selection goes by value. For example, 0 selects the
            // first entry.
            cbTimeBetweenCalls.SelectedItem = mEspa.TimeBetweenCalls;

            // Technician mode
            cbMessageTechnician.DisplayMemberPath = "Name";
            cbMessageTechnician.ItemsSource = ESPA.GetTechnician();
            // The technician-mode entry is matched on Value, as for baud rate. If nothing matches,
            // nothing is selected.
            cbMessageTechnician.SelectedItem = cbMessageTechnician.Items.Cast<NameValue<int>>().FirstOrDefault(v => v.Value == mEspa.MessagesTechnicianMode);

            // Message structure
            cbAnnounce.IsChecked = mEspa.StructureAnnounce;
            // Each structure check box mirrors one boolean of the model. The Checked handlers
            // below write the value back only when it differs.
            cbSpecificMessage.IsChecked = mEspa.StructureMessage;
            cbCentral.IsChecked = mEspa.StructureCentral;
            cbGroupNumber.IsChecked = mEspa.StructureGroupNumber;
            cbGroupName.IsChecked = mEspa.StructureGroupName;
            cbDetectorNumber.IsChecked = mEspa.StructureDetectorNumber;
            // The detector name flag is the last of the seven structure flags.
            cbDetectorName.IsChecked = mEspa.StructureDetectorName;

            // Messages
            lbMessages.ItemsSource = mEspa.Messages;

            // Beeptone
            for (int i = 0; i <= 9; i++)
            {
                // Beep tones 0 to 9. No selection is set here, because the value depends on which
                // messages are selected.
                cbBeep.Items.Add(i);
            }

            // Priority
            for (int i = 1; i <= 9; i++)
            {
                // Priority starts at 1, so the list is 1 to 9 and an index here is the priority
                // minus one.
                cbPriority.Items.Add(i);
            }

            // Repeats
            for (int i = 0; i <= 3; i++)
            {
                // Repeats 0 to 3.
                cbRepeats.Items.Add(i);
            }

            // Cyclic test
            for (int i = 0; i < 24; i++)
            {
                // Hours 0 to 23 for the cyclic test time.
                cbCyclicHour.Items.Add(i);
            }
            for (int i = 0; i < 60; i++)
            {
                // Minutes 0 to 59.
                cbCyclicMinute.Items.Add(i);
            }
            // The cyclic day combo is left unselected here. The selection handler sets it only
            // when a cyclic-test message is selected.
            cbCyclicDay.DisplayMemberPath = "Name";
            // Day-of-week entries are NameValue<int> items, looked up later by the stored
            // CyclicTestDay.
            cbCyclicDay.ItemsSource = ESPA.GetDayWeek();

            // This is called directly with null event arguments (the handler never reads e) to put
            // every per-message editor into its state for no selection: disabled, empty or index
            // -1, and Active set to OFF.
            this.lbMessages_SelectionChanged(this, null);
        }
        
        /// <summary>
        /// Language changed
        /// </summary>
        /// <param name="sender">Sender</param>
        protected override void LanguageChanged(object sender)
        {
            // Settings
            lblSettings.Content = PcConfig.Instance.GetString("settings");

            // Not from device
            cbUseLocal.Content = PcConfig.Instance.GetString("use_local_settings");
            // Every caption and tooltip is looked up by key from PcConfig.Instance, so calling
            // this again after a language switch replaces all visible text.
            ttUseLocal.Content = PcConfig.Instance.GetString("use_local_settings_tt");

            // Baudrate / Parity
            lblBaudRateParity.Content = $"{PcConfig.Instance.GetString("baudrate")}/{PcConfig.Instance.GetString("parity")}";
            ttBaudRate.Content = PcConfig.Instance.GetString("espa_baudrate_tt");
            // Baud rate and parity have separate tooltips even though they share one label.
            ttParity.Content = PcConfig.Instance.GetString("espa_parity_tt");

            // Max lenth
            lblbMaxLength.Content = PcConfig.Instance.GetString("espa_max_message_length");
            ttMaxLength.Content = PcConfig.Instance.GetString("espa_max_message_length_tt");
            // This tooltip belongs to the error image that tbMaxLength_TextChanged shows when the
            // value is invalid.
            ttMaxLengthFault.Content = PcConfig.Instance.GetString("invalid_value");

            // Length call number
            lblLengthCallNumber.Content = PcConfig.Instance.GetString("length_callnumber");
            // Caption and tooltip for the call number length combo.
            ttLengthCallNumber.Content = PcConfig.Instance.GetString("espa_length_callnumber_tt");

            // Time between calls
            lblTimeBetweenCalls.Content = PcConfig.Instance.GetString("time_between_calls");
            // Caption and tooltip for the time between calls combo.
            ttTimeBetweenCalls.Content = PcConfig.Instance.GetString("espa_time_between_calls_tt");

            // Technician
            lblMessageTechnician.Content = PcConfig.Instance.GetString("messages_during_technician_mode");
            // Caption and tooltip for the technician-mode message combo.
            ttMessageTechnician.Content = PcConfig.Instance.GetString("espa_message_during_technician_mode_tt");

            // Seconds
            lblSeconds.Content = PcConfig.Instance.GetString("seconds");

            // Message structure
            lblMessageStructure.Content = PcConfig.Instance.GetString("message_structure");
            // Each structure check box gets a caption plus a tooltip, in the same order as the
            // flags are loaded in the constructor.
            cbAnnounce.Content = PcConfig.Instance.GetString("announce");
            ttAnnounce.Content = PcConfig.Instance.GetString("message_structure_announce_tt");
            cbSpecificMessage.Content = PcConfig.Instance.GetString("specific_message");
            ttSpecificMessage.Content = PcConfig.Instance.GetString("message_structure_specific_message_tt");
            cbCentral.Content = PcConfig.Instance.GetString("central");
            ttCentral.Content = PcConfig.Instance.GetString("message_structure_central_name_tt");
            // Group and detector captions are built as "<group> : <number>" style pairs from two
            // keys each, so they stay translated as a whole.
            cbGroupNumber.Content = $"{PcConfig.Instance.GetString("group")} : {PcConfig.Instance.GetString("number")}";
            ttGroupNumber.Content = PcConfig.Instance.GetString("message_structure_group_number_tt");
            cbGroupName.Content = $"{PcConfig.Instance.GetString("group")} : {PcConfig.Instance.GetString("name")}";
            ttGroupName.Content = PcConfig.Instance.GetString("message_structure_group_name_tt");
            cbDetectorNumber.Content = $"{PcConfig.Instance.GetString("detector")} : {PcConfig.Instance.GetString("number")}";
            ttDetectorNumber.Content = PcConfig.Instance.GetString("message_structure_detector_number_tt");
            cbDetectorName.Content = $"{PcConfig.Instance.GetString("detector")} : {PcConfig.Instance.GetString("name")}";
            ttDetectorName.Content = PcConfig.Instance.GetString("message_structure_detector_name_tt");

            // Messages
            lblMessages.Content = PcConfig.Instance.GetString("messages");
            // btnAddText and btnRemoveText are text elements inside the add and remove buttons, so
            // their Text is set rather than Content.
            this.btnAddText.Text = PcConfig.Instance.GetString("add_alarm_message");
            ttAddAlarm.Content = PcConfig.Instance.GetString("add_alarm_message_tt");
            this.btnRemoveText.Text = PcConfig.Instance.GetString("remove");
            ttRemoveAlarm.Content = PcConfig.Instance.GetString("remove_alarm_message_tt");

            // Message
            this.cbActiveProperty.Text = PcConfig.Instance.GetString("active");
            // The custom check box takes its caption and tooltip through its own Text and
            // ToolTipText properties instead of a separate ToolTip element.
            this.cbActiveProperty.ToolTipText = PcConfig.Instance.GetString("espa_message_active_tt");
            lblAnnounce.Content = PcConfig.Instance.GetString("announce");
            ttAnnounceProperty.Content = PcConfig.Instance.GetString("espa_message_announce_tt");
            // Announce and call number each get a fault tooltip, which is shown on their error
            // images when validation fails.
            ttAnnouncePropertyFault.Content = PcConfig.Instance.GetString("invalid_value");
            lblCallNumber.Content = PcConfig.Instance.GetString("call_number");
            ttCallNumber.Content = PcConfig.Instance.GetString("espa_message_call_number_tt");
            ttCallNumberFault.Content = PcConfig.Instance.GetString("invalid_value");
            lblBeep.Content = PcConfig.Instance.GetString("beeptone");
            ttBeep.Content = PcConfig.Instance.GetString("espa_message_beeptone_tt");
            lblPriority.Content = PcConfig.Instance.GetString("priority");
            ttPriority.Content = PcConfig.Instance.GetString("espa_message_priority_tt");
            lblRepeats.Content = PcConfig.Instance.GetString("repeats");
            ttRepeats.Content = PcConfig.Instance.GetString("espa_message_repeats_tt");
            lblCyclicTest.Content = PcConfig.Instance.GetString("cyclic_test");
            ttCyclicDay.Content = PcConfig.Instance.GetString("espa_message_cyclic_test_day_tt");
            ttCyclicHour.Content = PcConfig.Instance.GetString("espa_message_cyclic_test_hour_tt");
            // The day, hour and minute parts of the cyclic test time each get their own tooltip.
            ttCyclicMinute.Content = PcConfig.Instance.GetString("espa_message_cyclic_test_minute_tt");
        }

        /// <summary>
        /// Use local settings check box change
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbUseLocal_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so this is a lifted comparison. It is true whenever
            // the model differs from the box, including when the box is indeterminate (null).
            if (mEspa.UseDefaults != cbUseLocal.IsChecked)
            {
                // GetValueOrDefault turns an indeterminate box into false before it is stored.
                mEspa.UseDefaults = cbUseLocal.IsChecked.GetValueOrDefault();
                // The flag is raised only on a real change, so reapplying the same value leaves
                // the parameter set clean.
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Baudrate selection changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbBaudRate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item is cast back to NameValue<int>, and only its Value goes into the
            // model.
            NameValue<int> nv = cbBaudRate.SelectedItem as NameValue<int>;

            // Comparing first means that setting the same baud rate again, for example during
            // construction, does not mark the parameters dirty.
            if (mEspa.BaudRate != nv.Value)
            {
                mEspa.BaudRate = nv.Value;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Parity selection changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbParity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same pattern as baud rate: the Value of the selected NameValue<int> is what gets
            // stored.
            NameValue<int> nv = cbParity.SelectedItem as NameValue<int>;

            // The Dirty flag is set only when the stored parity actually changes.
            if (mEspa.Parity != nv.Value)
            {
                mEspa.Parity = nv.Value;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Max length changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void tbMaxLength_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text is checked against the range 0 to 80 by ValidationUtilities.ValidateNumber.
            // This handler has no mLoading guard, so it also runs when the constructor sets the
            // initial text.
            bool valid = ValidationUtilities.ValidateNumber(tbMaxLength.Text, 0, 80);

            // Fault
            tbMaxLength.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            imgMaxLength.Visibility = valid ? Visibility.Hidden : Visibility.Visible;
            // SetValidation from the base control records the validity of this text box,
            // separately from its look.
            SetValidation(tbMaxLength, valid);

            // Changed
            if (valid && int.TryParse(tbMaxLength.Text, out int value) && value != mEspa.MaxLengthMessage)
            {
                mEspa.MaxLengthMessage = value;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Length call number selection changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbLengthCallNumber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The items are boxed ints, so an unboxing cast gives the chosen length directly.
            int value = (int)cbLengthCallNumber.SelectedItem;

            // Changed
            if (mEspa.LengthCallNumber != value)
            {
                mEspa.LengthCallNumber = value;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Time between calls selection changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbTimeBetweenCalls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Direct unboxing cast, as for the call number length.
            int value = (int)cbTimeBetweenCalls.SelectedItem;

            // Changed
            if (mEspa.TimeBetweenCalls != value)
            {
                mEspa.TimeBetweenCalls = value;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Technician mode selection changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbMessageTechnician_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The technician-mode entry is cast to NameValue<int>, and its Value is what gets
            // stored.
            NameValue<int> nv = cbMessageTechnician.SelectedItem as NameValue<int>;

            // The Dirty flag is set only when the stored technician mode changes.
            if (mEspa.MessagesTechnicianMode != nv.Value)
            {
                mEspa.MessagesTechnicianMode = nv.Value;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Message structure announce changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbAnnounce_Checked(object sender, RoutedEventArgs e)
        {
            // Same pattern as the use-local box: a lifted comparison on the nullable IsChecked,
            // with indeterminate stored as false.
            if (mEspa.StructureAnnounce != cbAnnounce.IsChecked)
            {
                mEspa.StructureAnnounce = cbAnnounce.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Specific message structure changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbSpecificMessage_Checked(object sender, RoutedEventArgs e)
        {
            // The specific-message structure flag uses the same compare-then-write pattern.
            if (mEspa.StructureMessage != cbSpecificMessage.IsChecked)
            {
                mEspa.StructureMessage = cbSpecificMessage.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Central structure changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbCentral_Checked(object sender, RoutedEventArgs e)
        {
            // The central structure flag uses the same compare-then-write pattern.
            if (mEspa.StructureCentral != cbCentral.IsChecked)
            {
                mEspa.StructureCentral = cbCentral.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Group number structure changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbGroupNumber_Checked(object sender, RoutedEventArgs e)
        {
            // The group number structure flag uses the same compare-then-write pattern.
            if (mEspa.StructureGroupNumber != cbGroupNumber.IsChecked)
            {
                mEspa.StructureGroupNumber = cbGroupNumber.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Group name structure changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbGroupName_Checked(object sender, RoutedEventArgs e)
        {
            // The group name structure flag uses the same compare-then-write pattern.
            if (mEspa.StructureGroupName != cbGroupName.IsChecked)
            {
                mEspa.StructureGroupName = cbGroupName.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Detector number structure changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbDetectorNumber_Checked(object sender, RoutedEventArgs e)
        {
            // The detector number structure flag uses the same compare-then-write pattern.
            if (mEspa.StructureDetectorNumber != cbDetectorNumber.IsChecked)
            {
                mEspa.StructureDetectorNumber = cbDetectorNumber.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Detector name structure changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbDetectorName_Checked(object sender, RoutedEventArgs e)
        {
            // The detector name structure flag uses the same compare-then-write pattern.
            if (mEspa.StructureDetectorName != cbDetectorName.IsChecked)
            {
                mEspa.StructureDetectorName = cbDetectorName.IsChecked.GetValueOrDefault();
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Messages selection changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void lbMessages_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selection is copied into a list so that Count, Exists and index 0 can be used
            // several times below. An empty list stands for "nothing selected".
            List<EspaMessage> messages = lbMessages.SelectedItems.Cast<EspaMessage>().ToList();

            // Remove
            btnRemove.IsEnabled = messages.Count > 0 && messages.Exists(m => m.Removable);

            // Messages
            mLoading = true;
            cbActiveProperty.IsEnabled = messages.Count > 0;
            // There are three states. Some enabled and some disabled gives THREE, all enabled
            // gives ON, and none enabled gives OFF, which also covers an empty selection. For
            // example, one enabled and one disabled message gives THREE.
            cbActiveProperty.Status = messages.Exists(d => d.Enabled) ? messages.Exists(d => !d.Enabled) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON : UserControlCustomCheckBox.ThreeStateStatus.OFF;
            tbAnnounceProperty.IsEnabled = messages.Count > 0;
            // Text is shown only when every selected message has the same Announce. On an empty
            // list, Any returns false without running its lambda, so messages[0] is never read,
            // and the Count == 0 test then gives an empty string.
            tbAnnounceProperty.Text = (messages.Any(d => d.Announce != messages[0].Announce) || messages.Count == 0) ? string.Empty : messages[0].Announce;
            tbCallNumber.IsEnabled = messages.Count > 0;
            // Call number uses the same rule: the shared value is shown, and the box is empty when
            // the values differ or nothing is selected.
            tbCallNumber.Text = (messages.Any(d => d.CallNumber != messages[0].CallNumber) || messages.Count == 0) ? string.Empty : messages[0].CallNumber;
            cbBeep.IsEnabled = messages.Count > 0;
            // A shared beep tone is found by boxed-int equality. Differing tones or an empty
            // selection give -1, so nothing is shown.
            cbBeep.SelectedIndex = (messages.Any(d => d.BeepTone != messages[0].BeepTone) || messages.Count == 0) ? -1 : cbBeep.Items.IndexOf(messages[0].BeepTone);
            // Priority can be edited only if at least one selected message is neither ALARM nor
            // TEST. With only alarm and test messages selected, the combo is disabled.
            cbPriority.IsEnabled = messages.Count > 0 && messages.Exists(m => m.Type != EspaMessageType.ALARM && m.Type != EspaMessageType.TEST);
            // The shown priority is compared over all selected messages, including alarm and test
            // ones, even though only the other types receive edits.
            cbPriority.SelectedIndex = (messages.Any(d => d.Priority != messages[0].Priority) || messages.Count == 0) ? -1 : cbPriority.Items.IndexOf(messages[0].Priority);
            // Repeats follow the same enable rule as priority.
            cbRepeats.IsEnabled = messages.Count > 0 && messages.Exists(m => m.Type != EspaMessageType.ALARM && m.Type != EspaMessageType.TEST);
            // The shown repeat count is compared over all selected messages, like priority.
            cbRepeats.SelectedIndex = (messages.Any(d => d.Repeats != messages[0].Repeats) || messages.Count == 0) ? -1 : cbRepeats.Items.IndexOf(messages[0].Repeats);

            // Cyclic test
            cbCyclicDay.IsEnabled = messages.Count > 0 && messages.Exists(m => m.Type == EspaMessageType.CYCLIC_TEST);
            cbCyclicHour.IsEnabled = messages.Count > 0 && messages.Exists(m => m.Type == EspaMessageType.CYCLIC_TEST);
            cbCyclicMinute.IsEnabled = messages.Count > 0 && messages.Exists(m => m.Type == EspaMessageType.CYCLIC_TEST);
            // The day is found by building a new NameValue with the stored day and calling
            // IndexOf, so a match depends on NameValue's equality comparing by value. Without a
            // cyclic-test message in the selection, the index is -1.
            cbCyclicDay.SelectedIndex = messages.Count > 0 && messages.Exists(m => m.Type == EspaMessageType.CYCLIC_TEST) ? cbCyclicDay.Items.IndexOf(new NameValue<int>(mEspa.CyclicTestDay, string.Empty, false, false)) : -1;
            // The hour and minute are found by boxed-int equality. For example, a stored hour of 7
            // selects index 7.
            cbCyclicHour.SelectedIndex = messages.Count > 0 && messages.Exists(m => m.Type == EspaMessageType.CYCLIC_TEST) ? cbCyclicHour.Items.IndexOf(mEspa.CyclicTestHour) : -1;
            cbCyclicMinute.SelectedIndex = messages.Count > 0 && messages.Exists(m => m.Type == EspaMessageType.CYCLIC_TEST) ? cbCyclicMinute.Items.IndexOf(mEspa.CyclicTestMinute) : -1;
            // Loading ends here, and later edits to these controls are again written back to the
            // selected messages.
            mLoading = false;
        }

        /// <summary>
        /// Add message
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // A new message is added only while there are fewer than 24 ALARM messages. Messages
            // of other types do not count toward this limit.
            if (this.mEspa.Messages.Count(m => m.Type == EspaMessageType.ALARM) < 24)
            {
                // New messages are always of type ALARM, and the model's GetFirstFreeAlarmMessage
                // supplies their third constructor argument.
                this.mEspa.Messages.Add(new EspaMessage(EspaMessageType.ALARM, false, this.mEspa.GetFirstFreeAlarmMessage(), 0, 0, 1, "", ""));
                this.mParameter.Dirty = true;
                // Refresh makes the list box re-read mEspa.Messages so that the new entry appears.
                this.lbMessages.Items.Refresh();
                // The selection handler is run again so that the Remove button and the editors
                // reflect the changed list.
                this.lbMessages_SelectionChanged(this, null);
            }
            else
            {
                // The limit error is shown through a localized format string. The list stays
                // unchanged.
                MessageBox.Show(string.Format(PcConfig.Instance.GetString("error_espa_messages_max_x"), 23), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Remove message
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // The selection is copied into a list first, because removing items from the bound
            // collection can change SelectedItems while it is being enumerated.
            List<EspaMessage> messages = lbMessages.SelectedItems.Cast<EspaMessage>().ToList();

            foreach (EspaMessage message in messages)
            {
                // Messages that are not removable are skipped without notice. For example,
                // selecting one removable and one fixed message removes only the first.
                if (message.Removable)
                {
                    mEspa.Messages.Remove(message);
                    // Dirty is set only when at least one message was actually removed.
                    mParameter.Dirty = true;
                }
            }
            lbMessages.Items.Refresh();
            // Clearing the selection leaves no removed object selected, and the editors then drop
            // back to their empty state.
            lbMessages.SelectedItem = null;
        }

        /// <summary>
        /// Message active checked changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbActiveProperty_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // This guard stops the Status update in lbMessages_SelectionChanged from overwriting
            // Enabled on every selected message.
            if (!mLoading)
            {
                foreach (EspaMessage message in lbMessages.SelectedItems)
                {
                    // Every selected message gets the same Enabled value, so a THREE (mixed) state
                    // is replaced by one value as soon as the user clicks.
                    message.Enabled = cbActiveProperty.IsChecked;
                }
                // Dirty is set after any user click, even if no message actually changed.
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Message announce text changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void tbAnnounceProperty_TextChanged(object sender, TextChangedEventArgs e)
        {
            // While the selection handler is filling in the box, neither validation nor write-back
            // runs.
            if (!mLoading)
            {
                // Trailing spaces are trimmed before validation, and the same trimmed text is what
                // gets stored.
                bool valid = ValidationUtilities.ValidateTextEmptyNoSpecial(tbAnnounceProperty.Text.TrimEnd());

                // Fault
                tbAnnounceProperty.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
                imgAnnounce.Visibility = valid ? Visibility.Hidden : Visibility.Visible;
                // SetValidation records whether the announce text is valid, alongside the error
                // template and image.
                SetValidation(tbAnnounceProperty, valid);

                // Update
                if (valid)
                {
                    // Typing into a multi-selection writes the same announce text to every
                    // selected message.
                    foreach (EspaMessage message in lbMessages.SelectedItems)
                    {
                        message.Announce = tbAnnounceProperty.Text.TrimEnd();
                    }
                    // An invalid value leaves all messages unchanged. A valid value marks the
                    // parameters dirty even when it equals the old text.
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Call number PreviewTextInput
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void tbCallNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any non-digit character in the incoming text.
            Regex regex = new Regex("[^0-9]+");
            // Marking the event handled cancels that input, so typing "a" is rejected and typing
            // "5" goes through.
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Message call number changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void tbCallNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This is guarded by mLoading, like the announce text, so loading a selection does not
            // write back.
            if (!mLoading)
            {
                // The trimmed call number goes through the same text validator as the announce
                // field.
                bool valid = ValidationUtilities.ValidateTextEmptyNoSpecial(tbCallNumber.Text.TrimEnd());

                // Fault
                tbCallNumber.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
                imgCallNumber.Visibility = valid ? Visibility.Hidden : Visibility.Visible;
                SetValidation(tbCallNumber, valid);

                // Update
                if (valid)
                {
                    foreach (EspaMessage message in lbMessages.SelectedItems)
                    {
                        // Each selected message receives the same trimmed call number.
                        message.CallNumber = tbCallNumber.Text.TrimEnd();
                    }
                    // Dirty is set after any valid edit.
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Message beeptone selcetion changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbBeep_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The guard also covers the -1 index set during loading, because SelectedItem would
            // then be null.
            if (!mLoading)
            {
                foreach (EspaMessage message in lbMessages.SelectedItems)
                {
                    // The unboxed beep tone is applied to every selected message, whatever its
                    // type.
                    message.BeepTone = (int)cbBeep.SelectedItem;
                }
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Message priority changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbPriority_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is skipped during loading, when the index may be set to -1.
            if (!mLoading)
            {
                foreach (EspaMessage message in lbMessages.SelectedItems)
                {
                    // ALARM and TEST messages keep their priority. In a mixed selection, for
                    // example one alarm and one cyclic test message, only the cyclic test message
                    // takes the new value.
                    if (message.Type != EspaMessageType.ALARM && message.Type != EspaMessageType.TEST)
                    {
                        message.Priority = (int)cbPriority.SelectedItem;
                    }
                }
                // Dirty is set even if every selected message was skipped.
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Message repeats changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbRepeats_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is skipped during loading, like priority.
            if (!mLoading)
            {
                foreach (EspaMessage message in lbMessages.SelectedItems)
                {
                    // Repeats follow the same type filter as priority: ALARM and TEST messages are
                    // left untouched.
                    if (message.Type != EspaMessageType.ALARM && message.Type != EspaMessageType.TEST)
                    {
                        message.Repeats = (int)cbRepeats.SelectedItem;
                    }
                }
                // Dirty is set even if every selected message was skipped.
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Cyclic test day changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbCyclicDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is -1 whenever no cyclic-test message is selected, and handling that case
            // would mean casting a null item.
            if (!mLoading && cbCyclicDay.SelectedIndex != -1)
            {
                NameValue<int> nv = cbCyclicDay.SelectedItem as NameValue<int>;

                // The day is stored once on mEspa. It is written, and marked dirty, only if it
                // differs.
                if (mEspa.CyclicTestDay != nv.Value)
                {
                    mEspa.CyclicTestDay = nv.Value;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Cyclic test hour changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbCyclicHour_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The same -1 guard as for the day keeps a cleared combo from being unboxed.
            if (!mLoading && cbCyclicHour.SelectedIndex != -1)
            {
                int value = (int)cbCyclicHour.SelectedItem;

                // The hour is stored once on mEspa and changes only on a real difference.
                if (mEspa.CyclicTestHour != value)
                {
                    mEspa.CyclicTestHour = value;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Cyclic test minute changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void cbCyclicMinute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The same -1 and loading guard as for the hour.
            if (!mLoading && cbCyclicMinute.SelectedIndex != -1)
            {
                int value = (int)cbCyclicMinute.SelectedItem;

                // The minute is stored once on mEspa and changes only on a real difference.
                if (mEspa.CyclicTestMinute != value)
                {
                    mEspa.CyclicTestMinute = value;
                    mParameter.Dirty = true;
                }
            }
        }
    }
}
