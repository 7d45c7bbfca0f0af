/*
 * Edits the general options of one parameter set on a WPF page. CheckReload copies the model's
 * values into the controls, and the event handlers write each accepted change back into
 * mParameter.General and set mParameter.Dirty. Periphery entries are stored as (group, number)
 * pairs. They are read with CheckPeriphery and added or removed through SetPeriphery with typed
 * objects such as Relay or Supply. Two removals are guarded: a relay still used by a control line
 * is refused, and switching off the last supply must be confirmed. Either way the selector is
 * switched back on. LanguageChanged refills all captions and tooltips from the PcConfig string
 * table.
 */
using MisaVia;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.Utilities;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageParameterOptions.xaml
    /// </summary>
    public partial class PageParameterOptions : UserControlBase
    {
        /// <summary>
        /// The parameter set the page reads and edits, through its General, Token and ControlLines
        /// parts. Each accepted edit also sets its Dirty flag.
        /// </summary>
        Data.Parameters.Parameters mParameter = null;

        /// <summary>
        /// The combo boxes are filled before CheckReload runs, so CheckReload's SelectedItem
        /// assignments can find a matching boxed int.
        /// </summary>
        public PageParameterOptions(Data.Parameters.Parameters parameter)
            : base()
        {
            InitializeComponent();

            mParameter = parameter;

            // Hours are 0 to 23, minutes 0 to 59 and reaction values 1 to 9. A stored value
            // outside these ranges, such as hour 24 or reaction 0, matches no item.
            for (int i = 0; i < 24; ++i)
                cbEvacuationDirectHour.Items.Add(i);
            for (int i = 0; i < 60; ++i)
                cbEvacuationDirectMinute.Items.Add(i);
            for (int i = 1; i < 10; ++i)
                cbEvacuationReaction.Items.Add(i);

            // This must come after mParameter is assigned, because CheckReload reads every value
            // from it.
            CheckReload();
        }

        /// <summary>
        /// Each caption and tooltip is looked up by key in the PcConfig string table. "EAM" and
        /// "ESPA" are fixed text and are not looked up. Both fault tooltips reuse the
        /// "invalid_value" key.
        /// </summary>
        override protected void LanguageChanged(object sender)
        {
            lblOptions.Content = Singleton<PcConfig>.Instance.GetString("options");
            lblCentralName.Content = Singleton<PcConfig>.Instance.GetString("central_name");
            ttCentralName.Content = Singleton<PcConfig>.Instance.GetString("central_name_tt");
            ttCentralNameFault.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");
            lblProjectName.Content = Singleton<PcConfig>.Instance.GetString("project_name");
            ttProjectName.Content = Singleton<PcConfig>.Instance.GetString("project_name_tt");
            ttProjectNameFault.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");
            lblControlGeneral.Content = Singleton<PcConfig>.Instance.GetString("control_general");
            ttControlGeneral.Content = Singleton<PcConfig>.Instance.GetString("control_general_tt");
            cbBackbeep.Content = Singleton<PcConfig>.Instance.GetString("backbeep");
            ttBackbeep.Content = Singleton<PcConfig>.Instance.GetString("backbeep_tt");
            cbWinterSummer.Content = Singleton<PcConfig>.Instance.GetString("winter_summer");
            ttWinterSummer.Content = Singleton<PcConfig>.Instance.GetString("winter_summer_tt");
            cbAutoResetFaults.Content = Singleton<PcConfig>.Instance.GetString("auto_reset_faults");
            ttAutoResetFaults.Content = Singleton<PcConfig>.Instance.GetString("auto_reset_faults_tt");
            lblUsers.Content = Singleton<PcConfig>.Instance.GetString("users");
            lblHeaderUserName.Content = Singleton<PcConfig>.Instance.GetString("name");
            lblHeaderUserCode.Content = Singleton<PcConfig>.Instance.GetString("code");
            lblHeaderUserTechnician.Content = Singleton<PcConfig>.Instance.GetString("technician");
            btnModify.Content = Singleton<PcConfig>.Instance.GetString("modify_user");
            btnAddText.Text = Singleton<PcConfig>.Instance.GetString("add_user");
            ttAddUser.Content = Singleton<PcConfig>.Instance.GetString("add_user_tt");
            btnRemoveText.Text = Singleton<PcConfig>.Instance.GetString("remove_user");
            ttRemoveUser.Content = Singleton<PcConfig>.Instance.GetString("remove_user_tt");
            lblPeriphery.Content = Singleton<PcConfig>.Instance.GetString("periphery");
            lblControlPanelLegacy.Text = Singleton<PcConfig>.Instance.GetString("control_panel");
            lblRepeatPanelLegacy.Text = Singleton<PcConfig>.Instance.GetString("repeat_panel");
            lblLcdPanelLegacy.Text = Singleton<PcConfig>.Instance.GetString("lcd_panel");
            lblLcdPanel.Text = Singleton<PcConfig>.Instance.GetString("lcd_panel_new");
            lblEAM.Text = "EAM";
            cbRedundancy.Content = Singleton<PcConfig>.Instance.GetString("redundancy");
            cbRedundancyToken.Content = Singleton<PcConfig>.Instance.GetString("redundancy_token");
            lblSupply.Text = Singleton<PcConfig>.Instance.GetString("supply");
            lblPrinter.Text = Singleton<PcConfig>.Instance.GetString("printer");
            lblRelay.Text = Singleton<PcConfig>.Instance.GetString("relay_card");
            cbEspa.Content = "ESPA";
            lblEvacuationDirect.Content = Singleton<PcConfig>.Instance.GetString("evacuation_direct");
            lblEvacuationDirectHelp.Content = Singleton<PcConfig>.Instance.GetString("evacuation_direct_help");
            cbEvacuationDirect.Content = Singleton<PcConfig>.Instance.GetString("active");
            lblEvacReactionTime.Text = Singleton<PcConfig>.Instance.GetString("evacuation_reaction_time");
            ttEvacuationReaction.Content = Singleton<PcConfig>.Instance.GetString("evacuation_reaction_time_tt");
        }

        /// <summary>
        /// Re-syncs every control with the model and can run again at any time. Setting a control
        /// raises its change handler. Those handlers compare the control's value with the model
        /// first, so writing back the same value does not mark the set dirty.
        /// </summary>
        public void CheckReload()
        {
            tbCentralName.Text = mParameter.General.CentralName;
            tbProjectName.Text = mParameter.General.ProjectName;

            cbControlGeneral.DisplayMemberPath = "Name";
            // ItemsSource is replaced on each reload. The selection is then the first item whose
            // Value equals General.Control, or null when none does, which leaves SelectedIndex at
            // -1 so the selection handler writes nothing.
            cbControlGeneral.ItemsSource = mParameter.GetControlValues();
            cbControlGeneral.SelectedItem = (from v in cbControlGeneral.Items.Cast<NameValue<int>>().ToList()
                                             where v.Value == mParameter.General.Control
                                             select v).FirstOrDefault();
            cbBackbeep.IsChecked = mParameter.General.Backbeep;
            cbWinterSummer.IsChecked = mParameter.General.WinterSummer;
            cbAutoResetFaults.IsChecked = mParameter.General.AutomaticReset;
            // Auto reset stays locked while Token.Enabled is true, but the checkbox still shows
            // the stored value.
            cbAutoResetFaults.IsEnabled = !mParameter.Token.Enabled;
            // The list shows the model's own Users list, so add, remove and rename change the
            // model directly.
            lbUsers.ItemsSource = mParameter.General.Users;

            #region Panel
            // Each selector is selected exactly when its (group, number) pair exists in
            // General.Periphery. Group 17 holds several kinds of entries: control panels use
            // numbers 1 to 8, repeat panels 33 to 40, legacy LCDs 17 and 18, and EAM 49 and 50.
            ucCpLegacy1.Selected = mParameter.General.CheckPeriphery(17, 1);
            ucCpLegacy2.Selected = mParameter.General.CheckPeriphery(17, 2);
            ucCpLegacy3.Selected = mParameter.General.CheckPeriphery(17, 3);
            ucCpLegacy4.Selected = mParameter.General.CheckPeriphery(17, 4);
            ucCpLegacy5.Selected = mParameter.General.CheckPeriphery(17, 5);
            ucCpLegacy6.Selected = mParameter.General.CheckPeriphery(17, 6);
            ucCpLegacy7.Selected = mParameter.General.CheckPeriphery(17, 7);
            ucCpLegacy8.Selected = mParameter.General.CheckPeriphery(17, 8);

            ucRpLegacy1.Selected = mParameter.General.CheckPeriphery(17, 33);
            ucRpLegacy2.Selected = mParameter.General.CheckPeriphery(17, 34);
            ucRpLegacy3.Selected = mParameter.General.CheckPeriphery(17, 35);
            ucRpLegacy4.Selected = mParameter.General.CheckPeriphery(17, 36);
            ucRpLegacy5.Selected = mParameter.General.CheckPeriphery(17, 37);
            ucRpLegacy6.Selected = mParameter.General.CheckPeriphery(17, 38);
            ucRpLegacy7.Selected = mParameter.General.CheckPeriphery(17, 39);
            ucRpLegacy8.Selected = mParameter.General.CheckPeriphery(17, 40);

            ucLcdLegacy1.Selected = mParameter.General.CheckPeriphery(17, 17);
            ucLcdLegacy2.Selected = mParameter.General.CheckPeriphery(17, 18);

            // The LCD selectors use group 16 with numbers 1 to 16. The supply, printer and relay
            // groups below follow the same one-based numbering.
            ucLcd1.Selected = mParameter.General.CheckPeriphery(16, 1);
            ucLcd2.Selected = mParameter.General.CheckPeriphery(16, 2);
            ucLcd3.Selected = mParameter.General.CheckPeriphery(16, 3);
            ucLcd4.Selected = mParameter.General.CheckPeriphery(16, 4);
            ucLcd5.Selected = mParameter.General.CheckPeriphery(16, 5);
            ucLcd6.Selected = mParameter.General.CheckPeriphery(16, 6);
            ucLcd7.Selected = mParameter.General.CheckPeriphery(16, 7);
            ucLcd8.Selected = mParameter.General.CheckPeriphery(16, 8);
            ucLcd9.Selected = mParameter.General.CheckPeriphery(16, 9);
            ucLcd10.Selected = mParameter.General.CheckPeriphery(16, 10);
            ucLcd11.Selected = mParameter.General.CheckPeriphery(16, 11);
            ucLcd12.Selected = mParameter.General.CheckPeriphery(16, 12);
            ucLcd13.Selected = mParameter.General.CheckPeriphery(16, 13);
            ucLcd14.Selected = mParameter.General.CheckPeriphery(16, 14);
            ucLcd15.Selected = mParameter.General.CheckPeriphery(16, 15);
            ucLcd16.Selected = mParameter.General.CheckPeriphery(16, 16);

            ucSupply1.Selected = mParameter.General.CheckPeriphery(19, 1);
            ucSupply2.Selected = mParameter.General.CheckPeriphery(19, 2);
            ucSupply3.Selected = mParameter.General.CheckPeriphery(19, 3);
            ucSupply4.Selected = mParameter.General.CheckPeriphery(19, 4);
            ucSupply5.Selected = mParameter.General.CheckPeriphery(19, 5);
            ucSupply6.Selected = mParameter.General.CheckPeriphery(19, 6);
            ucSupply7.Selected = mParameter.General.CheckPeriphery(19, 7);
            ucSupply8.Selected = mParameter.General.CheckPeriphery(19, 8);

            ucPrinter1.Selected = mParameter.General.CheckPeriphery(9, 1);
            ucPrinter2.Selected = mParameter.General.CheckPeriphery(9, 2);
            ucPrinter3.Selected = mParameter.General.CheckPeriphery(9, 3);
            ucPrinter4.Selected = mParameter.General.CheckPeriphery(9, 4);
            ucPrinter5.Selected = mParameter.General.CheckPeriphery(9, 5);
            ucPrinter6.Selected = mParameter.General.CheckPeriphery(9, 6);
            ucPrinter7.Selected = mParameter.General.CheckPeriphery(9, 7);
            ucPrinter8.Selected = mParameter.General.CheckPeriphery(9, 8);

            ucRelay1.Selected = mParameter.General.CheckPeriphery(20, 1);
            ucRelay2.Selected = mParameter.General.CheckPeriphery(20, 2);
            ucRelay3.Selected = mParameter.General.CheckPeriphery(20, 3);
            ucRelay4.Selected = mParameter.General.CheckPeriphery(20, 4);
            ucRelay5.Selected = mParameter.General.CheckPeriphery(20, 5);
            ucRelay6.Selected = mParameter.General.CheckPeriphery(20, 6);
            ucRelay7.Selected = mParameter.General.CheckPeriphery(20, 7);
            ucRelay8.Selected = mParameter.General.CheckPeriphery(20, 8);
            ucRelay9.Selected = mParameter.General.CheckPeriphery(20, 9);
            ucRelay10.Selected = mParameter.General.CheckPeriphery(20, 10);
            ucRelay11.Selected = mParameter.General.CheckPeriphery(20, 11);
            ucRelay12.Selected = mParameter.General.CheckPeriphery(20, 12);
            ucRelay13.Selected = mParameter.General.CheckPeriphery(20, 13);
            ucRelay14.Selected = mParameter.General.CheckPeriphery(20, 14);
            ucRelay15.Selected = mParameter.General.CheckPeriphery(20, 15);

            ucEam1.Selected = mParameter.General.CheckPeriphery(17, 49);
            ucEam2.Selected = mParameter.General.CheckPeriphery(17, 50);

            // These on/off options are each a single entry numbered 1, in groups 21, 23 and 22
            // respectively.
            cbRedundancy.IsChecked = mParameter.General.CheckPeriphery(21, 1);
            cbRedundancyToken.IsChecked = mParameter.General.CheckPeriphery(23, 1);
            cbEspa.IsChecked = mParameter.General.CheckPeriphery(22, 1);

            // The hour and minute boxes are usable only while direct evacuation is active.
            // cbEvacuationDirect_Checked re-applies the same rule.
            cbEvacuationDirect.IsChecked = mParameter.General.SwitchEvacuationDirect;
            cbEvacuationDirectHour.IsEnabled = mParameter.General.SwitchEvacuationDirect;
            cbEvacuationDirectMinute.IsEnabled = mParameter.General.SwitchEvacuationDirect;
            cbEvacuationDirectHour.SelectedItem = mParameter.General.SwitchEvacuationHour;
            cbEvacuationDirectMinute.SelectedItem = mParameter.General.SwitchEvacuationMinute;
            cbEvacuationReaction.SelectedItem = mParameter.General.EvacuationReaction;

            // In legacy mode the user edit buttons are hidden and the legacy panel rows are shown.
            // Otherwise the reverse applies. The legacy selectors above are set in both modes.
            btnModify.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Collapsed : Visibility.Visible;
            btnAdd.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Collapsed : Visibility.Visible;
            btnRemove.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Collapsed : Visibility.Visible;
            pnlControlPanelLegacy.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Visible : Visibility.Collapsed;
            pnlRepeatPanelLegacy.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Visible : Visibility.Collapsed;
            pnlLcdLegacy.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Visible : Visibility.Collapsed;
            #endregion
        }

        /// <summary>
        /// Receives the toggled number and its new state, then adds or removes the legacy control
        /// panel with that number. This callback and the similar ones below do not compare with the
        /// model first, so every call sets Dirty.
        /// </summary>
        void CpLegacyCallBack(object sender, int number, bool on)
        {
            mParameter.General.SetPeriphery(new LegacyControlPanel(number), on);
            mParameter.Dirty = true;
        }

        void RpLegacyCallBack(object sender, int number, bool on)
        {
            mParameter.General.SetPeriphery(new LegacyRepeatPanel(number), on);
            mParameter.Dirty = true;
        }

        void LcdLegacyCallBack(object sender, int number, bool on)
        {
            mParameter.General.SetPeriphery(new LegacyLCD(number), on);
            mParameter.Dirty = true;
        }

        void LcdCallBack(object sender, int number, bool on)
        {
            mParameter.General.SetPeriphery(new LCD(number), on);
            mParameter.Dirty = true;
        }

        void EamCallBack(object sender, int number, bool on)
        {
            mParameter.General.SetPeriphery(new LegacyEAM(number), on);
            mParameter.Dirty = true;
        }

        void PrinterCallBack(object sender, int number, bool on)
        {
            mParameter.General.SetPeriphery(new Printer(number), on);
            mParameter.Dirty = true;
        }

        /// <summary>
        /// Turning a relay on is never checked. Turning one off is refused while a control line on
        /// this central uses a CONTROL_MODULE_RELAIS_16 module at that address. For example, if a
        /// line has Address 3 and Central equal to Token.CentralNumber, switching relay 3 off shows
        /// an error naming 3. The selector is then set back on and the model is left unchanged.
        /// </summary>
        void RelayCallBack(object sender, int number, bool on)
        {
            bool ok = true;

            if (!on)
                if (mParameter.ControlLines.Exists(dl => { return dl.Module == MisaVia.Protocol.ControlModuleV3.CONTROL_MODULE_RELAIS_16 && dl.Address == number && dl.Central == mParameter.Token.CentralNumber; }))
                {
                    MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_remove_relay_x"), number), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    ok = false;
                    (sender as UserControlSelectNumber).Selected = true;
                }

            if (ok)
            {
                mParameter.General.SetPeriphery(new Relay(number), on);
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Switching a supply off asks for confirmation when exactly one group-19 entry exists,
        /// counted before the removal. Any answer but Yes keeps it and re-selects the selector. For
        /// example, with supplies 1 and 2 on, turning off 2 counts 2 entries and asks nothing. With
        /// only supply 1 on, turning it off counts 1 and asks.
        /// </summary>
        void SupplyCallBack(object sender, int number, bool on)
        {
            bool ok = true;

            if ((mParameter.General.Periphery.Count(p => { return p.Group == 19; }) == 1) && !on)
            {
                if (MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_supply_control_last"), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    ok = false;
                    (sender as UserControlSelectNumber).Selected = true;
                }
            }

            if (ok)
            {
                mParameter.General.SetPeriphery(new Supply(number), on);
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Trailing spaces are trimmed before the text is validated and stored. The name is
        /// validated by ValidateText with false as its second argument, and the result drives the
        /// error template, the warning icon and SetValidation.
        /// </summary>
        private void tbCentralName_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool isValid = ValidationUtilities.ValidateText(tbCentralName.Text.TrimEnd(), false);

            tbCentralName.Template = FindResource(isValid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            imgCentralName.Visibility = isValid ? Visibility.Hidden : Visibility.Visible;

            SetValidation(tbCentralName, isValid);

            // Only valid text reaches the model, so while the box is invalid the last valid name
            // stays stored. The inequality check keeps a reload of the same text from setting
            // Dirty.
            if (isValid)
                if (mParameter.General.CentralName != tbCentralName.Text.TrimEnd())
                {
                    mParameter.General.CentralName = tbCentralName.Text.TrimEnd();
                    mParameter.Dirty = true;
                }
        }

        /// <summary>
        /// Works like tbCentralName_TextChanged, but for the project name.
        /// </summary>
        private void tbProjectName_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool isValid = ValidationUtilities.ValidateText(tbProjectName.Text.TrimEnd(), false);

            tbProjectName.Template = FindResource(isValid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            imgProjectName.Visibility = isValid ? Visibility.Hidden : Visibility.Visible;

            SetValidation(tbProjectName, isValid);

            if (isValid)
                if (mParameter.General.ProjectName != tbProjectName.Text.TrimEnd())
                {
                    mParameter.General.ProjectName = tbProjectName.Text.TrimEnd();
                    mParameter.Dirty = true;
                }
        }

        private void cbControlGeneral_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is -1 after ItemsSource is replaced or when no item matched in
            // CheckReload. In that case nothing is written.
            if (cbControlGeneral.SelectedIndex != -1)
            {
                int selected = (int)(cbControlGeneral.SelectedItem as NameValue<int>).Value;
                if (selected != mParameter.General.Control)
                {
                    mParameter.General.Control = selected;
                    mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// It reads IsChecked instead of assuming the box is checked, so one handler can serve both
        /// directions. If IsChecked is null, the lifted comparison with a stored true is unequal,
        /// and the model becomes false.
        /// </summary>
        private void cbBackbeep_Checked(object sender, RoutedEventArgs e)
        {
            if (mParameter.General.Backbeep != cbBackbeep.IsChecked)
            {
                mParameter.General.Backbeep = cbBackbeep.IsChecked == true;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Works like cbBackbeep_Checked, but for the winter/summer flag.
        /// </summary>
        private void cbWinterSummer_Checked(object sender, RoutedEventArgs e)
        {
            if (mParameter.General.WinterSummer != cbWinterSummer.IsChecked)
            {
                mParameter.General.WinterSummer = cbWinterSummer.IsChecked == true;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Works like cbBackbeep_Checked, but for automatic fault reset.
        /// </summary>
        private void cbAutoResetFaults_Checked(object sender, RoutedEventArgs e)
        {
            if (mParameter.General.AutomaticReset != cbAutoResetFaults.IsChecked)
            {
                mParameter.General.AutomaticReset = cbAutoResetFaults.IsChecked == true;
                mParameter.Dirty = true;
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // A new user starts with a placeholder name, code 123456 and Level.Normal. The
            // six-digit code meets the length rule in TextBox_TextChanged.
            mParameter.General.Users.Add(new User("<name>", "123456", Level.Normal));
            mParameter.Dirty = true;
            // Users is not observed by the list, so the list is refreshed by hand after each
            // change.
            lbUsers.Items.Refresh();
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Removes the selected User object itself from the model list, then refreshes the list
            // as btnAdd_Click does.
            mParameter.General.Users.Remove(lbUsers.SelectedItem as User);
            mParameter.Dirty = true;
            lbUsers.Items.Refresh();
        }

        /// <summary>
        /// Renames the selected user; the panel keeps 20 characters of a user name.
        /// </summary>
        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            User user = lbUsers.SelectedItem as User;
            // The dialog gets the title key, the current name, a validator and a maximum length of
            // 20. The user is renamed only when the dialog returns true and the trimmed result
            // differs from the current name.
            WindowRename w = new WindowRename("modify_user", user.Name, ValidationUtilities.ValidateTextEmptyNoSpecial, 20);
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (w.ShowDialog() == true && user.Name != w.NameValue.TrimEnd())
            {
                user.Name = w.NameValue.TrimEnd();
                mParameter.Dirty = true;
                lbUsers.Items.Refresh();
            }
        }

        /// <summary>
        /// Modify and Remove work on the selected user, so they are enabled only while one is
        /// selected.
        /// </summary>
        private void lbUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnModify.IsEnabled = lbUsers.SelectedItem != null;
            btnRemove.IsEnabled = lbUsers.SelectedItem != null;
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed text containing any non-digit is marked handled, so it never reaches the box.
            // For example, typing "a" matches the pattern and is dropped, while "7" passes.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Validity depends on length alone, because PreviewTextInput already keeps typed input
            // to digits. For example, "12345" shows the error template and "123456" does not.
            // Dirty is set on every change, whether or not the text is valid.
            bool valid = tb.Text.Length == 6;

            tb.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;

            SetValidation(tb, valid);
            mParameter.Dirty = true;
        }

        private void cbEspa_Checked(object sender, RoutedEventArgs e)
        {
            // Compares the presence of entry (22, 1) with the checkbox, so a reload does not set
            // Dirty. ESPA is then added or removed as a single entry.
            if (mParameter.General.CheckPeriphery(22, 1) != cbEspa.IsChecked)
            {
                mParameter.General.SetPeriphery(new ESPA(), cbEspa.IsChecked == true);
                mParameter.Dirty = true;
            }
        }

        private void cbRedundancy_Checked(object sender, RoutedEventArgs e)
        {
            // Works like cbEspa_Checked, but for the group-21 entry.
            if (mParameter.General.CheckPeriphery(21, 1) != cbRedundancy.IsChecked)
            {
                mParameter.General.SetPeriphery(new Redundancy(), cbRedundancy.IsChecked == true);
                mParameter.Dirty = true;
            }
        }

        private void cbRedundancyToken_Checked(object sender, RoutedEventArgs e)
        {
            // Works like cbEspa_Checked, but for the group-23 entry.
            if (mParameter.General.CheckPeriphery(23, 1) != cbRedundancyToken.IsChecked)
            {
                mParameter.General.SetPeriphery(new RedundancyToken(), cbRedundancyToken.IsChecked == true);
                mParameter.Dirty = true;
            }
        }

        private void cbEvacuationDirect_Checked(object sender, RoutedEventArgs e)
        {   
            if (mParameter.General.SwitchEvacuationDirect != cbEvacuationDirect.IsChecked)
            {
                mParameter.General.SwitchEvacuationDirect = cbEvacuationDirect.IsChecked == true;
                mParameter.Dirty = true;
            }

            // The hour and minute boxes follow the model's flag, and this runs even when the flag
            // did not change.
            cbEvacuationDirectHour.IsEnabled = mParameter.General.SwitchEvacuationDirect;
            cbEvacuationDirectMinute.IsEnabled = mParameter.General.SwitchEvacuationDirect;
        }

        private void cbEvacuationDirectHour_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item is one of the boxed ints 0 to 23 added in the constructor, so it
            // is unboxed directly.
            if (mParameter.General.SwitchEvacuationHour != (int)cbEvacuationDirectHour.SelectedItem)
            {
                mParameter.General.SwitchEvacuationHour = (int)cbEvacuationDirectHour.SelectedItem;
                mParameter.Dirty = true;
            }
        }

        private void cbEvacuationDirectMinute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Works the same way as the hour handler, with the items 0 to 59.
            if (mParameter.General.SwitchEvacuationMinute != (int)cbEvacuationDirectMinute.SelectedItem)
            {
                mParameter.General.SwitchEvacuationMinute = (int)cbEvacuationDirectMinute.SelectedItem;
                mParameter.Dirty = true;
            }
        }

        private void cbEvacuationReaction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index check comes first because CheckReload may have set a reaction value
            // outside 1 to 9, which leaves nothing selected.
            if (cbEvacuationReaction.SelectedIndex != -1 && mParameter.General.EvacuationReaction != (int)cbEvacuationReaction.SelectedItem)
            {
                mParameter.General.EvacuationReaction = (int)cbEvacuationReaction.SelectedItem;
                mParameter.Dirty = true;
            }
        }
    }
}
