/*
 * Lets the user pick free detector addresses in a zone and add them to the parameter set as
 * detectors. The constructor fills the zone combo box and then sets its index, which runs
 * CbZone_SelectionChanged: that sets mZone and rebuilds a grid of green tiles, one per free
 * address. Clicks, Shift-clicks and the start/stop range buttons add or remove tiles in
 * mSelectionDetectors, and each change refreshes the button text through LanguageChanged. Apply,
 * or changing the zone and answering Yes, adds one Detector per selected tile to mZone. It stops
 * at the first failure and marks the parameters Dirty if at least one was added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;

namespace MD2400v3.Gui.Windows
{
    #region windowadddetector
    /// <summary>
    /// Interaktionslogik für WindowAddDetector.xaml
    /// </summary>
    public partial class WindowAddDetector : WindowBase
    {
        /// <summary>
        /// True while a Shift key is held. PreviewKeyDown sets it, and any key release clears it.
        /// </summary>
        private bool mShift;
        private Zone mZone;
        /// <summary>
        /// Anchor for a Shift range as (zone address, detector address). A plain click sets it, and
        /// any key release clears it, so a Shift-click only works after a plain click made while
        /// Shift is held or before Shift is pressed.
        /// </summary>
        private Tuple<int, int> mShiftFirst;
        private Tuple<int, int> mShiftLast;
        private Parameters mParameter;
        /// <summary>
        /// Selected tiles. Each Border's Tag is its detector address as a boxed int, and the count
        /// is shown on the apply button.
        /// </summary>
        private List<Border> mSelectionDetectors;

        #region constructor
        /// <summary>
        /// Initialisiert eine Instanz der WindowAddDetector-Klasse.
        /// </summary>
        /// <param name="parameters"></param>
        public WindowAddDetector(Parameters parameters): base(false, false, false)
        {
            InitializeComponent();
            this.mParameter = parameters;
            this.mSelectionDetectors = new List<Border>();
            this.mShift = false;
            this.mShiftFirst = null;
            this.mShiftLast = null;
            this.mZone = null;

            this.cbZone.DisplayMemberPath = "NumberName";
            foreach(Zone zone in mParameter.Zones)
            {
                this.cbZone.Items.Add(zone);
            }
            // The handler is attached before SelectedIndex is set, so selecting index 0 fires it,
            // which sets mZone and builds the first tile grid.
            this.cbZone.SelectionChanged += CbZone_SelectionChanged;
            this.cbZone.SelectedIndex = 0;
            PreviewKeyDown += WindowAddDetector_PreviewKeyDown;
            PreviewKeyUp += WindowAddDetector_PreviewKeyUp;
        }
        #endregion

        /// <summary>
        /// Wird beim Aktualisieren von Text aufgerufen.
        /// </summary>
        /// <param name="sender"></param>
        protected override void LanguageChanged(object sender)
        {
            base.Title = PcConfig.Instance.GetString("add_detectors_zone");
            this.lblZone.Content = PcConfig.Instance.GetString("zone");
            this.lblRange.Content = PcConfig.Instance.GetString("range");
            this.lblSelection.Content = PcConfig.Instance.GetString("selection");

            this.btnAddToSelectionText.Text = PcConfig.Instance.GetString("add_to_selection");
            this.btnRemoveFromSelectionText.Text = PcConfig.Instance.GetString("remove_from_selection");

            // Fills the count into the localized text. With 3 tiles selected, the button reports 3
            // detectors.
            this.btnApply.Content = string.Format(PcConfig.Instance.GetString("add_x_detectors"), this.mSelectionDetectors.Count);

            this.ttStart.Content = PcConfig.Instance.GetString("start_selection_tt");
            this.ttStop.Content = PcConfig.Instance.GetString("stop_selection_tt");
            this.ttAddSelection.Content = PcConfig.Instance.GetString("add_to_selection_tt");
            this.ttRemoveSelection.Content = PcConfig.Instance.GetString("remove_from_selection_tt");
        }

        #region keyboard
        private void WindowAddDetector_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Any key release, not only Shift, ends Shift mode and drops both range ends.
            this.mShift = false;
            this.mShiftFirst = null;
            this.mShiftLast = null;
        }

        private void WindowAddDetector_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Held Shift repeats KeyDown, and setting the flag again changes nothing.
            if(e.Key.Equals(Key.LeftShift) || e.Key.Equals(Key.RightShift))
            {
                if(!mShift)
                {
                    this.mShift = true;
                }
            }
        }
        #endregion

        #region selection

        /// <summary>
        /// Verwaltet die Selektion eines Melders.
        /// </summary>
        /// <param name="b"></param>
        /// <param name="addonly"></param>
        /// <param name="removeonly"></param>
        private void ManageSelection(Border b, bool addonly, bool removeonly)
        {
            // Toggles a tile. addonly stops a selected tile from being removed, removeonly stops
            // an unselected one from being added, and with both false it is a plain toggle.
            if (mSelectionDetectors.Contains(b))
            {
                if (addonly)
                {
                }
                else
                {
                    ManageSelectionDirect(b, false);
                }
            }
            else
            {
                if (removeonly)
                {
                }
                else
                {
                    ManageSelectionDirect(b, true);
                }
            }
        }

        /// <summary>
        /// Direktbetätigung.
        /// </summary>
        /// <param name="b"></param>
        /// <param name="add"></param>
        private void ManageSelectionDirect(Border b, bool add)
        {
            // Sets the tile to the requested state and does nothing if it is already there. This
            // keeps the list and the colours in step: dark green with white text when selected,
            // standard green with black text when not.
            if(add)
            {
                if(!mSelectionDetectors.Contains(b))
                {
                    mSelectionDetectors.Add(b);
                    b.Background = Constants.StandardDarkGreenBrush;
                    ((b.Child as Label).Foreground) = new SolidColorBrush(Colors.White);
                }
            }
            else
            {
                if (mSelectionDetectors.Contains(b))
                {
                    mSelectionDetectors.Remove(b);
                    b.Background = Constants.StandardGreenBrush;
                    ((b.Child as Label).Foreground) = new SolidColorBrush(Colors.Black);
                }
            }
        }
        #endregion

        #region cbindex
        private void CbZone_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A pending selection belongs to the previous zone. mZone is not yet reassigned here,
            // so Yes adds the tiles to the old zone, while No drops them.
            if(mSelectionDetectors.Count > 0)
            {
                bool success;
                MessageBoxResult result = MessageBox.Show(PcConfig.Instance.GetString("info_change_zone_add_detectors"), PcConfig.Instance.GetString("info"), MessageBoxButton.YesNo, MessageBoxImage.Information);
                if(result == MessageBoxResult.Yes)
                {
                    success = false;
                    foreach(Border b in mSelectionDetectors)
                    {
                        int adr = (int)b.Tag;
                        // Adds one detector per call and stops at the first failure, leaving the
                        // remaining tiles unadded. success stays true if an earlier tile was
                        // already added.
                        if (!mParameter.AddDetectors(mZone, new System.Collections.Generic.List<Detector>() { new Detector(mZone.Address, adr, false) }, false, false, false))
                        {
                            break;
                        }
                        else
                        {
                            success = true;
                        }
                    }
                    if(success)
                    {
                        this.mParameter.Dirty = true;
                    }
                }
            }

            // From here on, mZone is the newly chosen zone.
            this.mZone = this.cbZone.SelectedItem as Zone;

            List<int> freeAddress;
            freeAddress = new List<int>();
            // Checks addresses from 1 to 254 when Soteria is set, otherwise 1 to 126. Only
            // addresses that FreeValidAddress accepts get a tile.
            for(int i = 1; i <= (PcConfig.Instance.Soteria ? 254 : 126); i++)
            {
                if(mParameter.FreeValidAddress(mZone.Address, i, false))
                {
                    freeAddress.Add(i);
                }
            }

            // The selection is cleared whatever the answer above, since the old tiles are
            // discarded.
            this.mSelectionDetectors.Clear();
            this.pnlSelectDetectors.Children.Clear();
            // Lays tiles out in rows of up to 20, taking addresses from the front of the list. For
            // example, 45 free addresses give rows of 20, 20 and 5.
            while(freeAddress.Count > 0)
            {
                StackPanel panel = new StackPanel();
                panel.Orientation = Orientation.Horizontal;
                panel.Background = new SolidColorBrush(Colors.White);
                for (int i = 0; i < 20 && freeAddress.Count > 0; i++)
                {
                    Label label = new Label();
                    label.Content = freeAddress[0];
                    label.HorizontalContentAlignment = HorizontalAlignment.Center;
                    label.VerticalContentAlignment = VerticalAlignment.Center;
                    Border b = new Border();
                    b.BorderThickness = new Thickness(0.5);
                    b.CornerRadius = new CornerRadius(3);
                    b.BorderBrush = new SolidColorBrush(Colors.Black);
                    b.Background = Constants.StandardGreenBrush;
                    b.Width = 40;
                    b.Height = 25;
                    b.MouseDown += Border_MouseDown;
                    b.Margin = new Thickness(2);
                    // The address is stored in Tag and read back from there by every handler and
                    // by Apply.
                    b.Tag = freeAddress[0];
                    b.Child = label;
                    panel.Children.Add(b);
                    freeAddress.RemoveAt(0);
                }
                this.pnlSelectDetectors.Children.Add(panel);
            }
            // Refreshes the apply button, which now shows a count of zero.
            LanguageChanged(this); 
        }
        #endregion

        #region metodo
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            int zoneAddress = (this.cbZone.SelectedItem as Zone).Address;
            int detectorAddress = (int)((sender as Border).Tag as int?);
            // A plain click toggles the tile and makes it the anchor for a following Shift-click.
            if (!mShift)
            {
                this.mShiftFirst = Tuple.Create(zoneAddress, detectorAddress);
                ManageSelection((sender as Border), false, false);
                LanguageChanged(this);
            }
            else if (mShiftFirst != null)
            {
                this.mShiftLast = Tuple.Create(zoneAddress, detectorAddress);
                // The range is applied only when the anchor and the end tile were clicked in the
                // same zone.
                if (mShiftFirst.Item1 == mShiftLast.Item1)
                {
                    List<int> range = GeneralUtilities.GetRange(mShiftFirst.Item2, mShiftLast.Item2);
                    foreach(StackPanel p in this.pnlSelectDetectors.Children)
                    {
                        foreach(Border b in p.Children)
                        {
                            // Only addresses that have a tile can change, so occupied addresses
                            // inside the range are skipped.
                            int detectorModify = (int)(b.Tag as int?);
                            if (range.Contains(detectorModify))
                            {
                                bool anchorSelected = mSelectionDetectors.Exists(t => ((int)(t.Tag as int?)) == mShiftFirst.Item2);
                                // Every tile in the range takes the anchor tile's current state.
                                // The anchor is already toggled and keeps that state. E.g. anchor 5
                                // selected, shift-click 8: tiles 5 to 8 all end selected.
                                ManageSelectionDirect(b, anchorSelected);
                            }
                        }
                    }
                    LanguageChanged(this);
                }
            }
        }
        #endregion

        #region buttons
        private void tbStart_TextChanged(object sender, TextChangedEventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.Content = PcConfig.Instance.GetString("invalid_value");
            // Accepts 1 to 254 whatever the zone's address limit. It only restyles the box and
            // sets a tooltip, and it does not block the range buttons.
            bool valid = ValidationUtilities.ValidateNumber(tbStart.Text, 1, 254);
            this.tbStart.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            this.tbStart.ToolTip = valid ? null : tt;
        }

        private void tbStop_TextChanged(object sender, TextChangedEventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.Content = PcConfig.Instance.GetString("invalid_value");
            bool valid = ValidationUtilities.ValidateNumber(tbStop.Text, 1, 254);
            this.tbStop.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            this.tbStop.ToolTip = valid ? null : tt;
        }

        private void btnAddToSelection_Click(object sender, RoutedEventArgs e)
        {
            int start;
            int stop;
            // Both boxes must parse as integers, otherwise nothing changes. The validation styling
            // is not consulted here.
            if (int.TryParse(this.tbStart.Text, out start) && int.TryParse(this.tbStop.Text, out stop))
            {
                List<int> range = GeneralUtilities.GetRange(start, stop);
                foreach (StackPanel p in this.pnlSelectDetectors.Children)
                {
                    foreach (Border b in p.Children)
                    {
                        int detectorModify = (int)(b.Tag as int?);
                        if (range.Contains(detectorModify))
                        {
                            // Add-only, so tiles already selected in the range stay selected.
                            ManageSelection(b, true, false);
                        }
                    }
                }
            }
            LanguageChanged(this);
        }
        private void btnRemoveFromSelection_Click(object sender, RoutedEventArgs e)
        {
            int start;
            int stop;
            if (int.TryParse(this.tbStart.Text, out start) && int.TryParse(this.tbStop.Text, out stop))
            {
                List<int> range = GeneralUtilities.GetRange(start, stop);
                foreach (StackPanel p in this.pnlSelectDetectors.Children)
                {
                    foreach (Border b in p.Children)
                    {
                        int detectorModify = (int)(b.Tag as int?);
                        if (range.Contains(detectorModify))
                        {
                            // Remove-only, so unselected tiles in the range stay unselected.
                            ManageSelection(b, false, true);
                        }
                    }
                }
            }
            LanguageChanged(this);
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            bool success = false;
            // Adds the selected addresses to mZone one by one, and the first failure stops the
            // rest.
            foreach (Border b in this.mSelectionDetectors)
            {
                int adr = (int)b.Tag;
                if (!mParameter.AddDetectors(mZone, new System.Collections.Generic.List<Detector>() { new Detector(mZone.Address, adr, false) }, false, false, false))
                {
                    break;
                }
                else
                {
                    success = true;
                }
            }
            if (success)
            {
                this.mParameter.Dirty = true;
            }
            // The window closes whether or not every add succeeded, and no DialogResult is set.
            Close();
        }
        #endregion
    }
    #endregion
}
