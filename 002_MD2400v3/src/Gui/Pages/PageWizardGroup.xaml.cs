/*
 * Wizard page for editing the group list of a Parameters object. ucFilter narrows the groups shown
 * in lbGroups, and the groups picked there become mSelection. The name box, control combo and
 * tri-state evacuation checkbox show the values all selected groups share, and edits are written
 * back to every selected group. ucFilterDetector lists detectors that are outside the selected
 * groups, and with exactly one group selected they can be moved into it. Adding, removing or
 * editing groups sets Parameters.Dirty and tells ucFilter to refresh.
 */
using MisaVia;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageWizardGroup.xaml
    /// </summary>
    public partial class PageWizardGroup : PageWizard
    {
        /// <summary>
        /// True while lbGroups_SelectionChanged fills the editors from the selection. The change
        /// handlers check it so that values set by code are not written back to every selected
        /// group; for example, clearing tbName for a mixed selection must not rename the groups.
        /// </summary>
        private bool mLoading;

        private Parameters mParameter;
        /// <summary>
        /// Copy of lbGroups.SelectedItems, rebuilt on every selection change and read by all
        /// editing handlers.
        /// </summary>
        private List<Group> mSelection;
        private List<Data.Gui.NameValue<int>> mControlValues;

        public PageWizardGroup(Parameters parameters) : base()
        {
            this.InitializeComponent();

            this.mParameter = parameters;

            this.mSelection = new List<Group>();
            this.mControlValues = new List<Data.Gui.NameValue<int>>();

            this.CheckValid += this.PageWizardGroup_CheckValid;

            // Each filter gets a source for its full list, a callback that receives the filtered
            // result, and the shared parameters before its first filter line is added.
            this.ucFilter.ValuesFunction = this.GetGroups;
            this.ucFilter.CallBack = this.CallBackFilter;
            this.ucFilter.Parameters = this.mParameter;
            this.ucFilter.AddFilterLine(false);

            this.ucFilterDetector.ValuesFunction = this.GetDetectors;
            this.ucFilterDetector.CallBack = this.CallBackFilterDetector;
            this.ucFilterDetector.Parameters = this.mParameter;
            this.ucFilterDetector.AddFilterLine(false);


            this.lbGroups.DisplayMemberPath = "FullName";

            // cbControl items come from the parameters, and each carries the numeric control value
            // stored in Group.Control.
            this.mControlValues = this.mParameter.GetControlValues();
            this.cbControl.DisplayMemberPath = "Name";
            this.cbControl.ItemsSource = this.mControlValues;

            this.lblDetectorCount.Content = string.Empty;

            // Called with nothing selected so that the editors start disabled and blank and the
            // detector filter runs once.
            this.lbGroups_SelectionChanged(this, null);
        }

        public override void LoadControl()
        {
            this.ucFilter.CallBackChanged();
        }

        protected override void LanguageChanged(object sender)
        {
            this.lblSelection.Content = PcConfig.Instance.GetString("selection");
            this.lblFilter.Content = PcConfig.Instance.GetString("filter");
            this.lblFilter2.Content = PcConfig.Instance.GetString("filter");

            this.lblCurrentSelection.Text = PcConfig.Instance.GetString("current_selection_group");
            this.lblCurrentSelectionOther.Text = PcConfig.Instance.GetString("current_selection_other_group");

            // Button captions are built from "add" plus the lowercased "group" or "groups" string.
            this.btnAddSingleText.Text = string.Format("{0} {1}", PcConfig.Instance.GetString("add"), PcConfig.Instance.GetString("group").ToLower());
            this.btnAddText.Text = string.Format("{0} {1}", PcConfig.Instance.GetString("add"), PcConfig.Instance.GetString("groups").ToLower());
            

            this.btnRemoveText.Text = PcConfig.Instance.GetString("remove");

            this.ttAddGroup.Content = PcConfig.Instance.GetString("add_group_tt");
            this.ttAddSingleGroup.Content = PcConfig.Instance.GetString("add_group_single_tt");
            this.ttRemoveGroup.Content = PcConfig.Instance.GetString("remove_group_tt");

            this.lblProperties.Content = PcConfig.Instance.GetString("properties");
            this.lblName.Content = PcConfig.Instance.GetString("name");
            this.ttGroupName.Content = PcConfig.Instance.GetString("group_name_tt");
            this.ttGroupNameFault.Content = PcConfig.Instance.GetString("invalid_value");


            this.lblControl.Content = PcConfig.Instance.GetString("control");
            this.ttControl.Content = PcConfig.Instance.GetString("group_control_tt");

            this.cbEvacDelayed.Text = PcConfig.Instance.GetString("evacuation_delayed_accepted");
            this.cbEvacDelayed.ToolTipText = PcConfig.Instance.GetString("group_evacuation_delayed_tt");

            this.lblDetectors.Content = PcConfig.Instance.GetString("overview_detectors");
            this.btnSelectAll.Content = PcConfig.Instance.GetString("select_all");
            this.btnAddToGroupText.Text = PcConfig.Instance.GetString("add_selection_to_group");
        }

        private void CallBackFilter(List<Group> groups)
        {
            // lbGroups is refilled only through this callback registered with ucFilter, so it
            // always shows the latest filter result.
            this.lbGroups.Items.Clear();

            foreach (Group group in groups)
            {
                this.lbGroups.Items.Add(group);
            }
        }

        private void CallBackFilterDetector(List<Detector> detectors)
        {
            this.lbDetectorsNonGroup.Items.Clear();

            foreach (Detector detector in detectors)
            {
                // Skips detectors that already belong to one of the selected groups, because those
                // appear in lbDetectorsGroup instead.
                if (!this.mSelection.Exists(g => g.Number == detector.Group))
                {
                    this.lbDetectorsNonGroup.Items.Add(detector);
                }
            }

            // Select all stays disabled when no candidate detectors are left.
            this.btnSelectAll.IsEnabled = this.lbDetectorsNonGroup.Items.Count > 0;
        }

        private void PageWizardGroup_CheckValid(object sender, bool e)
        {
            this.ucFilter.IsEnabled = e;
            this.btnAdd.IsEnabled = e;
            this.btnAddSingle.IsEnabled = e;
            this.btnRemove.IsEnabled = e;

            // Filter and add/remove controls follow the validity flag, but lbGroups stays enabled
            // whenever CheckControlInvalid reports true for it.
            this.lbGroups.IsEnabled = this.CheckControlInvalid(this.lbGroups) ? true : e;
        }

        private void SetDetectorGroups(object[] detectors)
        {
            // Detectors can only be assigned to a single target group; with zero or several groups
            // selected nothing happens. This matches the enabling rule in
            // lbDetectorsNonGroup_SelectionChanged.
            if (this.mSelection.Count == 1)
            {
                int group = this.mSelection[0].Number;

                foreach (Detector detector in detectors.Cast<Detector>().ToList())
                {
                    detector.Group = group;

                    // Each detector moves between the two list boxes directly instead of
                    // rebuilding both lists.
                    this.lbDetectorsNonGroup.Items.Remove(detector);
                    this.lbDetectorsGroup.Items.Add(detector);
                }

                this.mParameter.Dirty = true;

                // Newly added detectors are appended at the end, so the sort descriptions are
                // reset to order the group list by Zone and then Address.
                this.lbDetectorsGroup.Items.SortDescriptions.Clear();
                this.lbDetectorsGroup.Items.SortDescriptions.Add(new SortDescription("Zone", ListSortDirection.Ascending));
                this.lbDetectorsGroup.Items.SortDescriptions.Add(new SortDescription("Address", ListSortDirection.Ascending));
            }
        }

        private List<Group> GetGroups()
        {
            return this.mParameter.Groups;
        }

        private List<Detector> GetDetectors()
        {
            return this.mParameter.Detectors;
        }

        private void lbGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.mSelection.Clear();
            // The selection is copied so that later changes to the list box do not alter the set
            // of groups being edited.
            this.mSelection.AddRange(this.lbGroups.SelectedItems.Cast<Group>().ToList());

            this.mLoading = true;

            this.tbName.IsEnabled = this.mSelection.Count > 0;
            // The name is shown only when every selected group has the same name. For names "A"
            // and "B" Any returns true and the box is blank. With an empty selection Any returns
            // false without evaluating the lambda, so mSelection[0] is never read, and the Count
            // check gives the blank text.
            this.tbName.Text = (this.mSelection.Any(p => p.Name != this.mSelection[0].Name)) || this.mSelection.Count == 0 ? string.Empty : this.mSelection[0].Name;

            this.cbControl.IsEnabled = this.mSelection.Count > 0;
            // Same rule for the control value. If no entry in mControlValues matches,
            // FirstOrDefault gives null, IndexOf returns -1 and the combo shows no selection.
            this.cbControl.SelectedIndex = (this.mSelection.Any(g => g.Control != this.mSelection[0].Control) || this.mSelection.Count == 0 ? -1 : this.cbControl.Items.IndexOf(this.mControlValues.FirstOrDefault(v => v.Value == this.mSelection[0].Control)));

            this.cbEvacDelayed.IsEnabled = this.mSelection.Count > 0;

            // Tri-state result: OFF when no selected group is delayed, ON when all are, and THREE
            // when the selection is mixed.
            if (!this.mSelection.Exists(g => g.EvacDelayed))
            {
                this.cbEvacDelayed.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbEvacDelayed.Status = this.mSelection.Exists(g => !g.EvacDelayed) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            this.lbDetectorsGroup.Items.Clear();
            // Lists every detector whose Group number matches any selected group; the count is
            // then shown in parentheses, for example "(12)".
            foreach (Detector detector in this.mParameter.Detectors)
            {
                if (this.mSelection.Exists(g => g.Number == detector.Group))
                {
                    this.lbDetectorsGroup.Items.Add(detector);
                }
            }
            
            this.lblDetectorCount.Content = string.Format("({0})", this.lbDetectorsGroup.Items.Count);

            this.btnRemove.IsEnabled = this.mSelection.Count > 0;

            // Reruns the detector filter so that the candidate list leaves out detectors of the
            // newly selected groups.
            this.ucFilterDetector.CallBackChanged();

            this.mLoading = false;
        }

        private void btnAddSingle_Click(object sender, RoutedEventArgs e)
        {
            // The group limit is 64 in legacy mode and 1000 otherwise. Count below the limit means
            // at least one more group fits.
            if (this.mParameter.Groups.Count < (PcConfig.Instance.Legacy ? 64 : 1000))
            {
                if (this.mParameter.AddGroups(new List<int>() { this.mParameter.GetFirstFreeGroup() }))
                {
                    this.mParameter.Dirty = true;
                    // Notifies ucFilter that the group list changed so that lbGroups can be
                    // refilled through CallBackFilter.
                    this.ucFilter.CallBackChanged();
                }
            }
            else
            {
                MessageBox.Show(string.Format(PcConfig.Instance.GetString("error_group_max_x"), PcConfig.Instance.Legacy ? 64 : 1000), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (this.mParameter.Groups.Count < (PcConfig.Instance.Legacy ? 64 : 1000))
            {
                // The range dialog allows numbers from 1 up to the limit and starts at the first
                // free group number.
                WindowSelectRange window = new WindowSelectRange("add_groups", 1, PcConfig.Instance.Legacy ? 64 : 1000, this.mParameter.GetFirstFreeGroup());
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                if (window.ShowDialog() == true)
                {
                    // Numbers that already exist are counted once. Example in legacy mode: with 60
                    // groups and 10 chosen numbers, 3 of them existing, the total is 57 + 10 = 67,
                    // which exceeds 64, so the add is refused.
                    if (this.mParameter.Groups.Count(g => !window.Values.Contains(g.Number)) + window.Values.Count > (PcConfig.Instance.Legacy ? 64 : 1000))
                    {
                        MessageBox.Show(string.Format(PcConfig.Instance.GetString("error_group_max_x"), PcConfig.Instance.Legacy ? 64 : 1000), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        if (this.mParameter.AddGroups(window.Values))
                        {
                            this.mParameter.Dirty = true;
                            this.ucFilter.CallBackChanged();
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(string.Format(PcConfig.Instance.GetString("error_group_max_x"), PcConfig.Instance.Legacy ? 64 : 1000), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (this.mSelection.Count > 0)
            {
                // A group is only removed when no detector refers to it; every detector in any
                // selected group is collected.
                List<Detector> usedD = new List<Detector>();
                foreach (Detector d in this.mParameter.Detectors)
                {
                    if (this.mSelection.Exists(g => g.Number == d.Group))
                    {
                        usedD.Add(d);
                    }
                }

                if (usedD.Count > 0)
                {
                    StringBuilder builder = new StringBuilder();

                    builder.AppendFormat(PcConfig.Instance.GetString("error_remove_groups_x"), usedD.Count);

                    builder.Append(Environment.NewLine);
                    // The error lists at most the first 10 affected detectors, followed by "..."
                    // when there are more.
                    for (int i = 0; i < usedD.Count && i < 10; i++)
                    {
                        builder.Append(Environment.NewLine);
                        builder.Append(usedD[i].ZoneNumberName);
                    }

                    if (usedD.Count > 10)
                    {
                        builder.Append(Environment.NewLine);
                        builder.Append("...");
                    }

                    MessageBox.Show(builder.ToString(), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    if (MessageBox.Show(string.Format(PcConfig.Instance.GetString("remove_group_count_x"), this.mSelection.Count), PcConfig.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        // mSelection is a separate list, so removing from Groups while iterating
                        // over it is allowed.
                        foreach (Group group in this.mSelection)
                        {
                            this.mParameter.Groups.Remove(group);
                        }

                        this.mParameter.Dirty = true;
                        this.ucFilter.CallBackChanged();
                    }
                }
            }
        }

        private void TbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.mLoading)
            {
                // Trailing spaces are trimmed before validation and also before storing, so the
                // stored name matches the checked text.
                bool valid = ValidationUtilities.ValidateText(this.tbName.Text.TrimEnd(), false);

                // An invalid name switches the box to the error template and shows the warning
                // image; the validity is also passed to SetValidation.
                this.tbName.Template = this.FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;

                this.imgName.Visibility = valid ? Visibility.Hidden : Visibility.Visible;

                this.SetValidation(this.tbName, valid);

                if (valid)
                {
                    foreach (Group group in this.mSelection)
                    {
                        group.Name = this.tbName.Text.TrimEnd();
                    }

                    this.mParameter.Dirty = true;
                    // Refresh redraws lbGroups so that its FullName display reflects the new name.
                    this.lbGroups.Items.Refresh();
                }
            }
        }

        private void cbEvacDelayed_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Group group in this.mSelection)
                {
                    // The checkbox value is written to every selected group, which replaces a
                    // mixed THREE state with one common value.
                    group.EvacDelayed = this.cbEvacDelayed.IsChecked;
                }

                this.mParameter.Dirty = true;
            }
        }

        private void cbControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Group group in this.mSelection)
                {
                    // The chosen entry's numeric Value is stored in each selected group's Control.
                    group.Control = (this.cbControl.SelectedItem as Data.Gui.NameValue<int>).Value;
                }

                this.mParameter.Dirty = true;
            }
        }

        private void lbDetectorsNonGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Enabled only when candidate detectors are selected and exactly one target group is
            // selected, which is the case SetDetectorGroups handles.
            this.btnAddToGroup.IsEnabled = this.lbDetectorsNonGroup.SelectedItems.Count > 0 && this.mSelection.Count == 1;
        }

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            this.lbDetectorsNonGroup.SelectAll();
        }

        private void btnAddToGroup_Click(object sender, RoutedEventArgs e)
        {
            // The selected items are copied into an array first, because SetDetectorGroups removes
            // them from lbDetectorsNonGroup and that changes SelectedItems.
            object[] array = new object[this.lbDetectorsNonGroup.SelectedItems.Count];
            this.lbDetectorsNonGroup.SelectedItems.CopyTo(array, 0);

            this.SetDetectorGroups(array);
        }
    }
}
