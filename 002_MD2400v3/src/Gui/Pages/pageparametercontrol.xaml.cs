/*
 * Edits the control lines held in a Parameters object, grouped by control number. The left list
 * holds one ControlGui per distinct control; choosing one runs LoadControl, which sets mControl,
 * shows or hides flag groups and rebuilds mLines from the matching entries of
 * mParameter.ControlLines. The add, copy, remove and move actions change mParameter.ControlLines
 * directly and set mParameter.Dirty. They then refresh the counter, the control entry or the whole
 * line list. Control 1 shows general flags but not detector or varia flags, while controls above 1
 * show the reverse. mFlags is shared by every line row and by the add and flag dialogs.
 */
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.Convertor;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.Pages
{
    public partial class PageParameterControl : UserControlBase
    {
        /// <summary>
        /// Caps the total number of control lines across all controls; the range dialogs also use
        /// it as the highest control number that can be picked. The add, add single, add control
        /// and copy paths all test against it before changing ControlLines.
        /// </summary>
        private const int MaxControlLines = 4096;
        /// <summary>
        /// Longest name the rename dialog accepts for a control.
        /// </summary>
        private const int MaxControlNameLength = 28;

        /// <summary>
        /// Number of the control being shown; 0 means none is selected, and LoadControl then
        /// disables the add and select buttons.
        /// </summary>
        private int mControl;
        private Parameters mParameter;
        /// <summary>
        /// One entry per distinct control number found in ControlLines, sorted ascending again
        /// after each insert.
        /// </summary>
        private SortableObservableCollection<ControlGui> mControls;
        /// <summary>
        /// One wrapper per configured control flag, built once in the constructor and handed to
        /// every line row and to the add and flag dialogs, so visibility set in LoadControl reaches
        /// all of them.
        /// </summary>
        private ObservableCollection<ControlFlagGui> mFlags;
        /// <summary>
        /// Rows for the current control only; LoadControl clears and refills it, while add and
        /// remove update it in place.
        /// </summary>
        private ObservableCollection<DriverLineData> mLines;

        /// <summary>
        /// Looks up every caption and tool tip by key in the PcConfig string table, so the page
        /// follows a change of language.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            //lang
            //main left
            lblSelection.Content = Singleton<PcConfig>.Instance.GetString("selection");
            this.btnAddTextMain.Text = Singleton<PcConfig>.Instance.GetString("add");
            this.btnSelectAll.Content = Singleton<PcConfig>.Instance.GetString("select_all");
            this.btnDeselectAll.Content = Singleton<PcConfig>.Instance.GetString("deselect_all");
            //main lines
            this.btnCopyText.Text = Singleton<PcConfig>.Instance.GetString("copy");
            this.btnAddText.Text = Singleton<PcConfig>.Instance.GetString("add");
            this.btnAddSingleText.Text = Singleton<PcConfig>.Instance.GetString("add_single");
            this.btnRemoveText.Text = Singleton<PcConfig>.Instance.GetString("remove");
            //properties
            this.lblProperties.Content = Singleton<PcConfig>.Instance.GetString("properties");
            //lang events 
            //general
            this.lblEventGeneral.Content = Singleton<PcConfig>.Instance.GetString("general");
            //detector
            this.lblEventDetector.Content = Singleton<PcConfig>.Instance.GetString("detector");
            //group
            this.lblEventGroup.Content = Singleton<PcConfig>.Instance.GetString("group");
            //varia
            this.lblEventVaria.Content = Singleton<PcConfig>.Instance.GetString("varia");
            //tool tips
            this.ttAddControl.Content = Singleton<PcConfig>.Instance.GetString("add_control_tt");
            this.ttAddSingleControl.Content = Singleton<PcConfig>.Instance.GetString("add_single_control_tt");
            this.ttRemoveControl.Content = Singleton<PcConfig>.Instance.GetString("remove_control_tt");
            this.ttSelectAllControl.Content = Singleton<PcConfig>.Instance.GetString("select_all_control_tt");
            this.ttDeselectAllControl.Content = Singleton<PcConfig>.Instance.GetString("deselect_all_control_tt");
            //legenda
            this.lblLegenda.Content = Singleton<PcConfig>.Instance.GetString("legenda");
            this.lblOn.Content = Singleton<PcConfig>.Instance.GetString("on");
            this.lblOff.Content = Singleton<PcConfig>.Instance.GetString("off");
            this.lblPulse.Content = Singleton<PcConfig>.Instance.GetString("pulse");
            this.lblTimerOn.Content = Singleton<PcConfig>.Instance.GetString("timer_on");
            this.lblTimerOff.Content = Singleton<PcConfig>.Instance.GetString("timer_off");
            this.lblFailSafe.Content = Singleton<PcConfig>.Instance.GetString("failsafe");
        }

        public PageParameterControl(Parameters parameters)
        {
            InitializeComponent();
            mParameter = parameters;
            mControl = 0;
            mControls = new SortableObservableCollection<ControlGui>();
            mFlags = new ObservableCollection<ControlFlagGui>();
            mLines = new ObservableCollection<DriverLineData>();

            foreach (ControlFlag flag in Singleton<PcConfig>.Instance.ControlFlags)
            {
                mFlags.Add(new ControlFlagGui(flag));
            }

            // Every row starts unselected.
            foreach (ControlLine line in mParameter.ControlLines)
            {
                line.Selected = false;
            }

            //add controls
            List<int> controls = mParameter.ControlLines.Select(l => l.Control).Distinct().ToList();
            controls.ForEach(control => mControls.Add(new ControlGui(control, mParameter)));
            mControls.Sort(x => x.Control, ListSortDirection.Ascending);

            lbEvents.ItemsSource = mFlags;
            lbLines.ItemsSource = mLines;
            lbControls.ItemsSource = mControls;
            // After the sort, index 0 is the lowest control number.
            lbControls.SelectedIndex = 0;

            //rects
            this.rectGeneral.Fill = new SolidColorBrush(ControlFlagGroupConvertor.GetColorFromGroup(ControlFlagGroup.GENERAL));
            this.rectDetector.Fill = new SolidColorBrush(ControlFlagGroupConvertor.GetColorFromGroup(ControlFlagGroup.DETECTOR));
            this.rectGroup.Fill = new SolidColorBrush(ControlFlagGroupConvertor.GetColorFromGroup(ControlFlagGroup.GROUP));
            this.rectVaria.Fill = new SolidColorBrush(ControlFlagGroupConvertor.GetColorFromGroup(ControlFlagGroup.VARIA));

            //control info
            UpdatePropertyCount();
            // Called directly with null arguments to set the remove and copy buttons before any
            // line is selected.
            lbLines_SelectionChanged(this, null);
        }

        /// <summary>
        /// Clearing and then restoring the index makes the list raise SelectionChanged even when
        /// the same control stays selected, so the rows are rebuilt from ControlLines.
        /// </summary>
        public void ReloadControl()
        {
            int cindex = lbControls.SelectedIndex;
            lbControls.SelectedIndex = -1;
            lbControls.SelectedIndex = cindex;
        }

        public void LoadControlExtern(int control)
        {
            // FirstOrDefault gives null when no entry has that number, which clears the selection.
            lbControls.SelectedItem = mControls.FirstOrDefault(mc => mc.Control == control);
        }

        /// <summary>
        /// Applies the group rules for the chosen control and rebuilds its rows. Control 0 shows
        /// all three panels but disables adding and selecting, control 1 hides detector and varia,
        /// and higher controls hide general. The group panel is not touched here.
        /// </summary>
        private void LoadControl(int control)
        {
            mControl = control;
            pnlGeneral.Visibility = mControl <= 1 ? Visibility.Visible : Visibility.Collapsed;
            pnlDetector.Visibility = mControl != 1 ? Visibility.Visible : Visibility.Collapsed;
            pnlVaria.Visibility = mControl != 1 ? Visibility.Visible : Visibility.Collapsed;
            btnAdd.IsEnabled = mControl > 0;
            btnAddSingle.IsEnabled = mControl > 0;
            btnSelectAll.IsEnabled = mControl > 0;
            btnDeselectAll.IsEnabled = mControl > 0;
            SetControlName();

            //flags
            foreach (ControlFlagGui flagGui in mFlags)
            {
                // Each flag starts visible and is hidden by group for control 1 or above 1. A
                // nonstandard flag is then hidden too, unless one of this control's lines already
                // has it set.
                bool isVisible = true;

                //general, detector, varia check
                if (mControl == 1)
                {
                    if (flagGui.Flag.Group == ControlFlagGroup.DETECTOR || flagGui.Flag.Group == ControlFlagGroup.VARIA)
                    {
                        isVisible = false;
                    }
                }
                if (mControl > 1)
                {
                    if (flagGui.Flag.Group == ControlFlagGroup.GENERAL)
                    {
                        isVisible = false;
                    }
                }

                //nonstandard check
                if (flagGui.Flag.NonStandard)
                {
                    // Passes each line's Flags and flagGui.Index to Utils.CheckBit. Lines of other
                    // controls don't count, so the same flag can be shown on one control and
                    // hidden on another.
                    if (!mParameter.ControlLines.Exists(l => l.Control == mControl && Utils.CheckBit(l.Flags, flagGui.Index)))
                    {
                        isVisible = false;
                    }
                }

                flagGui.Visible = isVisible;
            }

            //lines
            mLines.Clear();
            // Rows keep the order the lines have in ControlLines, which is the order MoveLine
            // changes.
            mParameter.ControlLines.FindAll(l => l.Control == mControl).ForEach(l => mLines.Add(new DriverLineData(mParameter, l, mFlags, false)));
        }

        /// <summary>
        /// Control 0 gets an empty label. Any other control uses its stored name, or the localized
        /// word for control followed by the number; control 7 without a name shows that word and 7.
        /// </summary>
        private void SetControlName()
        {
            ControlName name = mParameter.Blob.ControlNames.FirstOrDefault(cn => cn.Control == mControl);

            if (mControl == 0)
            {
                lblName.Content = string.Empty;
            }
            else
            {
                lblName.Content = name == null ? string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("control"), mControl) : name.Name;
            }
        }

        private void UpdatePropertyCount()
        {
            // The count is over all lines of all controls; 12 lines in total give "12/4096".
            lblPropertiesCount.Content = string.Format("{0}/{1}", mParameter.ControlLines.Count, MaxControlLines);

            //update controls
            if (mControl != 0)
            {
                mControls.FirstOrDefault(l => l.Control == mControl).Changed();
            }
        }

        #region button

        private void cbControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, as when ReloadControl sets the index to -1, loads control 0.
            if (lbControls.SelectedItem != null)
            {
                LoadControl((lbControls.SelectedItem as ControlGui).Control);
            }
            else
            {
                LoadControl(0);
            }
        }

        /// <summary>
        /// Adds new controls, each with one default line, then selects the first of them.
        /// </summary>
        private void btnAddControl_Click(object sender, RoutedEventArgs e)
        {
            //show range select window
            WindowSelectRange w = new WindowSelectRange("control", 1, MaxControlLines, mParameter.GetFirstFreeControl());
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = w.ShowDialog();

            if (result == true)
            {
                //add controls, check if exists in controls, and add standard line for controls that don't yet exist
                bool isFirst = false;
                // Stays on the current control if every chosen number already existed.
                int selectedControl = mControl;
                // Numbers that already have an entry are skipped, so picking an existing control
                // adds nothing for it.
                List<int> controlsToAdd = w.Values.FindAll(val => !mControls.Any(c => c.Control == val));

                //check total control lines
                if (mParameter.ControlLines.Count + controlsToAdd.Count > MaxControlLines)
                {
                    MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_control_line_max_x"), MaxControlLines), Singleton<PcConfig>.Instance.GetString("error"),
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    return; 
                }

                foreach (int control in controlsToAdd)
                {
                    mControls.Add(new ControlGui(control, mParameter));
                    // The default line carries the central number from mParameter.Token.
                    mParameter.ControlLines.Add(new ControlLine(control, mParameter.Token.CentralNumber));
                    mParameter.Dirty = true;

                    if (!isFirst)
                    {
                        selectedControl = control;
                        isFirst = true;
                    }
                }

                mControls.Sort(x => x.Control, ListSortDirection.Ascending);
                // Redraws the list after the reorder, then selects the first new control or the
                // one shown before.
                lbControls.Items.Refresh();
                lbControls.SelectedItem = mControls.FirstOrDefault(c => c.Control == selectedControl);
                UpdatePropertyCount();
            }
        }

        /// <summary>
        /// The cap test runs before the dialog opens. Every line it returns is given the current
        /// control and appended after that control's lines in both ControlLines and mLines.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (mParameter.ControlLines.Count < MaxControlLines)
            {
                //choose flags
                WindowAddControlLines w = new WindowAddControlLines(mParameter, mFlags);
                w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                bool? result = w.ShowDialog();

                if (result == true)
                {
                    foreach (ControlLine line in w.ResultValues)
                    {
                        line.Control = mControl;
                        mParameter.ControlLines.Add(line);
                        mLines.Add(new DriverLineData(mParameter, line, mFlags, false));
                    }

                    // A confirmed dialog that returns no lines leaves Dirty and the counter
                    // unchanged.
                    if (w.ResultValues.Count > 0)
                    {
                        mParameter.Dirty = true;
                        UpdatePropertyCount();
                    }
                }
            }
            else
            {
                MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_control_line_max_x"), MaxControlLines), Singleton<PcConfig>.Instance.GetString("error"),
                        MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Appends one default line to the current control, the same kind of line a new control
        /// receives.
        /// </summary>
        private void btnAddSingle_Click(object sender, RoutedEventArgs e)
        {
            if (mParameter.ControlLines.Count < MaxControlLines)
            {
                ControlLine line = new ControlLine(mControl, mParameter.Token.CentralNumber);
                mParameter.ControlLines.Add(line);
                mLines.Add(new DriverLineData(mParameter, line, mFlags, false));
                mParameter.Dirty = true;
                UpdatePropertyCount();
            }
            else
            {
                MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_control_line_max_x"), MaxControlLines), Singleton<PcConfig>.Instance.GetString("error"),
                        MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            //get all driverlinedatas
            List<DriverLineData> ldl = lbLines.SelectedItems.Cast<DriverLineData>().ToList().FindAll(d => !mParameter.GetSpecialControlLines().Exists(l => l.Item1 == d.ControlLine));

            if (MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("remove_control_line_count_x"), ldl.Count), Singleton<PcConfig>.Instance.GetString("warning"),
                MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                foreach (DriverLineData l in ldl)
                {
                    mParameter.ControlLines.Remove(l.ControlLine);
                    mLines.Remove(l);
                }

                if (ldl.Count > 0)
                {
                    mParameter.Dirty = true;
                    UpdatePropertyCount();
                }
            }
        }

        /// <summary>
        /// Copies each selected line into each chosen control, clearing flags of groups the target
        /// control doesn't show.
        /// </summary>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            //check if at least one control line is selected
            if (lbLines.SelectedItems.Count > 0)
            {
                //show range select window
                WindowSelectRange w = new WindowSelectRange("control", 1, MaxControlLines, mControl);
                w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                bool? result = w.ShowDialog();

                if (result == true)
                {
                    // Taken as a list before the loop, because selecting another control at the
                    // end rebuilds mLines.
                    List<DriverLineData> ldl = lbLines.SelectedItems.Cast<DriverLineData>().ToList();
                    //check total control lines
                    if (mParameter.ControlLines.Count + lbLines.SelectedItems.Count * w.Values.Count > MaxControlLines)
                    {
                        MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_control_line_max_x"), MaxControlLines), Singleton<PcConfig>.Instance.GetString("error"),
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    foreach (int control in w.Values)
                    {
                        foreach (DriverLineData data in ldl)
                        {
                            //clone the line and assign new control
                            ControlLine line = ObjectUtilities.CloneObject(data.ControlLine);
                            line.Control = control;

                            //clear general flags if it is copied from general to non general
                            if (data.ControlLine.Control == 1 && control != 1)
                            {
                                line.ClearFlags(new List<ControlFlagGroup> { ControlFlagGroup.GENERAL });
                            }

                            //clear detector & varia flags if it is copied from non general to general
                            if (data.ControlLine.Control != 1 && control == 1)
                            {
                                line.ClearFlags(new List<ControlFlagGroup> { ControlFlagGroup.DETECTOR, ControlFlagGroup.VARIA });
                            }

                            mParameter.ControlLines.Add(line);
                        }

                        // A target control with no entry yet gets one; an existing entry has
                        // Changed called on it.
                        if (!mControls.Any(c => c.Control == control))
                        {
                            mControls.Add(new ControlGui(control, mParameter));
                        }
                        else
                        {
                            mControls.FirstOrDefault(c => c.Control == control).Changed();
                        }
                    }

                    UpdatePropertyCount();
                    mControls.Sort(x => x.Control, ListSortDirection.Ascending);
                    mParameter.Dirty = true;

                    // Moves the view to the first chosen control.
                    if (w.Values.Count > 0)
                    {
                        lbControls.SelectedItem = mControls.FirstOrDefault(c => c.Control == w.Values[0]);
                    }
                }
            }
        }

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            lbLines.SelectAll();
        }

        private void btnDeselectAll_Click(object sender, RoutedEventArgs e)
        {
            lbLines.UnselectAll();
        }

        #endregion

        #region mouse

        /// <summary>
        /// Hovering the flag list marks every flag Selected, and leaving it clears them again.
        /// </summary>
        private void lbEvents_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (ControlFlagGui gui in mFlags)
            {
                gui.Selected = true;
            }
        }

        private void lbEvents_MouseLeave(object sender, MouseEventArgs e)
        {
            foreach (ControlFlagGui gui in mFlags)
            {
                gui.Selected = false;
            }
        }

        private void lbEvents_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the flag dialog only for controls other than 1, and only when some nonstandard
            // flag has an index. The rows are redrawn afterwards so changes made in the dialog
            // show.
            Predicate<ControlFlagGui> predicate = fl => fl.Flag.NonStandard && fl.Index != -1;
            if (mControl != 1 && mFlags.ToList().FindAll(predicate).Count > 0)
            {
                WindowFlags w = new WindowFlags(mFlags, mLines, predicate);
                w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                w.ShowDialog();
                lbLines.Items.Refresh();
            }
        }

        private void lblName_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = Constants.StandardDarkGreenBrush;
        }

        private void lblName_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = new SolidColorBrush(Colors.Black);
        }

        /// <summary>
        /// Renames the current control; the dialog checks the text with ValidateTextEmptyNoSpecial
        /// and limits it to MaxControlNameLength characters.
        /// </summary>
        private void lblName_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            string name = string.Empty;
            ControlName cn = mParameter.Blob.ControlNames.FirstOrDefault(n => n.Control == mControl);

            if (cn != null)
            {
                name = cn.Name;
            }

            //show name dialog
            WindowRename w = new WindowRename("control_name", name, ValidationUtilities.ValidateTextEmptyNoSpecial, MaxControlNameLength);
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = w.ShowDialog();

            if (result == true)
            {
                //trim right
                string newName = w.NameValue.TrimEnd();

                if (name != newName)
                {
                    // Dirty and the label change only when SetControlName returns true.
                    if (mParameter.Blob.SetControlName(mControl, newName))
                    {
                        mParameter.Dirty = true;
                        SetControlName();

                        //update gui
                        if (mControl != 0)
                        {
                            mControls.FirstOrDefault(l => l.Control == mControl).Changed();
                        }
                    }
                }
            }
        }

        #endregion

        #region functions

        /// <summary>
        /// index is a position in the whole ControlLines list, not in mLines. The line is swapped
        /// with the nearest line of the same control after it when next is set, or before it
        /// otherwise, passing over lines of other controls. Example: controls [2, 3, 2] with index
        /// 0 and next swap positions 0 and 2. Without such a neighbour nothing changes.
        /// </summary>
        private void MoveLine(object sender, int index, bool next)
        {
            if (next)
            {
                int newIndex = mParameter.ControlLines.FindIndex(index + 1, dl => dl.Control == mControl);
                if (newIndex != -1)
                {
                    ControlLine tempLine = mParameter.ControlLines[index];
                    mParameter.ControlLines[index]= mParameter.ControlLines[newIndex];
                    mParameter.ControlLines[newIndex] = tempLine;
                    mParameter.Dirty = true;
                }
            }
            else
            {
                int newIndex = -1;

                for (int i = index - 1; i >= 0 ; i--)
                {
                    if (mParameter.ControlLines[i].Control == mControl)
                    {
                        newIndex = i;
                        break;
                    }
                }

                if (newIndex != -1)
                {
                    ControlLine tempLine = mParameter.ControlLines[index];
                    mParameter.ControlLines[index] = mParameter.ControlLines[newIndex];
                    mParameter.ControlLines[newIndex] = tempLine;
                    mParameter.Dirty = true;
                }
            }

            // Rebuilds mLines so the rows show the new order; this runs even when nothing moved.
            LoadControl(mControl);
        }

        /// <summary>
        /// Joins the line editor of each row to MoveLine. Loaded comes again each time the row is
        /// shown, so the handler is taken off before it is added.
        /// </summary>
        private void ControlLine_Loaded(object sender, RoutedEventArgs e)
        {
            UserControlControlLine line = (sender as Border).Child as UserControlControlLine;
            line.MoveLine -= MoveLine;
            line.MoveLine += MoveLine;
        }

        #endregion

        private void lbLines_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //update remove and copy buttons
            btnRemove.IsEnabled = lbLines.SelectedItems.Cast<DriverLineData>().ToList().FindAll(d => !mParameter.GetSpecialControlLines().Exists(l => l.Item1 == d.ControlLine)).Count > 0;
            btnCopy.IsEnabled = lbLines.SelectedItems.Cast<DriverLineData>().ToList().Count > 0;
        }
    }
}
