/*
 * Provides a WPF page for editing the detector groups held in a shared parameter set. A filter
 * control supplies the visible group list through GetGroups and CallBackFilter. Selecting groups
 * fills the property editors, the list of detectors already in those groups and, through a second
 * filter, the list of detectors outside them. Edits to name, control, delayed evacuation and
 * suppressed periphery are written straight onto every selected Group object and mark the
 * parameters dirty. Adding, removing and regrouping go through mParameter and then re-run a filter
 * so the lists show the new state.
 */
using MisaVia;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageParameterGroup.xaml
    /// </summary>
    public partial class PageParameterGroup : UserControlBase
    {
        /// <summary>
        /// Set to true only while lbGroups_SelectionChanged fills the editors. The name, control
        /// and evacuation handlers skip their work while it is set, so the values being displayed
        /// are not written back onto the groups.
        /// </summary>
        private bool mLoading;
        /// <summary>
        /// Shared parameter set from the constructor. Every group and detector edit on this page
        /// changes the objects held in it.
        /// </summary>
        private Data.Parameters.Parameters mParameter;
        /// <summary>
        /// The groups currently selected in lbGroups, rebuilt on each selection change. It is the
        /// target of every property edit and decides which detectors count as inside or outside the
        /// groups.
        /// </summary>
        private List<Group> mSelection;
        /// <summary>
        /// Name/value pairs shown in cbControl. The same list is the combo's ItemsSource, so
        /// IndexOf on the combo items finds these exact objects.
        /// </summary>
        private List<NameValue<int>> mControlValues;

        /// <summary>
        /// Konstruktör
        /// </summary>
        public PageParameterGroup(Data.Parameters.Parameters parameters) : base() 
        {
            InitializeComponent();
            this.mLoading = false;
            this.mParameter = parameters;
            this.mSelection = new List<Group>();
            this.mControlValues = new List<NameValue<int>>();

            // Validity changes from the base class enable or disable the group editing controls
            // through PageParameterGroup_CheckValid.
            this.CheckValid += new MisaVia.Delegates.VoidGeneric<bool>(this.PageParameterGroup_CheckValid);

            // Each filter control gets a function that returns the full list and a callback that
            // receives the filtered result. CallBackChanged on the control later re-runs that
            // cycle.
            this.ucFilter.ValuesFunction = this.GetGroups;
            this.ucFilter.CallBack = this.CallBackFilter;
            this.ucFilter.Parameters = this.mParameter;
            this.ucFilter.AddFilterLine(false);

            this.ucFilterDetector.ValuesFunction = this.GetDetectors;
            this.ucFilterDetector.CallBack = this.CallBackFilterDetector;
            this.ucFilterDetector.Parameters = this.mParameter;
            this.ucFilterDetector.AddFilterLine(false);

            this.lbGroups.DisplayMemberPath = "FullName";
            // Replaces the empty list created above with the control values from the parameters,
            // before the combo is bound to it.
            this.mControlValues = this.mParameter.GetControlValues();
            this.cbControl.DisplayMemberPath = "Name";
            this.cbControl.ItemsSource = mControlValues;
            this.lblDetectorCount.Content = string.Empty;

            // Runs the selection handler once with nothing selected. This disables the editors,
            // clears the detector list and shows a count of "(0)".
            this.lbGroups_SelectionChanged(this, null);
        }

        /// <summary>
        /// Språket har ändrats
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        protected override void LanguageChanged(object sender)
        {
            // Fills every label, button text and tooltip from localized strings. The add buttons
            // join the "add" text with the lower-cased "group" or "groups" text.
            this.lblSelection.Content = Singleton<PcConfig>.Instance.GetString("selection");
            this.lblFilter.Content = Singleton<PcConfig>.Instance.GetString("filter");
            this.lblFilter2.Content = Singleton<PcConfig>.Instance.GetString("filter");
            this.lblCurrentSelection.Text = Singleton<PcConfig>.Instance.GetString("current_selection_group");
            this.lblCurrentSelectionOther.Text = Singleton<PcConfig>.Instance.GetString("current_selection_other_group");
            this.btnAddSingleText.Text = string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("add"), Singleton<PcConfig>.Instance.GetString("group").ToLower());
            this.btnAddText.Text = string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("add"), Singleton<PcConfig>.Instance.GetString("groups").ToLower());
            this.btnRemoveText.Text = Singleton<PcConfig>.Instance.GetString("remove");
            this.ttAddGroup.Content = Singleton<PcConfig>.Instance.GetString("add_group_tt");
            this.ttAddSingleGroup.Content = Singleton<PcConfig>.Instance.GetString("add_group_single_tt");
            this.ttRemoveGroup.Content = Singleton<PcConfig>.Instance.GetString("remove_group_tt");
            this.lblProperties.Content = Singleton<PcConfig>.Instance.GetString("properties");
            this.lblName.Content = Singleton<PcConfig>.Instance.GetString("name");
            this.ttGroupName.Content = Singleton<PcConfig>.Instance.GetString("group_name_tt");
            this.ttGroupNameFault.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");
            this.lblControl.Content = Singleton<PcConfig>.Instance.GetString("control");
            this.ttControl.Content = Singleton<PcConfig>.Instance.GetString("group_control_tt");
            this.cbEvacDelayed.Text = Singleton<PcConfig>.Instance.GetString("evacuation_delayed_accepted");
            this.cbEvacDelayed.ToolTipText = Singleton<PcConfig>.Instance.GetString("group_evacuation_delayed_tt");
            this.lblSuppressedPeriphery.Content = Singleton<PcConfig>.Instance.GetString("suppressed_periphery");
            this.lblDetectors.Content = Singleton<PcConfig>.Instance.GetString("overview_detectors");
            this.btnAddSuppressedText.Text = Singleton<PcConfig>.Instance.GetString("add");
            this.btnRemoveSuppressedText.Text = Singleton<PcConfig>.Instance.GetString("remove");
            this.btnSelectAll.Content = Singleton<PcConfig>.Instance.GetString("select_all");
            this.btnAddToGroupText.Text = Singleton<PcConfig>.Instance.GetString("add_selection_to_group");
        }

        /// <summary>
        /// Laddar aktuell grupp i sidan
        /// </summary>
        /// <param name="group">Grupp att välja</param>
        public void LoadGroup(Group group)
        {
            if (group != null)
            {
                // Matches on Number rather than on the reference, so a Group instance from
                // elsewhere still selects the matching object held in mParameter.Groups. A null
                // group or an unknown number leaves the selection unchanged.
                Group g = mParameter.Groups.FirstOrDefault(g => g.Number == group.Number);

                if (g != null)
                {
                    this.lbGroups.SelectedItem = g;
                    this.lbGroups.ScrollIntoView(g);
                }
            }
        }

        /// <summary>
        /// Uppdaterar grupplistan
        /// </summary>
        public void RefreshGroupList()
        {
            // Re-runs the group filter, which passes its result to CallBackFilter to rebuild
            // lbGroups.
            this.ucFilter.CallBackChanged();
        }

        /// <summary>
        /// Filterretur
        /// </summary>
        /// <param name="groups">Grupplista</param>
        private void CallBackFilter(List<Group> groups)
        {
            // The list is rebuilt from scratch with the filtered groups, so items that were in the
            // old list are removed with it.
            this.lbGroups.Items.Clear();
            foreach (var b in groups) this.lbGroups.Items.Add(b);
        }

        private void CallBackFilterDetector(List<Detector> detectors)
        {
            this.lbDetectorsNonGroup.Items.Clear();
            foreach (var detector in detectors)
            {
                // Keeps only detectors whose Group matches none of the selected group numbers. For
                // example, with groups 3 and 5 selected, a detector in group 5 is left out and a
                // detector in group 7 is listed as a candidate.
                if (!this.mSelection.Exists(g => g.Number == detector.Group)) this.lbDetectorsNonGroup.Items.Add(detector);
            }
            // Select all is enabled only when at least one candidate detector is listed.
            this.btnSelectAll.IsEnabled = this.lbDetectorsNonGroup.Items.Count > 0;
        }

        /// <summary>
        /// Changeevent för parametrarna validity
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Cancel</param>
        private void PageParameterGroup_CheckValid(object sender, bool e)
        {
            this.ucFilter.IsEnabled = e;
            this.btnAdd.IsEnabled = e;
            this.btnAddSingle.IsEnabled = e;
            this.btnRemove.IsEnabled = e;
            // When CheckControlInvalid reports true for the group list, the list stays enabled.
            // Otherwise it follows e like the other controls.
            this.lbGroups.IsEnabled = this.CheckControlInvalid(this.lbGroups) ? true : e;
        }

        /// <summary>
        /// Sätter detektorgrupp
        /// </summary>
        /// <param name="detectors">Adresslista</param>
        private void SetDetectorGroups(object[] detectors)
        {
            // Acts only when exactly one group is selected, because the detectors need a single
            // target number. With no group or several groups selected, nothing happens.
            if (this.mSelection.Count == 1)
            {
                int newGroup = this.mSelection[0].Number;
                var d = detectors.Cast<Detector>().ToList();

                // Rejects the whole batch if any detector with a Behaviour for which
                // CanNotHaveSameDependancyGroup is true already has the target group as its
                // Groupdependant. In that case no detector is moved.
                if (d.Exists(d => this.mParameter.CanNotHaveSameDependancyGroup(d.Behaviour) && d.Groupdependant == newGroup))
                {
                    MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_detector_group_dependant"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    foreach (var det in d)
                    {
                        // Changes the detector object itself, then moves it from the candidate
                        // list to the member list.
                        det.Group = newGroup;
                        this.lbDetectorsNonGroup.Items.Remove(det);
                        this.lbDetectorsGroup.Items.Add(det);
                    }

                    this.mParameter.Dirty = true;
                }

                // The Zone-then-Address sort is applied again on both branches, so the member list
                // stays ordered after detectors are added.
                lbDetectorsGroup.Items.SortDescriptions.Clear();
                lbDetectorsGroup.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Zone", System.ComponentModel.ListSortDirection.Ascending));
                lbDetectorsGroup.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Address", System.ComponentModel.ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// Hämtar alla grupper
        /// </summary>
        /// <returns></returns>
        private List<Group> GetGroups()
        {
            // Returns the parameters' own list object, which the filter reads directly.
            return this.mParameter.Groups;
        }

        /// <summary>
        /// Hämtar alla detektorer
        /// </summary>
        /// <returns></returns>
        private List<Detector> GetDetectors()
        {
            return this.mParameter.Detectors;
        }

        /// <summary>
        ///  Vald grupp har ändrats
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void lbGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rebuilt from SelectedItems on every change, including multi-selection.
            mSelection.Clear();
            mSelection.AddRange(lbGroups.SelectedItems.Cast<Group>().ToList());

            // Suppresses the edit handlers while the editors below are filled.
            mLoading = true;

            this.tbName.IsEnabled = mSelection.Count > 0;
            // Shows the name only when every selected group shares it. For example, groups named
            // "A" and "A" show "A", while "A" and "B" show an empty box.
            this.tbName.Text = mSelection.Any(p => p.Name != mSelection[0].Name) || mSelection.Count == 0 ? string.Empty : mSelection[0].Name;
            this.cbControl.IsEnabled = mSelection.Count > 0;
            // Chooses -1 (no selection) when nothing is selected or the groups differ in Control.
            // Otherwise it picks the index of the matching pair. If no pair has that value,
            // FirstOrDefault gives null and IndexOf also returns -1.
            this.cbControl.SelectedIndex = mSelection.Any(g => g.Control != mSelection[0].Control) || mSelection.Count == 0 ? -1 : this.cbControl.Items.IndexOf(mControlValues.FirstOrDefault(v => v.Value == mSelection[0].Control));
            this.cbEvacDelayed.IsEnabled = mSelection.Count > 0;

            // Three-state result: no group delayed gives OFF, all groups delayed give ON, and a
            // mix gives THREE.
            if (!mSelection.Exists(g => g.EvacDelayed))
            {
                this.cbEvacDelayed.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbEvacDelayed.Status = mSelection.Exists(g => !g.EvacDelayed) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            // The suppressed periphery list is bound only for a single group, because it shows
            // that one group's own list.
            this.lbSuppressedPeriphery.ItemsSource = mSelection.Count == 1 ? mSelection[0].SupressedPeriphery : null;

            this.lbDetectorsGroup.Items.Clear();
            // Lists every detector whose Group is one of the selected group numbers.
            foreach(var detector in mParameter.Detectors)
            {
                if (mSelection.Exists(g => g.Number == detector.Group)) this.lbDetectorsGroup.Items.Add(detector);
            }

            this.lblDetectorCount.Content = string.Format("({0})", this.lbDetectorsGroup.Items.Count);

            this.btnRemove.IsEnabled = this.mSelection.Count > 0;
            // Reset because the suppressed periphery list has just been rebound and has no
            // selection yet.
            this.btnRemoveSuppressed.IsEnabled = false;
            this.btnAddSuppressed.IsEnabled = mSelection.Count == 1 ? true : false;
            
            // Re-runs the detector filter so the candidate list drops the detectors of the newly
            // selected groups.
            this.ucFilterDetector.CallBackChanged();

            mLoading = false;
        }

        /// <summary>
        /// Lägg till klick
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void btnAddSingle_Click(object sender, RoutedEventArgs e)
        {
            // The group limit is 64 when Legacy is set and 1000 otherwise. A full set is refused
            // before any number is allocated.
            if (this.mParameter.Groups.Count >= (Singleton<PcConfig>.Instance.Legacy ? 64 : 1000))
            {
                MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_group_max_x"), Singleton<PcConfig>.Instance.Legacy ? 64 : 1000), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Adds the first free group number. The page is marked dirty and the list refreshed
            // only when AddGroups reports success.
            if (this.mParameter.AddGroups(new List<int>() { this.mParameter.GetFirstFreeGroup() }))
            {
                this.mParameter.Dirty = true;
                this.ucFilter.CallBackChanged();
            }
        }

        /// <summary>
        /// Lägg till klick
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {            
            if (this.mParameter.Groups.Count >= (Singleton<PcConfig>.Instance.Legacy ? 64 : 1000))
            {
                MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_group_max_x"), Singleton<PcConfig>.Instance.Legacy ? 64 : 1000), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Range dialog bounded from 1 to the group limit, starting at the first free group
            // number.
            WindowSelectRange wsr = new WindowSelectRange("add_groups", 1, Singleton<PcConfig>.Instance.Legacy ? 64 : 1000, this.mParameter.GetFirstFreeGroup());
            wsr.WindowStartupLocation = WindowStartupLocation.CenterOwner;


            if (wsr.ShowDialog() == true)
            {             
                // Counts existing groups not in the chosen range plus the whole range, so numbers
                // that already exist are not counted twice. For example, with a limit of 64, 60
                // existing groups and a chosen range 1..8 where 1..5 exist, the total is 55 + 8 =
                // 63 and the range is accepted.
                if (this.mParameter.Groups.Where(g => !wsr.Values.Contains(g.Number)).Count() + wsr.Values.Count() > (Singleton<PcConfig>.Instance.Legacy ? 64 : 1000))
                {
                    MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_group_max_x"), Singleton<PcConfig>.Instance.Legacy ? 64 : 1000), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // As in single add, dirty and refresh follow only a successful AddGroups.
                if (this.mParameter.AddGroups(wsr.Values))
                {
                    this.mParameter.Dirty = true;
                    this.ucFilter.CallBackChanged();                    
                }
            }
        }

        /// <summary>
        /// Ta bort klick
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Collects detectors that belong to a selected group and, separately, detectors whose
            // Groupdependant points at one.
            if (this.mSelection.Count > 0)
            {
                var detectors = new List<Detector>();
                var detectorsDependant = new List<Detector>();

                foreach (var det in this.mParameter.Detectors)
                {
                    if (this.mSelection.Exists(g => g.Number == det.Group)) detectors.Add(det);
                    if (this.mSelection.Exists(g => g.Number == det.Groupdependant)) detectorsDependant.Add(det);
                }

                // Removal is blocked while any detector belongs to the groups. The message shows
                // the count and at most 10 ZoneNumberName entries, followed by "..." when there
                // are more.
                if (detectors.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat(Singleton<PcConfig>.Instance.GetString("error_remove_groups_x"), detectors.Count);
                    sb.Append(Environment.NewLine);

                    for (int i = 0; i < detectors.Count && i < 10; i++)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(detectors[i].ZoneNumberName);
                    }
                    if (detectors.Count > 10)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append("...");
                    }

                    MessageBox.Show(sb.ToString(), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (detectorsDependant.Count > 0)
                {
                    // Dependency references are reported only when no detector belongs directly.
                    // The list is capped at 10 entries in the same way.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat(Singleton<PcConfig>.Instance.GetString("error_remove_groups_dependant_x"), detectorsDependant.Count);
                    sb.Append(Environment.NewLine);

                    for (int i = 0; i < detectorsDependant.Count && i < 10; i++)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(detectorsDependant[i].ZoneNumberName);
                    }
                    if (detectorsDependant.Count > 10)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append("...");
                    }

                    MessageBox.Show(sb.ToString(), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    // Only groups with no members and no dependants reach this confirmation, which
                    // shows the number of selected groups.
                    string msg = string.Format(Singleton<PcConfig>.Instance.GetString("remove_group_count_x"), mSelection.Count);
                    if (MessageBox.Show(msg, Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        foreach (var group in this.mSelection)
                        {
                            // Removes each selected Group object by reference from the parameters.
                            this.mParameter.Groups.Remove(group);
                        }

                        this.mParameter.Dirty = true;
                        // The filter rebuild of lbGroups takes the removed groups out of the list.
                        this.ucFilter.CallBackChanged();
                    }
                }
            }
        }

        /// <summary>
        ///  Namnet har ändrats
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void TbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Ignored while the selection handler is filling the box.
            if (!mLoading)
            {
                // Validates the text after trimming trailing whitespace. The same trimmed text is
                // stored as the name.
                var isValid = ValidationUtilities.ValidateText(tbName.Text.TrimEnd(), false);
                this.tbName.Template = FindResource(isValid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
                this.imgName.Visibility = isValid ? Visibility.Hidden : Visibility.Visible;
                // Records the result with the base class, which can lead to CheckValid disabling
                // the group controls.
                this.SetValidation(this.tbName, isValid); 

                if (isValid)
                {
                    foreach (var group in mSelection)
                    {
                        // Every selected group gets the same name. Invalid text leaves all names
                        // unchanged.
                        group.Name = tbName.Text.TrimEnd();
                    }

                    this.mParameter.Dirty = true;

                    // Redraws the group list so each FullName shows the new name.
                    this.lbGroups.Items.Refresh();
                }
            }
        }

        /// <summary>
        ///  Fördröjd utrymning har ändrats
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void cbEvacDelayed_Checked(object sender, RoutedEventArgs e)
        {
            // Writes the box's IsChecked onto every selected group unless the page is loading.
            if (!mLoading)
            {
                foreach (var group in mSelection)
                {
                    group.EvacDelayed = cbEvacDelayed.IsChecked;
                }

                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Vald kontroll har ändrats
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void cbControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!mLoading)
            {
                foreach (var group in mSelection)
                {
                    // Applies the chosen pair's Value as Control to every selected group.
                    group.Control = ((NameValue<int>)this.cbControl.SelectedItem).Value;
                }

                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Lägg till undertryckt event klick
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void btnAddSuppressed_Click(object sender, RoutedEventArgs e)
        {
            // Suppressed periphery is edited for exactly one group at a time.
            if (!this.mSelection.Any() || this.mSelection.Count > 1) return;

            // The dialog offers only periphery whose Group equals one of the three listed values
            // and that is not already suppressed. An entry counts as already suppressed when both
            // its Address and its Group match.
            var winAdd = new WindowAddPeriphery(this.mParameter, v => (v.Group == 0x11 || v.Group == 0x16 || v.Group == 0x10) && !this.mSelection[0].SupressedPeriphery.Exists(p => p.Address == v.Address && p.Group == v.Group));
            winAdd.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (winAdd.ShowDialog() == true)
            {
                // New entries are appended, then the whole list is sorted.
                this.mSelection[0].SupressedPeriphery.AddRange(winAdd.Result);
                // Sortera periferienheterna på grupp och sedan adress
                this.mSelection[0].SupressedPeriphery.Sort((x, y) => 
                { 
                    // Compares by Group first and breaks ties by Address. For example, Group 2
                    // Address 9 sorts before Group 3 Address 1, and Group 2 Address 1 sorts before
                    // Group 2 Address 9.
                    int major = x.Group.CompareTo(y.Group);
                    
                    if (major == 0)
                    {
                        return x.Address.CompareTo(y.Address);
                    }
                    else
                    {
                        return major;
                    }
                });

                this.mParameter.Dirty = true;

                // The bound list is refreshed by hand so the list box shows the added entries.
                this.lbSuppressedPeriphery.Items.Refresh();
            }
        }

        /// <summary>
        /// Ta bort undertryckt event klick
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void btnRemoveSuppressed_Click(object sender, RoutedEventArgs e)
        {
            if (!this.mSelection.Any() || this.mSelection.Count > 1) return;

            // Takes a snapshot of the selected entries, then removes each one by reference from
            // the group's list.
            var items = this.lbSuppressedPeriphery.SelectedItems.Cast<Periphery>().ToList();
            foreach (var item in items)
            {
                this.mSelection[0].SupressedPeriphery.Remove(item);
            }

            // Dirty and refresh happen only when something was actually removed.
            if (items.Count > 0)
            {
                this.mParameter.Dirty = true;
                this.lbSuppressedPeriphery.Items.Refresh();
            }
        }

        /// <summary>
        /// Vald undertryckt event har ändrats
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void lbSuppressedPeriphery_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Remove needs at least one selected entry and exactly one selected group.
            this.btnRemoveSuppressed.IsEnabled = this.lbSuppressedPeriphery.SelectedItems.Cast<Periphery>().ToList().Count > 0 && mSelection.Count == 1;
        }

        /// <summary>
        /// Vald icke grupperad detektor har ändrats
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void lbDetectorsNonGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Enabled only with a single target group, matching the condition SetDetectorGroups
            // checks.
            this.btnAddToGroup.IsEnabled = this.lbDetectorsNonGroup.SelectedItems.Count > 0 && mSelection.Count == 1;
        }

        /// <summary>
        /// Välj alla klick
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Selecting all candidates lets them be moved in one step with btnAddToGroup.
            this.lbDetectorsNonGroup.SelectAll();
        }

        /// <summary>
        /// Lägg valda i grupp klick
        /// </summary>
        /// <param name="sender">Orsakad av</param>
        /// <param name="e">Eventdata</param>
        private void btnAddToGroup_Click(object sender, RoutedEventArgs e)
        {
            // Copies the selection into an array first. SetDetectorGroups removes the moved
            // detectors from this list, which also takes them out of SelectedItems while the loop
            // runs.
            object[] items = new object[this.lbDetectorsNonGroup.SelectedItems.Count];
            this.lbDetectorsNonGroup.SelectedItems.CopyTo(items, 0);

            this.SetDetectorGroups(items);
        }
    }
}
