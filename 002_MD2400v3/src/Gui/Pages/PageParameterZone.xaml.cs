/*
 * Edits the zones of a shared Parameters object: adds and removes zones, and edits the selected
 * zone's name, flags, resistance and expected detector count. The filter control pulls the full
 * list through GetZones and returns its result through CallBackFilter, which refills the list box.
 * A change of selection copies the chosen zone into the property controls while mLoading is set,
 * and the edit handlers write straight back into that Zone and set Parameters.Dirty. The base
 * class's CheckValid event locks the list, filter and buttons while the page reports invalid
 * input.
 */
using MisaVia;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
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
    /// Interaction logic for PageParameterZone.xaml
    /// </summary>
    public partial class PageParameterZone : UserControlBase
    {
        #region Variables
        /// <summary>
        /// Zones 1 to 16, as the wizard checks them.
        /// </summary>
        private const int MaxZones = 16;
        /// <summary>
        /// Set while the property controls are filled from the selection, so their handlers do not
        /// write back.
        /// </summary>
        private bool mLoading;
        /// <summary>
        /// The Parameters object given to the constructor; its Zones list is changed in place, so
        /// whoever holds the same object sees the edits.
        /// </summary>
        private Parameters mParameter;
        /// <summary>
        /// The zone shown in the property controls, or null; the edit handlers write into this
        /// object.
        /// </summary>
        private Zone mSelection;
        #endregion

        #region Getter/Setter
        /// <summary>
        /// Shows the detector count that the wizard expects per zone.
        /// </summary>
        public bool Wizard
        {
            // Write-only: it only shows or collapses the count panel.
            set { pnlWizardCount.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
        #endregion

        #region Functions
        public PageParameterZone(Parameters parameters) : base()
        {
            InitializeComponent();
            mLoading = false;
            mParameter = parameters;
            mSelection = null;

            CheckValid += PageParameterZone_CheckValid;

            // The filter reads the zones through GetZones whenever it rebuilds and hands the
            // filtered list to CallBackFilter.
            ucFilter.ValuesFunction = GetZones;
            ucFilter.CallBack = CallBackFilter;
            ucFilter.AddFilterLine(false);

            lbZones.DisplayMemberPath = "NumberName";
            cbSoteria.Visibility = Singleton<PcConfig>.Instance.Soteria ? Visibility.Visible : Visibility.Collapsed;
            ucResistance.Maximum = 255;
            ucResistance.ValueChanged += ucResistance_ValueChanged;
            ucWizardCount.Minimum = 0;
            // The count limit is 254 when Soteria is enabled in the settings and 126 otherwise.
            ucWizardCount.Maximum = Singleton<PcConfig>.Instance.Soteria ? 254 : 126;
            ucWizardCount.ValueChanged += ucWizardCount_ValueChanged;
            lblDetectorCount.Content = string.Empty;

            // The list must be filled before index 0 can be selected.
            ucFilter.CallBackChanged();
            lbZones.SelectedIndex = 0;
            // The handler is called directly so the property controls are loaded, or disabled when
            // there are no zones; it does not read its event arguments, so null is passed.
            lbZones_SelectionChanged(this, null);
        }

        protected override void LanguageChanged(object sender)
        {
            lblSelection.Content = Singleton<PcConfig>.Instance.GetString("selection");
            lblFilter.Content = Singleton<PcConfig>.Instance.GetString("filter");
            btnAddText.Text = Singleton<PcConfig>.Instance.GetString("add");
            ttAddZone.Content = Singleton<PcConfig>.Instance.GetString("add_zone_tt");
            btnRemoveText.Text = Singleton<PcConfig>.Instance.GetString("remove");
            ttRemoveZone.Content = Singleton<PcConfig>.Instance.GetString("remove_zone_tt");
            lblProperties.Content = Singleton<PcConfig>.Instance.GetString("properties");
            lblName.Content = Singleton<PcConfig>.Instance.GetString("name");
            ttZoneName.Content = Singleton<PcConfig>.Instance.GetString("zone_name_tt");
            ttZoneNameFault.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");
            cbLineFault.Text = Singleton<PcConfig>.Instance.GetString("line_fault");
            cbLineFault.ToolTipText = Singleton<PcConfig>.Instance.GetString("zone_line_fault_tt");
            cbSprinkler.Text = Singleton<PcConfig>.Instance.GetString("sprinkler");
            cbSprinkler.ToolTipText = Singleton<PcConfig>.Instance.GetString("zone_sprinkler_tt");
            cbAutoAddressing.Text = Singleton<PcConfig>.Instance.GetString("auto_addressing");
            cbAutoAddressing.ToolTipText = Singleton<PcConfig>.Instance.GetString("zone_auto_addressing_tt");
            cbSoteria.Text = Singleton<PcConfig>.Instance.GetString("soteria");
            cbSoteria.ToolTipText = Singleton<PcConfig>.Instance.GetString("zone_soteria_tt");
            lblResistance.Content = Singleton<PcConfig>.Instance.GetString("resistance");
            lblWizardCount.Content = Singleton<PcConfig>.Instance.GetString("zone_detector_count");
            lblDetectors.Content = Singleton<PcConfig>.Instance.GetString("overview_detectors");
        }

        /// <summary>
        /// Selects the zone with the same address; an unknown zone or null leaves the selection.
        /// </summary>
        public void LoadZoneExtern(Zone zone)
        {
            // The match is by Address, not by reference, so a zone object from another copy of the
            // parameters still finds its counterpart here.
            Zone z = zone == null ? null : mParameter.Zones.FirstOrDefault(x => x.Address == zone.Address);
            if (z != null)
            {
                lbZones.SelectedItem = z;
                lbZones.ScrollIntoView(z);
            }
        }

        /// <summary>
        /// Rebuilds the zone list, e.g. after another page changed the parameters.
        /// </summary>
        public void RefreshZoneList()
        {
            ucFilter.CallBackChanged();
        }

        private List<Zone> GetZones()
        {
            return mParameter.Zones;
        }

        private void CallBackFilter(List<Zone> zones)
        {
            // Items are added directly rather than bound, which is why a rename needs
            // Items.Refresh to update the text.
            lbZones.Items.Clear();
            foreach (var zone in zones)
                lbZones.Items.Add(zone);
        }

        /// <summary>
        /// e is false while the page has an invalid value, so the user must correct it before
        /// switching, adding or removing a zone.
        /// </summary>
        private void PageParameterZone_CheckValid(object sender, bool e)
        {
            ucFilter.IsEnabled = e;
            btnAdd.IsEnabled = e;
            btnRemove.IsEnabled = e;
            lbZones.IsEnabled = e;
        }

        private void lbZones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mSelection = lbZones.SelectedItem as Zone;
            // While this is set, the change handlers that fire as the controls are filled skip
            // writing back, so loading does not set Dirty.
            mLoading = true;
            bool selected = mSelection != null;
            tbName.IsEnabled = selected;
            tbName.Text = selected ? mSelection.Name : string.Empty;
            cbLineFault.IsEnabled = selected;
            cbLineFault.Status = selected && mSelection.LineFault ? UserControlCustomCheckBox.ThreeStateStatus.ON : UserControlCustomCheckBox.ThreeStateStatus.OFF;
            cbSprinkler.IsEnabled = selected;
            cbSprinkler.Status = selected && mSelection.Sprinkler ? UserControlCustomCheckBox.ThreeStateStatus.ON : UserControlCustomCheckBox.ThreeStateStatus.OFF;
            cbAutoAddressing.IsEnabled = selected;
            cbAutoAddressing.Status = selected && mSelection.AutoAddressing ? UserControlCustomCheckBox.ThreeStateStatus.ON : UserControlCustomCheckBox.ThreeStateStatus.OFF;
            cbSoteria.IsEnabled = selected;
            cbSoteria.Status = selected && mSelection.Soteria ? UserControlCustomCheckBox.ThreeStateStatus.ON : UserControlCustomCheckBox.ThreeStateStatus.OFF;
            ucResistance.Enabled = selected;
            // With no selection the numeric controls show 0 and are disabled.
            ucResistance.Value = selected ? mSelection.Resistance : 0;
            ucWizardCount.Enabled = selected;
            ucWizardCount.Value = selected ? mSelection.WizardCount : 0;

            lbDetectorsZone.Items.Clear();
            if (selected)
            {
                // A detector belongs to the zone whose Address equals its Zone value.
                foreach (var detector in mParameter.Detectors.FindAll(d => d.Zone == mSelection.Address))
                    lbDetectorsZone.Items.Add(detector);
            }
            // Shown as "(3)" for three detectors, or "(0)" when no zone is selected.
            lblDetectorCount.Content = string.Format("({0})", lbDetectorsZone.Items.Count);
            btnRemove.IsEnabled = selected;
            mLoading = false;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Adding is refused once MaxZones zones exist.
            if (mParameter.Zones.Count >= MaxZones)
            {
                MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_zone_max_x"), MaxZones), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The first free zone number, kept in order of address.
            int number = Enumerable.Range(1, MaxZones).First(n => !mParameter.Zones.Exists(z => z.Address == n));
            // Example: with zones 1, 2 and 4 present, the first number from 1 to 16 that is not in
            // use is 3.
            Zone zone = new Zone(number);
            mParameter.Zones.Add(zone);
            // Sorting keeps the list in address order, so zone 3 lands between 2 and 4.
            mParameter.Zones.Sort((x, y) => x.Address.CompareTo(y.Address));
            mParameter.Dirty = true;
            // The list is rebuilt first so the new zone is there to be selected.
            ucFilter.CallBackChanged();
            LoadZoneExtern(zone);
        }

        /// <summary>
        /// A zone that still holds detectors is refused and lists them instead.
        /// </summary>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (mSelection == null)
                return;
            // Same rule as the detector list: detectors whose Zone equals this zone's Address.
            List<Detector> dets = mParameter.Detectors.FindAll(d => d.Zone == mSelection.Address);
            if (dets.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(Singleton<PcConfig>.Instance.GetString("error_remove_zone_x"), dets.Count);
                sb.Append(Environment.NewLine);
                // At most ten detector names are listed. Example: with 12 detectors the header
                // shows 12, ten names follow, then "...".
                for (int i = 0; i < dets.Count && i < 10; i++)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(dets[i].ZoneNumberName);
                }
                if (dets.Count > 10)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append("...");
                }
                MessageBox.Show(sb.ToString(), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("remove_item_x"), mSelection.NumberName), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                // The old position is reused after the rebuild, so the next zone gets selected.
                // Example: removing index 2 of 3 leaves 2 items, 2 is not below 2, so index 1 is
                // selected; removing the only zone gives -1, which clears the selection.
                int oldSelectedIndex = lbZones.SelectedIndex;
                mParameter.Zones.Remove(mSelection);
                mParameter.Dirty = true;
                ucFilter.CallBackChanged();
                lbZones.SelectedIndex = oldSelectedIndex < lbZones.Items.Count ? oldSelectedIndex : oldSelectedIndex - 1;
            }
        }

        private void tbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!mLoading)
            {
                // Trailing spaces are ignored for validation and for the stored name.
                bool valid = ValidationUtilities.ValidateText(tbName.Text.TrimEnd(), false);
                // An invalid name switches to the error template and shows the warning image; a
                // valid one restores both.
                tbName.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
                imgName.Visibility = valid ? Visibility.Hidden : Visibility.Visible;
                // The validity is passed to the base class, which drives the CheckValid lock on
                // this page.
                SetValidation(tbName, valid);
                // The name is written only when the trimmed text differs, so retyping the same
                // name does not set Dirty.
                if (valid && mSelection != null && mSelection.Name != tbName.Text.TrimEnd())
                {
                    mSelection.Name = tbName.Text.TrimEnd();
                    mParameter.Dirty = true;
                    // The list box re-reads NumberName, so the renamed zone shows its new text.
                    lbZones.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// One handler serves all four check boxes and copies every flag from the boxes' current
        /// states, so it does not need to know which box changed.
        /// </summary>
        private void cbFlag_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!mLoading && mSelection != null)
            {
                mSelection.LineFault = cbLineFault.IsChecked;
                mSelection.Sprinkler = cbSprinkler.IsChecked;
                mSelection.AutoAddressing = cbAutoAddressing.IsChecked;
                mSelection.Soteria = cbSoteria.IsChecked;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Changes made while the controls are being loaded from a selection are ignored.
        /// </summary>
        private void ucResistance_ValueChanged(object sender, int value)
        {
            if (!mLoading && mSelection != null)
            {
                mSelection.Resistance = value;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Stores the detector count the wizard expects for this zone; ignored while loading or
        /// with no selection.
        /// </summary>
        private void ucWizardCount_ValueChanged(object sender, int value)
        {
            if (!mLoading && mSelection != null)
            {
                mSelection.WizardCount = value;
                mParameter.Dirty = true;
            }
        }
        #endregion
    }
}
