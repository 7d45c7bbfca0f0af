/*
 * Edits the detector levels held in a shared Parameters object. A list shows the levels, and for
 * the selected one the page shows its name, five threshold values and the detectors assigned to
 * it. Selecting a level copies its values into the editors under the mLoading guard. Edits from
 * the name box and threshold controls flow back into that same DetectorLevel, and each marks the
 * parameters dirty. Adding and removing change Parameters.Levels directly and then refresh the
 * list box. Validity reported by the base class disables the level list and the add/remove
 * buttons.
 */
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    public partial class PageParameterLevel : UserControlBase
    {
        /// <summary>
        /// Set while a selection is loaded into the editors, so the change events this raises are
        /// not taken as user edits.
        /// </summary>
        private bool mLoading;
        /// <summary>
        /// The level currently shown, or null when nothing is selected; every edit handler writes
        /// into this object.
        /// </summary>
        private DetectorLevel mSelection;
        /// <summary>
        /// Shared parameter set whose Levels and Detectors lists this page edits; setting Dirty
        /// flags unsaved changes.
        /// </summary>
        private Parameters mParameter;

        public PageParameterLevel(Parameters parameters)
        {
            InitializeComponent();
            mLoading = false;
            mSelection = null;
            mParameter = parameters;
            CheckValid += UserControlParameterLevel_CheckValid;
            lblDetectorCount.Content = string.Empty;
            this.lbDetectorsLevel.DisplayMemberPath = "ZoneNumberName";
            this.lbLevels.DisplayMemberPath = "NumberName";
            this.lbLevels.ItemsSource = mParameter.Levels;
            // Selecting the first level runs lbLevels_SelectionChanged, which fills the editors
            // for it.
            lbLevels.SelectedIndex = 0;
        }

        /// <summary>
        /// Reloads the captions and tooltips from the localized string table when the UI language
        /// changes.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            lblSelection.Content = Singleton<PcConfig>.Instance.GetString("selection");
            btnAddText.Text = Singleton<PcConfig>.Instance.GetString("add");
            ttAddLevel.Content = Singleton<PcConfig>.Instance.GetString("add_level_tt");
            btnRemoveText.Text = Singleton<PcConfig>.Instance.GetString("remove");
            ttRemoveLevel.Content = Singleton<PcConfig>.Instance.GetString("remove_level_tt");
            lblName.Content = Singleton<PcConfig>.Instance.GetString("name");
            ttNameLevel.Content = Singleton<PcConfig>.Instance.GetString("level_name_tt");
            ttNameLevelFault.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");
            lblProperties.Content = Singleton<PcConfig>.Instance.GetString("properties");
            lblDetectors.Content = Singleton<PcConfig>.Instance.GetString("overview_detectors");
        }

        public void LoadLevelExtern(DetectorLevel level)
        {
            // Matches by Number rather than by reference, so a level object from elsewhere still
            // finds its entry here; with no match the current selection stays.
            DetectorLevel findLevel = mParameter.Levels.FirstOrDefault(lvl => lvl.Number == level.Number);
            if (findLevel != null)
                this.lbLevels.SelectedItem = findLevel;
        }

        /// <summary>
        /// Receives edits from the threshold controls built in lbLevels_SelectionChanged. The
        /// number is the id given to each ThreshHold, so id 2 writes Rest, 3 PreAlarm and so on up
        /// to 6 for Short.
        /// </summary>
        private void ValueChanged(object sender, int number, int value)
        {
            if (!mLoading)
            {
                switch (number)
                {
                    case 2: mSelection.Rest = value; break;
                    case 3: mSelection.PreAlarm = value; break;
                    case 4: mSelection.Alarm1 = value; break;
                    case 5: mSelection.Alarm2 = value; break;
                    case 6: mSelection.Short = value; break;
                }
                mParameter.Dirty = true;
            }
        }

        private void UserControlParameterLevel_CheckValid(object sender, bool e)
        {
            // While the page reports invalid input, the level list and the add/remove buttons are
            // disabled, so the selection cannot change until the input is fixed.
            this.lbLevels.IsEnabled = e;
            btnAdd.IsEnabled = e;
            btnRemove.IsEnabled = e;
        }

        private void lbLevels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mSelection = lbLevels.SelectedItem as DetectorLevel;
            // Guard on: setting tbName.Text and loading the threshold controls below raise change
            // events that must not mark the parameters dirty.
            mLoading = true;
            tbName.IsEnabled = mSelection != null;
            tbName.Text = mSelection != null ? mSelection.Name : string.Empty;
            if (mSelection != null)
            {
                // Only custom levels may be renamed; other levels show their name read-only.
                if (!mSelection.Custom && tbName.IsEnabled)
                    tbName.IsEnabled = false;
            }
            if (mSelection != null)
            {
                // Each control gets the id its ValueChanged case expects, a 0 to 128 range and the
                // selection's current value. The control labelled "open" carries Rest, "rest"
                // carries PreAlarm, and so on.
                ThreshHold itOpen = new ThreshHold(2, Constants.OpenColor, mSelection.Rest, 0, 128, "open");
                itOpen.ValueChanged += ValueChanged;
                ThreshHold itRest = new ThreshHold(3, Constants.RestColor, mSelection.PreAlarm, 0, 128, "rest");
                itRest.ValueChanged += ValueChanged;
                ThreshHold itPreAlarm = new ThreshHold(4, Constants.PreAlarmColor, mSelection.Alarm1, 0, 128, "prealarm");
                itPreAlarm.ValueChanged += ValueChanged;
                ThreshHold itAlarm1 = new ThreshHold(5, Constants.Alarm1Color, mSelection.Alarm2, 0, 128, "alarm_1");
                itAlarm1.ValueChanged += ValueChanged;
                ThreshHold itAlarm2 = new ThreshHold(6, Constants.Alarm2Color, mSelection.Short, 0, 128, "alarm_2");
                itAlarm2.ValueChanged += ValueChanged;
                ucLevel.LoadValues(new List<ThreshHold>() { itOpen, itRest, itPreAlarm, itAlarm1, itAlarm2 }, true, "shortcircuit", mSelection.Custom);
            }
            // Lists the detectors whose Level equals the selected level's Number; with no
            // selection the list stays empty and the count reads (0).
            lbDetectorsLevel.Items.Clear();
            if (mSelection != null)
            {
                foreach (Detector det in mParameter.Detectors)
                {
                    if (det.Level == mSelection.Number)
                        this.lbDetectorsLevel.Items.Add(det);
                }
            }
            lblDetectorCount.Content = $"({lbDetectorsLevel.Items.Count})";
            mLoading = false;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // At most 20 levels are allowed; the same limit is passed into the error text.
            if (mParameter.Levels.Count < 20)
            {
                int addLevel = mParameter.GetFirstFreeDetectorLevel();
                // New levels are custom and are named from the localized "level" word plus their
                // number, with fixed default thresholds.
                mParameter.Levels.Add(new DetectorLevel(addLevel, $"{Singleton<PcConfig>.Instance.GetString("level")} {addLevel}", 0, 8, 50, 55, 100, 128, true));
                // Sorting by Number keeps the list ordered when the new number falls in a gap,
                // e.g. levels 1, 2, 4 plus 3 become 1, 2, 3, 4.
                mParameter.Levels.Sort((x, y) => { return x.Number.CompareTo(y.Number); });
                this.lbLevels.SelectedItem = mParameter.Levels.FirstOrDefault(lvl => lvl.Number == addLevel);
                // Refresh redraws the list box from the changed list.
                this.lbLevels.Items.Refresh();
                mParameter.Dirty = true;
            }
            else
                MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_level_max_x"), 20), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Only custom levels can be removed.
            if (mSelection != null && mSelection.Custom)
            {
                List<Detector> dets = new List<Detector>();
                foreach (Detector det in mParameter.Detectors)
                {
                    if (det.Level == mSelection.Number)
                        dets.Add(det);
                }
                // A level still used by detectors is not removed. The message lists at most 10 of
                // their names and appends "..." beyond that, so 12 detectors show 10 names and the
                // ellipsis.
                if (dets.Count > 0)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendFormat(Singleton<PcConfig>.Instance.GetString("error_remove_level_x"), dets.Count);
                    sb.Append(Environment.NewLine);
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
                else if (MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("remove_item_x"), mSelection.Name), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    int oldSelectedIndex = this.lbLevels.SelectedIndex;
                    mParameter.Levels.Remove(mSelection);
                    this.lbLevels.Items.Refresh();
                    // Keeps the same position, or steps back one when the last entry was removed.
                    // Removing index 4 of 5 leaves 4 levels and selects index 3; removing the only
                    // level gives -1, no selection.
                    this.lbLevels.SelectedIndex = oldSelectedIndex < mParameter.Levels.Count ? oldSelectedIndex : oldSelectedIndex - 1;
                    mParameter.Dirty = true;
                }
            }
        }

        private void tbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!mLoading)
            {
                // Trailing spaces are ignored for both validation and the stored name.
                bool valid = ValidationUtilities.ValidateText(tbName.Text.TrimEnd(), false);
                tbName.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
                imgName.Visibility = valid ? Visibility.Hidden : Visibility.Visible;
                SetValidation(tbName, valid);
                // Writes only when the text is valid and actually differs, so the same name does
                // not flag the parameters dirty; Refresh updates the name shown in the level list.
                if (valid && mSelection != null && mSelection.Name != tbName.Text.TrimEnd())
                {
                    mSelection.Name = tbName.Text.TrimEnd();
                    mParameter.Dirty = true;
                    this.lbLevels.Items.Refresh();
                }
            }
        }

        private void ucLevel_CheckValid(object sender, bool e)
        {
            // Forwards the threshold control's validity to the page's own validation state.
            SetValidation(ucLevel, e);
        }
    }
}
