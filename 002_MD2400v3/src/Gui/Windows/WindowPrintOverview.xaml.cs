/*
 * Builds a printable parameter report for the panel configuration held in PcConfig.Instance, shown
 * both as an on-screen preview and as paged print output. GetContent reads the section checkboxes
 * and turns the selected parts of the configuration into a flat list of WPF elements with fixed
 * heights. The parts are zones and detectors, detector counts, groups, levels, controls, general,
 * periphery, outputs, advanced, token and documentation data. ReloadContent puts a fresh list into
 * the bound preview collection whenever a checkbox or the grouping selection changes.
 * btnExport_Click calls GetContent again, scales the new elements and packs them into page panels
 * for PcConfig.Instance.PrintDocument, using those fixed heights to estimate how full a page is
 * before measuring it.
 */
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;
using MD2400v3.Gui.UserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowPrintOverview.xaml
    /// </summary>
    public partial class WindowPrintOverview : WindowBase
    {
        /// <summary>
        /// Preview list bound as icContent.ItemsSource; ReloadContent clears and refills this same
        /// instance, so the binding never has to be set again.
        /// </summary>
        private ObservableCollection<System.Windows.FrameworkElement> mContent;

        /// <summary>
        /// Wires the preview collection, the checkbox handlers and the grouping combo, then builds
        /// the first preview. InitializeComponent must run first because it creates every control
        /// used below. mContent and the combo's selection must be set before ReloadContent, because
        /// ReloadContent clears mContent and GetContent casts
        /// cbDetectorTypesSelection.SelectedItem.
        /// </summary>
        public WindowPrintOverview()
            : base(false, false, false)
        {
            this.InitializeComponent();

            mContent = new ObservableCollection<System.Windows.FrameworkElement>();
            // Binding before the first ReloadContent means each element added later shows up in
            // the preview as it is inserted.
            icContent.ItemsSource = mContent;

            // Every CheckBox that is a direct child of pnlSelection rebuilds the preview on both
            // Checked and Unchecked. Other child types are skipped, and checkboxes nested inside
            // other panels are not reached by this loop.
            foreach (System.Windows.UIElement element in pnlSelection.Children)
            {
                if (element is CheckBox)
                {
                    (element as CheckBox).Checked += CheckChanged;
                    (element as CheckBox).Unchecked += CheckChanged;
                }
            }

            // Grouping choices for the detector types section. The combo shows each entry's Name
            // through DisplayMemberPath, and GetContent passes the selected entry's Value to
            // GetDetectorCount.
            cbDetectorTypesSelection.ItemsSource = new System.Collections.Generic.List<NameValue<GroupingDetectorTypes>>
            {
                new NameValue<GroupingDetectorTypes>(GroupingDetectorTypes.CENTRAL, "central", true, true),
                new NameValue<GroupingDetectorTypes>(GroupingDetectorTypes.ZONE, "zone", true, true),
                new NameValue<GroupingDetectorTypes>(GroupingDetectorTypes.GROUP, "group", true, true)
            };
            cbDetectorTypesSelection.DisplayMemberPath = "Name";
            // Preselecting the first entry (CENTRAL) keeps SelectedItem non-null when GetContent
            // casts it and reads its Value.
            cbDetectorTypesSelection.SelectedIndex = 0;

            // Attached here so that toggling the masking option rebuilds the preview, and the
            // users list in the general section shows or hides codes at once.
            cbHideTechnicianCode.Checked += CheckChanged;
            cbHideTechnicianCode.Unchecked += CheckChanged;

            // This handler only enables or disables the grouping combo; see
            // cbDetectorTypes_Checked.
            cbDetectorTypes.Checked += cbDetectorTypes_Checked;
            cbDetectorTypes.Unchecked += cbDetectorTypes_Checked;

            // This handler only enables or disables the technician code option; see
            // cbGeneral_Checked.
            cbGeneral.Checked += cbGeneral_Checked;
            cbGeneral.Unchecked += cbGeneral_Checked;

            // Builds the initial preview from whatever checkbox states InitializeComponent left.
            this.ReloadContent();
        }

        /// <summary>
        /// Refreshes the window title, labels and checkbox captions from the localized strings in
        /// PcConfig.Instance. Preview elements built earlier keep the text they were built with
        /// until the next ReloadContent, because GetContent fetches its strings at build time.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            Title = PcConfig.Instance.GetString("parameter_docu");
            lblSelection.Content = PcConfig.Instance.GetString("selection");
            lblOptions.Content = PcConfig.Instance.GetString("options");
            lblFunction.Content = PcConfig.Instance.GetString("function");
            lblOverview.Content = PcConfig.Instance.GetString("overview");

            // Composite caption: the zones string, a slash, then the detectors string lowercased
            // with the current culture by ToLower.
            cbZonesDetectors.Content = string.Format("{0}/{1}", PcConfig.Instance.GetString("zones"), PcConfig.Instance.GetString("detectors").ToLower());
            cbDetectorTypes.Content = PcConfig.Instance.GetString("overview_types");
            cbGroups.Content = PcConfig.Instance.GetString("groups");
            cbLevels.Content = PcConfig.Instance.GetString("levels");
            cbControls.Content = PcConfig.Instance.GetString("controls");
            cbGeneral.Content = PcConfig.Instance.GetString("general");
            cbAdvanced.Content = PcConfig.Instance.GetString("advanced");
            cbPeriphery.Content = PcConfig.Instance.GetString("periphery");
            cbOutput.Content = PcConfig.Instance.GetString("output");
            cbToken.Content = PcConfig.Instance.GetString("token");
            cbDossier.Content = PcConfig.Instance.GetString("docu");
            // Caption joins the overview types string and the lowercased grouping string with " :
            // ".
            lblDetectorTypesSelection.Content = string.Format("{0} : {1}", PcConfig.Instance.GetString("overview_types"), PcConfig.Instance.GetString("grouping").ToLower());
            cbHideTechnicianCode.Content = PcConfig.Instance.GetString("hide_technician_code");
        }

        /// <summary>
        /// Replaces the preview contents with newly built elements. Clearing and re-adding keeps
        /// the same collection bound to icContent, and each GetContent call creates new instances,
        /// so no element is carried over from the previous preview.
        /// </summary>
        private void ReloadContent()
        {
            mContent.Clear();

            foreach (System.Windows.FrameworkElement element in this.GetContent())
            {
                mContent.Add(element);
            }
        }

        /// <summary>
        /// Builds a two-column label/value row. The left TextBlock has the fixed width leftSize and
        /// wraps; the right one takes the value. The row is 20 high per line, so callers pass the
        /// line count of a multi-line value, e.g. a value of three lines gives a 60 high row.
        /// btnExport_Click relies on this explicit height when paging.
        /// </summary>
        private System.Windows.Controls.StackPanel GetPanelValues(string left, int leftSize, string right, int line_count = 1)
        {
            // A count of zero, as from an empty contacts list, is raised to one, so the row keeps
            // a 20 high slot instead of collapsing to zero height.
            if (line_count == 0)
            {
                line_count = 1;
            }
            System.Windows.Controls.TextBlock tbLeft = new System.Windows.Controls.TextBlock();
            tbLeft.TextWrapping = System.Windows.TextWrapping.Wrap;
            tbLeft.Width = leftSize;
            tbLeft.Text = left;
            System.Windows.Controls.TextBlock tbRight = new System.Windows.Controls.TextBlock();
            tbRight.Text = right;
            System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel();
            panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            panel.Height = line_count * 20;
            panel.Children.Add(tbLeft);
            panel.Children.Add(tbRight);

            return panel;
        }

        /// <summary>
        /// Three-column variant with fixed widths for the left and middle cells and a single 20
        /// high line. The token repeat-function rows use it, with the right cell carrying the
        /// broadcast marker.
        /// </summary>
        private System.Windows.Controls.StackPanel GetPanelValues(string left, int leftSize, string middle, int middleSize, string right)
        {
            System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel();
            panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            panel.Height = 20;
            System.Windows.Controls.TextBlock tbLeft = new System.Windows.Controls.TextBlock();
            tbLeft.Width = leftSize;
            tbLeft.Text = left;
            System.Windows.Controls.TextBlock tbMiddle = new System.Windows.Controls.TextBlock();
            tbMiddle.Width = middleSize;
            tbMiddle.Text = middle;
            System.Windows.Controls.TextBlock tbRight = new System.Windows.Controls.TextBlock();
            tbRight.Text = right;
            panel.Children.Add(tbLeft);
            panel.Children.Add(tbMiddle);
            panel.Children.Add(tbRight);

            return panel;
        }

        /// <summary>
        /// Builds the report as a flat list, one section after another in a fixed order. A section
        /// is added only when its checkbox is exactly true; a null IsChecked counts as off. Most
        /// sections share a pattern: a demi-bold underlined title 25 high, an optional 20 high
        /// column header and 1 high separator, then fixed-height rows whose column widths repeat
        /// the header's so the columns line up. All data is read live from PcConfig.Instance, so
        /// each call reflects the current configuration and language.
        /// </summary>
        private List<System.Windows.FrameworkElement> GetContent()
        {
            List<System.Windows.FrameworkElement> content = new List<System.Windows.FrameworkElement>();

            // For each zone the section adds its title, an attribute line, a heading with its
            // detector count, the detector table header, and one row per detector whose Zone
            // equals the zone's Address.
            if (cbZonesDetectors.IsChecked == true)
            {
                foreach (Zone zone in PcConfig.Instance.Parameters.Zones)
                {
                    // The zone title uses NumberName and is set apart by bold weight and
                    // underline.
                    content.Add(new System.Windows.Controls.TextBlock { Text = zone.NumberName, TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });
                    // Attribute line: the resistance as Zone.Resistance prints itself, then
                    // localized yes or no for line fault and for sprinkler.
                    content.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0} = {1}, {2} = {3}, {4} = {5}"
                        , PcConfig.Instance.GetString("resistance"), zone.Resistance
                        , PcConfig.Instance.GetString("line_fault"), PcConfig.Instance.GetString(zone.LineFault ? "yes" : "no")
                        , PcConfig.Instance.GetString("sprinkler"), PcConfig.Instance.GetString(zone.Sprinkler ? "yes" : "no")), Height = 20 });

                    // The bracketed count uses the same Zone == Address filter as the rows below,
                    // so it always matches the rows printed, e.g. a zone with four detectors shows
                    // [4] followed by four rows.
                    content.Add(new System.Windows.Controls.TextBlock { Margin = new System.Windows.Thickness(0, 0, 5, 0), Text = string.Format("{0} [{1}]", PcConfig.Instance.GetString("detectors"), PcConfig.Instance.Parameters.Detectors.FindAll(d => d.Zone == zone.Address).Count), TextDecorations = System.Windows.TextDecorations.Underline, Height = 25 });
                    System.Windows.Controls.StackPanel headerZonesDetectors = new System.Windows.Controls.StackPanel();
                    headerZonesDetectors.Height = 20;
                    headerZonesDetectors.Orientation = System.Windows.Controls.Orientation.Horizontal;

                    // The column widths 35, 275, 275, 200, 50, 50, 50, 50 and 60 are repeated in
                    // each detector row below; change them in both places to keep the columns
                    // aligned.
                    headerZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("number_short"), Width = 35 });
                    headerZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("name"), Width = 275 });
                    headerZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("type"), Width = 275 });
                    headerZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("behaviour"), Width = 200 });
                    headerZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("control_short"), Width = 50 });
                    headerZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("group"), Width = 50 });
                    headerZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("level_short"), Width = 50 });
                    headerZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("scans_short"), Width = 50 });
                    headerZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("evacuation_intervention_short"), Width = 60 });
                    content.Add(headerZonesDetectors);
                    content.Add(new System.Windows.Controls.Separator { Height = 1 });

                    foreach (Detector detector in PcConfig.Instance.Parameters.Detectors.FindAll(d => d.Zone == zone.Address))
                    {
                        System.Windows.Controls.StackPanel rowZonesDetectors = new System.Windows.Controls.StackPanel();
                        rowZonesDetectors.Height = 20;
                        rowZonesDetectors.Orientation = System.Windows.Controls.Orientation.Horizontal;

                        // Every cell of an inactive detector is drawn blue and every cell of an
                        // active one black, so the whole row shows the detector's Active state.
                        rowZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", detector.Address), Width = 35, Foreground = new System.Windows.Media.SolidColorBrush(detector.Active ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.Blue) });
                        rowZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", detector.Name), Width = 275, Foreground = new System.Windows.Media.SolidColorBrush(detector.Active ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.Blue) });
                        rowZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", detector.Type.Name), Width = 275, Foreground = new System.Windows.Media.SolidColorBrush(detector.Active ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.Blue) });
                        // The behaviour column shows the Name of the first
                        // PcConfig.Instance.Behaviour entry whose Value equals the detector's
                        // Behaviour.
                        rowZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", PcConfig.Instance.Behaviour.Find(db => db.Value == detector.Behaviour).Name), Width = 200, Foreground = new System.Windows.Media.SolidColorBrush(detector.Active ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.Blue) });
                        rowZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", detector.Control), Width = 50, Foreground = new System.Windows.Media.SolidColorBrush(detector.Active ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.Blue) });
                        rowZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", detector.Group), Width = 50, Foreground = new System.Windows.Media.SolidColorBrush(detector.Active ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.Blue) });
                        rowZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", detector.Level), Width = 50, Foreground = new System.Windows.Media.SolidColorBrush(detector.Active ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.Blue) });
                        rowZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", detector.Scans), Width = 50, Foreground = new System.Windows.Media.SolidColorBrush(detector.Active ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.Blue) });
                        rowZonesDetectors.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", detector.EvacuationIntervention), Width = 60, Foreground = new System.Windows.Media.SolidColorBrush(detector.Active ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.Blue) });

                        content.Add(rowZonesDetectors);
                    }

                    // Only a zone with detectors gets the 10 bottom margin on its last row. For a
                    // zone without detectors the last element is the table separator, which is
                    // left as it is.
                    if (PcConfig.Instance.Parameters.Detectors.FindAll(d => d.Zone == zone.Address).Count > 0)
                    {
                        content.Last().Margin = new System.Windows.Thickness(0, 0, 0, 10);
                    }
                }
            }

            // Detector counts per type, grouped by the option chosen in cbDetectorTypesSelection.
            // Each tuple from GetDetectorCount gives a subtitle in Item1 and a map from detector
            // type to count in Item2, and each tuple is printed as a small two-column table.
            if (cbDetectorTypes.IsChecked == true)
            {
                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("overview_types"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });
                // SelectedItem is cast with as; a null result would fail on .Value, which the
                // constructor avoids by preselecting index 0.
                foreach (Tuple<string, Dictionary<MisaVia.Detector.DetectorType, int>> tuple in PcConfig.Instance.Parameters.GetDetectorCount((cbDetectorTypesSelection.SelectedItem as NameValue<GroupingDetectorTypes>).Value))
                {
                    content.Add(new System.Windows.Controls.TextBlock { Text = tuple.Item1, TextDecorations = System.Windows.TextDecorations.Underline, Height = 20 });
                    System.Windows.Controls.StackPanel header = new System.Windows.Controls.StackPanel();
                    header.Height = 20;
                    header.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    header.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("type"), Width = 380 });
                    header.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("detectors_on_zone"), Width = 250 });
                    content.Add(header);
                    content.Add(new System.Windows.Controls.Separator { Height = 1 });

                    // One row per type in the dictionary, in the dictionary's enumeration order;
                    // the type's Name goes on the left and its count on the right.
                    foreach (KeyValuePair<MisaVia.Detector.DetectorType, int> pair in tuple.Item2)
                    {
                        System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel();
                        panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                        panel.Height = 20;
                        panel.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", pair.Key.Name), Width = 380 });
                        panel.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", pair.Value), Width = 250 });
                        content.Add(panel);
                    }

                    // Spaces each grouping block from the next. With an empty dictionary this
                    // margin lands on the block's separator.
                    content.Last().Margin = new System.Windows.Thickness(0, 0, 0, 5);
                }
                // Sets the section's closing margin on whatever is last now: the last element of
                // the final grouping, or the section title when GetDetectorCount returned no
                // tuples.
                content.Last().Margin = new System.Windows.Thickness(0, 0, 0, 5);
            }

            // Skipped entirely when there are no groups, which also ensures that content.Last() at
            // the end of the section is a group row.
            if (cbGroups.IsChecked == true && PcConfig.Instance.Parameters.Groups.Count > 0)
            {
                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("groups"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });
                System.Windows.Controls.StackPanel headerGroups = new System.Windows.Controls.StackPanel();
                headerGroups.Height = 20;
                headerGroups.Orientation = System.Windows.Controls.Orientation.Horizontal;
                headerGroups.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("number_short"), Width = 50 });
                headerGroups.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("name"), Width = 380 });
                headerGroups.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("control"), Width = 100 });
                headerGroups.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("evacuation_delayed_accepted"), Width = 200 });
                content.Add(headerGroups);
                content.Add(new System.Windows.Controls.Separator { Height = 1 });

                foreach (Group group in PcConfig.Instance.Parameters.Groups)
                {
                    System.Windows.Controls.StackPanel rowGroups = new System.Windows.Controls.StackPanel();
                    rowGroups.Height = 20;
                    rowGroups.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    rowGroups.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", group.Number), Width = 50 });
                    rowGroups.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", group.Name), Width = 380 });
                    // The control column prints group.Control as its raw value, not a looked-up
                    // name.
                    rowGroups.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", group.Control), Width = 100 });
                    // EvacDelayed is compared with true, so any other value prints the localized
                    // no.
                    rowGroups.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", PcConfig.Instance.GetString(group.EvacDelayed == true ? "yes" : "no")), Width = 150 });

                    content.Add(rowGroups);
                }
                // Closing margin on the last group row.
                content.Last().Margin = new System.Windows.Thickness(0, 0, 0, 10);
            }

            // Levels table, also skipped when the list is empty. Each of the six range columns is
            // 100 wide to match the header and shows the range's own string form.
            if (cbLevels.IsChecked == true && PcConfig.Instance.Parameters.Levels.Count > 0)
            {
                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("levels"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });
                System.Windows.Controls.StackPanel headerLevels = new System.Windows.Controls.StackPanel();
                headerLevels.Orientation = System.Windows.Controls.Orientation.Horizontal;
                headerLevels.Height = 20;
                headerLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("number_short"), Width = 50 });
                headerLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("name"), Width = 380 });
                headerLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("open"), Width = 100 });
                headerLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("rest"), Width = 100 });
                headerLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("prealarm"), Width = 100 });
                headerLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("alarm_1"), Width = 100 });
                headerLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("alarm_2"), Width = 100 });
                headerLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("shortcircuit"), Width = 100 });
                content.Add(headerLevels);
                content.Add(new System.Windows.Controls.Separator { Height = 1 });

                foreach (DetectorLevel level in PcConfig.Instance.Parameters.Levels)
                {
                    System.Windows.Controls.StackPanel rowLevels = new System.Windows.Controls.StackPanel();
                    rowLevels.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    rowLevels.Height = 20;
                    rowLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", level.Number), Width = 50 });
                    rowLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", level.Name), Width = 380 });
                    rowLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", level.OpenRange), Width = 100 });
                    rowLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", level.RestRange), Width = 100 });
                    rowLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", level.PreAlarmRange), Width = 100 });
                    rowLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", level.Alarm1Range), Width = 100 });
                    rowLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", level.Alarm2Range), Width = 100 });
                    rowLevels.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", level.ShortRange), Width = 100 });

                    content.Add(rowLevels);
                }
                // Closing margin on the last level row.
                content.Last().Margin = new System.Windows.Thickness(0, 0, 0, 10);
            }

            // Controls section, shown only when at least one control line exists. Each control
            // value gets a titled block: a flag legend, then one row per control line assigned to
            // that control, showing flag dots, the module name and, for the 16-relay and internal
            // modules, the configured outputs.
            if (cbControls.IsChecked == true && PcConfig.Instance.Parameters.ControlLines.Count > 0)
            {
                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("controls"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });

                // GetControlValues returns name/value pairs. The first entry is removed here and
                // gets no block; the others are printed in the order returned.
                List<NameValue<int>> lstControl = PcConfig.Instance.Parameters.GetControlValues();
                lstControl.RemoveAt(0);
                foreach (NameValue<int> control in lstControl)
                {
                    // Block title for one control value, using the pair's Name.
                    content.Add(new System.Windows.Controls.TextBlock { Margin = new System.Windows.Thickness(0, 0, 5, 0), Text = control.Name, TextDecorations = System.Windows.TextDecorations.Underline, Height = 25 });

                    // The legend is bound to this collection before any flag is known.
                    // ControlFlagGui entries are added while the lines are scanned below, and
                    // being an ObservableCollection, the legend picks them up.
                    ObservableCollection<ControlFlagGui> list = new ObservableCollection<ControlFlagGui>();
                    UserControlControlFlags flags = new UserControlControlFlags();
                    flags.ItemsSource = list;
                    // A fixed height is needed because btnExport_Click pages by each element's
                    // Height property.
                    flags.Height = 145;
                    flags.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    content.Add(flags);

                    // All lines of this control. Which dot columns appear is decided across this
                    // whole set, not per line, so every row of the block has the same columns.
                    List<ControlLine> lines = PcConfig.Instance.Parameters.ControlLines.FindAll(l => l.Control == control.Value);
                    foreach (ControlLine line in lines)
                    {
                        System.Windows.Controls.StackPanel rowControls = new System.Windows.Controls.StackPanel();
                        rowControls.Orientation = System.Windows.Controls.Orientation.Horizontal;
                        // Rows are 50 high to hold the flag dots, the module name and the output
                        // chips.
                        rowControls.Height = 50;

                        List<ControlFlag> flagss = PcConfig.Instance.ControlFlags;
                        // Walks the global flag list in its stored order, which fixes the
                        // left-to-right order of the dots. A flag with Index -1 is not tested
                        // itself; it gets a transparent placeholder dot and a legend entry when
                        // another flag of the same Group with a real index is set on any line of
                        // this control. A flag with a real index gets a dot when at least one line
                        // has it, e.g. if only L1 of L1 and L2 has flag 2, both rows get a flag 2
                        // dot, black on L1 and white on L2.
                        foreach (ControlFlag flag in flagss)
                        {
                            ControlFlagGui flagGui = new ControlFlagGui(flag);
                            if (flag.Index == -1)
                            {
                                // Same test as the else-if branch below, applied to the other
                                // members of this flag's Group.
                                if (flagss.Exists(fl => fl.Index != -1 && fl.Group == flag.Group && lines.Exists(l => MisaVia.Utils.CheckBit(l.Flags, fl.Index))))
                                {
                                    System.Windows.Controls.Border br = new System.Windows.Controls.Border();
                                    br.Width = 15;
                                    br.Height = 15;
                                    br.Margin = new System.Windows.Thickness(1.5);
                                    br.CornerRadius = new System.Windows.CornerRadius(20);
                                    br.BorderThickness = new System.Windows.Thickness(1);
                                    br.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
                                    br.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);

                                    rowControls.Children.Add(br);

                                    // Legend entries are compared by their Flag, so a flag is
                                    // listed once per block even though this loop runs for every
                                    // line.
                                    if (!list.Any(fl => fl.Flag == flag))
                                    {
                                        list.Add(flagGui);
                                    }
                                }
                            }
                            else if (lines.Exists(l => MisaVia.Utils.CheckBit(l.Flags, flag.Index)))
                            {
                                // The first line that meets this flag creates its legend entry;
                                // later lines reuse that entry, so every dot for a flag refers to
                                // one legend object.
                                if (!list.Any(fl => fl.Flag == flag))
                                {
                                    list.Add(flagGui);
                                }
                                else
                                {
                                    flagGui = list.FirstOrDefault(fl => fl.Flag == flag);
                                }

                                System.Windows.Controls.Border br = new System.Windows.Controls.Border();
                                // Tag holds the legend entry for the flag this dot stands for.
                                br.Tag = flagGui;
                                br.Width = 15;
                                br.Height = 15;
                                br.Margin = new System.Windows.Thickness(1.5);
                                // A corner radius larger than half of the 15 size turns the border
                                // into a circle.
                                br.CornerRadius = new System.Windows.CornerRadius(20);
                                br.BorderThickness = new System.Windows.Thickness(1);
                                br.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
                                // Filled black only when this line has the flag itself, white when
                                // another line of the block has it but this one does not.
                                br.Background = new System.Windows.Media.SolidColorBrush(Utils.CheckBit(line.Flags, flag.Index) == true ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.White);

                                rowControls.Children.Add(br);
                            }
                        }

                        System.Windows.Controls.TextBlock name = new System.Windows.Controls.TextBlock();
                        name.Margin = new System.Windows.Thickness(10, 0, 10, 0);
                        name.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        name.TextAlignment = System.Windows.TextAlignment.Center;
                        // Centered module description from Parameters.GetModuleName for this
                        // line's central, module, zone and address.
                        name.Text = PcConfig.Instance.Parameters.GetModuleName(line.Central, line.Module, line.Zone, line.Address, true);
                        rowControls.Children.Add(name);

                        // Output chips go into a 550 wide WrapPanel, which moves chips to a new
                        // line when they do not fit across.
                        System.Windows.Controls.WrapPanel panel = new System.Windows.Controls.WrapPanel();
                        panel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        panel.Width = 550;
                        panel.Orientation = System.Windows.Controls.Orientation.Horizontal;

                        // For the 16-relay module each entry of line.Values becomes a chip
                        // numbered from 1, while Values and TimerValues are indexed from 0. Only
                        // values matching one of the seven handled cases set add and are shown;
                        // any other value produces no chip, so the printed numbers can have gaps.
                        if (line.Module == MisaVia.Protocol.ControlModuleV3.CONTROL_MODULE_RELAIS_16)
                        {
                            for (int i = 1; i <= line.Values.Count; i++)
                            {
                                bool add = false;

                                System.Windows.Controls.StackPanel stackPanel = new System.Windows.Controls.StackPanel();
                                stackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;

                                // Each chip is a 70 by 20 rounded border holding the relay number,
                                // its state icon and the timer text.
                                System.Windows.Controls.TextBlock value = new System.Windows.Controls.TextBlock();
                                value.Text = i.ToString();
                                value.Width = 25;
                                value.Height = 20;
                                value.TextAlignment = System.Windows.TextAlignment.Center;

                                System.Windows.Controls.TextBlock timer = new System.Windows.Controls.TextBlock();
                                timer.Text = string.Empty;
                                timer.Width = 25;
                                timer.Height = 20;

                                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                                image.Margin = new System.Windows.Thickness(1);
                                System.Windows.Media.RenderOptions.SetBitmapScalingMode(image, System.Windows.Media.BitmapScalingMode.HighQuality);

                                System.Windows.Controls.Border border = new System.Windows.Controls.Border();
                                border.CornerRadius = new System.Windows.CornerRadius(3);
                                border.BorderThickness = new System.Windows.Thickness(1);
                                border.Margin = new System.Windows.Thickness(2);
                                // Relay 16 of the module at address 1 uses
                                // Constants.RelayFailSafeBrush; every other chip uses
                                // Constants.StandardLightGreenBrush.
                                border.Background = line.Address == 1 && i == 16 ? Constants.RelayFailSafeBrush : Constants.StandardLightGreenBrush;
                                border.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
                                border.Width = 70;
                                border.Height = 20;

                                stackPanel.Children.Add(value);
                                stackPanel.Children.Add(image);
                                stackPanel.Children.Add(timer);

                                border.Child = stackPanel;

                                switch (line.Values[i - 1])
                                {
                                    case MisaVia.Protocol.ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU:
                                        image.Source = PcConfig.Instance.GetIcon("relay_off.ico");
                                        add = true;
                                        break;
                                    case MisaVia.Protocol.ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:
                                        image.Source = PcConfig.Instance.GetIcon("relay_on.ico");
                                        add = true;
                                        break;
                                    case MisaVia.Protocol.ControlRelayValueV3.CONTROL_RELAY_PULSE:
                                        image.Source = PcConfig.Instance.GetIcon("pulse.ico");
                                        add = true;
                                        break;
                                    case MisaVia.Protocol.ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_OFF:
                                        image.Source = PcConfig.Instance.GetIcon("timer_off.ico");
                                        // Minute timers divide the stored value by 60 before the m
                                        // suffix, e.g. 300 prints as 5m; second timers print the
                                        // stored value as is, e.g. 45s.
                                        timer.Text = string.Format("{0}m", line.TimerValues[i - 1] / 60);
                                        add = true;
                                        break;
                                    case MisaVia.Protocol.ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_OFF:
                                        image.Source = PcConfig.Instance.GetIcon("timer_off.ico");
                                        timer.Text = string.Format("{0}s", line.TimerValues[i - 1]);
                                        add = true;
                                        break;
                                    case MisaVia.Protocol.ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_ON:
                                        image.Source = PcConfig.Instance.GetIcon("timer_on.ico");
                                        timer.Text = string.Format("{0}m", line.TimerValues[i - 1] / 60);
                                        add = true;
                                        break;
                                    case MisaVia.Protocol.ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_ON:
                                        image.Source = PcConfig.Instance.GetIcon("timer_on.ico");
                                        timer.Text = string.Format("{0}s", line.TimerValues[i - 1]);
                                        add = true;
                                        break;
                                }

                                // Chips for unhandled values are built but never added to the
                                // panel.
                                if (add == true)
                                {
                                    panel.Children.Add(border);
                                }
                            }
                        }
                        else if (line.Module == MisaVia.Protocol.ControlModuleV3.Intern1 || line.Module == MisaVia.Protocol.ControlModuleV3.Intern2)
                        {
                            // Internal modules Intern1 and Intern2 show one icon and text, taken
                            // from Values[0] only. Values outside the two handled cases leave the
                            // image without a source and the text empty, but both are still added.
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                            image.Width = 15;
                            image.Height = 15;
                            image.Margin = new System.Windows.Thickness(2);
                            System.Windows.Media.RenderOptions.SetBitmapScalingMode(image, System.Windows.Media.BitmapScalingMode.HighQuality);

                            System.Windows.Controls.TextBlock value = new System.Windows.Controls.TextBlock();
                            value.Text = string.Empty;
                            value.Height = 20;

                            switch (line.Values[0])
                            {
                                case MisaVia.Protocol.ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU:
                                    image.Source = PcConfig.Instance.GetIcon("sounder_on.ico");
                                    value.Text = PcConfig.Instance.GetString("continuous");
                                    break;
                                case MisaVia.Protocol.ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:
                                    image.Source = PcConfig.Instance.GetIcon("sounder_pulse.ico");
                                    value.Text = PcConfig.Instance.GetString("pulse");
                                    break;
                            }

                            panel.Children.Add(image);
                            panel.Children.Add(value);
                        }

                        rowControls.Children.Add(panel);
                        // The row is added only after all its parts are built, so within a block
                        // the legend comes first and the rows follow in line order.
                        content.Add(rowControls);
                    }
                }
            }

            // General options as label/value rows with a 200 wide label column, followed by the
            // users and evacuation blocks.
            if (cbGeneral.IsChecked == true)
            {
                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("general"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });

                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("options"), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20 });
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("central_name"), 200, PcConfig.Instance.Parameters.General.CentralName));
                // The central version is listed only when it is non-zero, with one decimal in the
                // invariant culture, e.g. a value of 3 prints as 3.0 whatever the UI language.
                if (PcConfig.Instance.Parameters.VersionCentral != 0 )
                {
                    content.Add(this.GetPanelValues(PcConfig.Instance.GetString("central_version"), 200, PcConfig.Instance.Parameters.VersionCentral.ToString("0.0", CultureInfo.InvariantCulture)));
                }
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("serial_number"), 200, PcConfig.Instance.Parameters.General.SerialNumber));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("project_name"), 200, PcConfig.Instance.Parameters.General.ProjectName));
                // The control setting is printed through Parameters.GetControlName rather than as
                // its raw value.
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("control"), 200, PcConfig.Instance.Parameters.GetControlName(PcConfig.Instance.Parameters.General.Control)));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("backbeep"), 200, PcConfig.Instance.GetString(PcConfig.Instance.Parameters.General.Backbeep ? "yes" : "no")));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("winter_summer"), 200, PcConfig.Instance.GetString(PcConfig.Instance.Parameters.General.WinterSummer ? "yes" : "no")));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("auto_reset_faults"), 200, PcConfig.Instance.GetString(PcConfig.Instance.Parameters.General.AutomaticReset ? "yes" : "no")));

                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("users"), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20 });
                StringBuilder sb = new StringBuilder();
                // Users are joined into one multi-line TextBlock, one user per line as name :
                // [code]. When cbHideTechnicianCode is checked, the code of any user for whom
                // CheckBit reports Rights flag 1 is replaced with six asterisks; the name is still
                // printed.
                foreach (User user in PcConfig.Instance.Parameters.General.Users)
                {
                    sb.Append(
                        string.Format("{0} : [{1}]"
                            , user.Name
                            , (cbHideTechnicianCode.IsChecked == true && Utils.CheckBit(user.Rights, 1) == true) ? "******" : user.Code));

                    // A newline goes between users but not after the last one, judged by the
                    // user's position from IndexOf.
                    if (PcConfig.Instance.Parameters.General.Users.IndexOf(user) < PcConfig.Instance.Parameters.General.Users.Count - 1)
                    {
                        sb.Append(Environment.NewLine);
                    }
                }
                // Height is 20 per user to match the line count, e.g. three users give 60; with no
                // users the block is 0 high.
                content.Add(new System.Windows.Controls.TextBlock { Text = sb.ToString(), Height = 20 * PcConfig.Instance.Parameters.General.Users.Count });

                content.Add(new System.Windows.Controls.TextBlock { Margin = new System.Windows.Thickness(0, 5, 0, 0), Text = PcConfig.Instance.GetString("evacuation"), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20 });
                // Direct evacuation prints yes or no, and when it is on appends the switch time as
                // [hour:minute], e.g. yes [18:30].
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("evacuation_direct"), 200, string.Format("{0}{1}", PcConfig.Instance.GetString(PcConfig.Instance.Parameters.General.SwitchEvacuationDirect ? "yes" : "no")
                    , PcConfig.Instance.Parameters.General.SwitchEvacuationDirect ? string.Format(" [{0}:{1}]", PcConfig.Instance.Parameters.General.SwitchEvacuationHour, PcConfig.Instance.Parameters.General.SwitchEvacuationMinute) : string.Empty)));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("evacuation_reaction_time"), 200, PcConfig.Instance.Parameters.General.EvacuationReaction.ToString()));

                // Closing margin on the reaction time row.
                content.Last().Margin = new System.Windows.Thickness(0, 0, 0, 10);
            }

            // Periphery table: one row per zone first, then one row per entry of
            // General.Periphery, with a separator between them only when both lists have entries.
            // Each row shows number and name and, when AskPeriphery is present, a version state
            // icon from PeripheryVersionImageConvertor followed by the VersionGUI text.
            if (cbPeriphery.IsChecked == true)
            {
                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("periphery"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });
                System.Windows.Controls.StackPanel headerPeriphery = new System.Windows.Controls.StackPanel();
                headerPeriphery.Height = 20;
                headerPeriphery.Orientation = System.Windows.Controls.Orientation.Horizontal;
                headerPeriphery.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("number_short"), Width = 50 });
                headerPeriphery.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("name"), Width = 400 });
                headerPeriphery.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("version"), Width = 50 });
                content.Add(headerPeriphery);
                content.Add(new System.Windows.Controls.Separator { Height = 1 });

                foreach (Zone z in PcConfig.Instance.Parameters.Zones)
                {
                    System.Windows.Controls.StackPanel rowPeriphery = new System.Windows.Controls.StackPanel();
                    rowPeriphery.Height = 20;
                    rowPeriphery.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    // Zone rows use the zone's Address as their number; the General.Periphery rows
                    // below use DisplayNumber and DisplayName instead.
                    rowPeriphery.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", z.Address), Width = 50 });
                    rowPeriphery.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", z.Name), Width = 400, TextWrapping = System.Windows.TextWrapping.Wrap });

                    if (z.AskPeriphery != null)
                    {
                        System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                        image.Width = 16;
                        image.Height = 16;
                        image.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        image.Margin = new System.Windows.Thickness(0, 1, 5, 0);
                        image.Source = MD2400v3.Gui.Convertor.PeripheryVersionImageConvertor.ConvertStateToImage(z.AskPeriphery.VersionState);
                        System.Windows.Media.RenderOptions.SetBitmapScalingMode(image, System.Windows.Media.BitmapScalingMode.HighQuality);
                        rowPeriphery.Children.Add(image);
                    }
                    // Without AskPeriphery no icon is added and the version cell is empty.
                    rowPeriphery.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", z.AskPeriphery != null ? z.AskPeriphery.VersionGUI : string.Empty), Width = 50 });

                    content.Add(rowPeriphery);
                }

                // Separates the zone rows from the General.Periphery rows.
                if (PcConfig.Instance.Parameters.Zones.Count > 0 && PcConfig.Instance.Parameters.General.Periphery.Count > 0)
                {
                    content.Add(new System.Windows.Controls.Separator { Height = 1 });
                }

                foreach (Data.Parameters.Periphery periphery in PcConfig.Instance.Parameters.General.Periphery)
                {
                    System.Windows.Controls.StackPanel rowPeriphery = new System.Windows.Controls.StackPanel();
                    rowPeriphery.Height = 20;
                    rowPeriphery.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    rowPeriphery.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", periphery.DisplayNumber), Width = 50 });
                    rowPeriphery.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", periphery.DisplayName), Width = 400, TextWrapping = System.Windows.TextWrapping.Wrap });

                    if (periphery.AskPeriphery != null)
                    {
                        System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                        image.Width = 16;
                        image.Height = 16;
                        image.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        image.Margin = new System.Windows.Thickness(0, 1, 5, 0);
                        image.Source = MD2400v3.Gui.Convertor.PeripheryVersionImageConvertor.ConvertStateToImage(periphery.AskPeriphery.VersionState);
                        System.Windows.Media.RenderOptions.SetBitmapScalingMode(image, System.Windows.Media.BitmapScalingMode.HighQuality);
                        rowPeriphery.Children.Add(image);
                    }
                    rowPeriphery.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", periphery.AskPeriphery != null ? periphery.AskPeriphery.VersionGUI : string.Empty), Width = 100 });

                    content.Add(rowPeriphery);
                }

                // With no zones and no periphery entries, the closing margin goes on the header
                // separator.
                content.Last().Margin = new System.Windows.Thickness(0, 0, 0, 10);
            }

            // Output section, shown when there are stored action values or at least one detector
            // type lists RELAY_COMMON or Intern1 among its ControlModulesV3.
            if (cbOutput.IsChecked == true)
            {
                if (PcConfig.Instance.Parameters.Blob.ActionValues.Count > 0 || PcConfig.Instance.Parameters.Detectors.Exists(d => d.Type.ControlModulesV3.Contains(MisaVia.Protocol.ControlModuleV3.RELAY_COMMON) || d.Type.ControlModulesV3.Contains(MisaVia.Protocol.ControlModuleV3.Intern1)))
                {
                    content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("output"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });
                    System.Windows.Controls.StackPanel headerOutput = new System.Windows.Controls.StackPanel();
                    headerOutput.Height = 20;
                    headerOutput.Orientation = System.Windows.Controls.Orientation.Horizontal;
                    headerOutput.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("module"), Width = 200 });
                    headerOutput.Children.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("name"), Width = 400 });
                    content.Add(headerOutput);
                    content.Add(new System.Windows.Controls.Separator { Height = 1 });

                    // Add relays
                    List<ActionValue> _actionValueRelay = PcConfig.Instance.Parameters.Blob.ActionValues.FindAll(av => av.Central == PcConfig.Instance.Parameters.Token.CentralNumber && av.Module == MisaVia.Protocol.ControlModuleV3.CONTROL_MODULE_RELAIS_16);
                    // Only stored action values of this central (Central equal to
                    // Token.CentralNumber) on the 16-relay module are taken. They are ordered by
                    // Address, then by Relay, e.g. (2,1), (1,5), (1,2) print as (1,2), (1,5),
                    // (2,1).
                    _actionValueRelay.Sort(delegate (ActionValue x, ActionValue y) { int a = x.Address.CompareTo(y.Address); if (a == 0) { return x.Relay.CompareTo(y.Relay); } return a; });
                    foreach (ActionValue av in _actionValueRelay)
                    {
                        System.Windows.Controls.StackPanel row = new System.Windows.Controls.StackPanel();
                        row.Height = 20;
                        row.Orientation = System.Windows.Controls.Orientation.Horizontal;
                        row.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", av.GetFullModule()), Width = 200 });
                        row.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", av.GetFullName()), Width = 400 });

                        content.Add(row);
                    }

                    // Add sounders
                    List<ActionValue> _actionValueSounder = new List<ActionValue>();
                    // Sounder rows come from three sources: a new ActionValue for every detector
                    // whose type lists RELAY_COMMON, another for every detector whose type lists
                    // Intern1, and this central's stored action values on any module other than
                    // the 16-relay one. A detector whose type lists both modules appears twice.
                    // The created values take the detector's zone, address and name, with both
                    // numeric arguments after the module set to 0.
                    foreach (Detector sd in PcConfig.Instance.Parameters.Detectors.FindAll(d => d.Type.ControlModulesV3.Contains(MisaVia.Protocol.ControlModuleV3.RELAY_COMMON)))
                    {
                        _actionValueSounder.Add(new ActionValue(PcConfig.Instance.Parameters.Token.CentralNumber, sd.Zone, sd.Address, MisaVia.Protocol.ControlModuleV3.RELAY_COMMON, 0, 0, sd.Name));
                    }
                    foreach (Detector sd in PcConfig.Instance.Parameters.Detectors.FindAll(d => d.Type.ControlModulesV3.Contains(MisaVia.Protocol.ControlModuleV3.Intern1)))
                    {
                        _actionValueSounder.Add(new ActionValue(PcConfig.Instance.Parameters.Token.CentralNumber, sd.Zone, sd.Address, MisaVia.Protocol.ControlModuleV3.Intern1, 0, 0, sd.Name));
                    }
                    _actionValueSounder.AddRange(PcConfig.Instance.Parameters.Blob.ActionValues.FindAll(av => av.Central == PcConfig.Instance.Parameters.Token.CentralNumber && av.Module != MisaVia.Protocol.ControlModuleV3.CONTROL_MODULE_RELAIS_16));
                    // Sorted by Zone, then Address. List.Sort is not stable, so entries sharing
                    // both keys, such as the two entries of a detector listed under both modules,
                    // may come out in either order.
                    _actionValueSounder.Sort(delegate (ActionValue x, ActionValue y) { int a = x.Zone.CompareTo(y.Zone); if (a == 0) { return x.Address.CompareTo(y.Address); } return a; });
                    foreach (ActionValue av in _actionValueSounder)
                    {
                        System.Windows.Controls.StackPanel row = new System.Windows.Controls.StackPanel();
                        row.Height = 20;
                        row.Orientation = System.Windows.Controls.Orientation.Horizontal;
                        row.Children.Add(new System.Windows.Controls.TextBlock { Text = av.GetFullModule(), Width = 200 });
                        row.Children.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0}", av.GetFullName()), Width = 400 });

                        content.Add(row);
                    }

                    // Closing margin on the last output row.
                    content.Last().Margin = new System.Windows.Thickness(0, 0, 0, 10);
                }
            }

            // Advanced options with a wider 300 label column; settings with several choices are
            // joined with commas, and / stands for none selected.
            if (cbAdvanced.IsChecked == true)
            {
                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("advanced"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });

                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("technician_mode"), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20 });
                // Yes or no from AdvancedLogbookTechnician.
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("technician_mode_logging"), 300, PcConfig.Instance.GetString(PcConfig.Instance.Parameters.General.AdvancedLogbookTechnician == true ? "yes" : "no")));

                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("panels"), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20 });
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("only_evacuation_delayed"), 300, PcConfig.Instance.GetString(PcConfig.Instance.Parameters.General.AdvancedSwitchoverOnlyDelay == true ? "yes" : "no")));
                // Siren start/stop prints the warning string alone, or warning / evacuation sirens
                // when AdvancedSirenesStartStop is true.
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("sirenes_start_stop"), 300, PcConfig.Instance.Parameters.General.AdvancedSirenesStartStop == true ? string.Format("{0} / {1}", PcConfig.Instance.GetString("warning"), PcConfig.Instance.GetString("evacuation_sirenes")) : PcConfig.Instance.GetString("warning")));
                if (PcConfig.Instance.Parameters.General.AdvancedSirenesOutServiceEvacSirenes == true || PcConfig.Instance.Parameters.General.AdvancedSirenesOutServiceEvacSilenceReset == true)
                {
                    List<string> texts = new List<string>();
                    if (PcConfig.Instance.Parameters.General.AdvancedSirenesOutServiceEvacSirenes == true)
                    {
                        texts.Add(PcConfig.Instance.GetString("evacuation_sirenes"));
                    }
                    if (PcConfig.Instance.Parameters.General.AdvancedSirenesOutServiceEvacSilenceReset == true)
                    {
                        texts.Add(PcConfig.Instance.GetString("evacuation_silence_reset"));
                    }
                    // With both flags set the value lists both texts, e.g. the evacuation sirens
                    // and evacuation silence reset strings joined by a comma.
                    content.Add(this.GetPanelValues(PcConfig.Instance.GetString("sirenes_out_service"), 300, string.Join(", ", texts)));
                }
                else
                {
                    content.Add(this.GetPanelValues(PcConfig.Instance.GetString("sirenes_out_service"), 300, "/"));
                }

                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("evacuation_activates_general_alarm"), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20 });
                if (PcConfig.Instance.Parameters.General.AdvancedEvacGeneralAlarmEvacKey == true || PcConfig.Instance.Parameters.General.AdvancedEvacGeneralAlarmEvacDetector == true)
                {
                    List<string> texts = new List<string>();
                    if (PcConfig.Instance.Parameters.General.AdvancedEvacGeneralAlarmEvacKey == true)
                    {
                        texts.Add(PcConfig.Instance.GetString("evacuation_key"));
                    }
                    if (PcConfig.Instance.Parameters.General.AdvancedEvacGeneralAlarmEvacDetector == true)
                    {
                        texts.Add(PcConfig.Instance.GetString("evacuation_detector"));
                    }
                    // These rows put the joined text in the 500 wide left column and leave the
                    // value cell empty.
                    content.Add(this.GetPanelValues(string.Join(", ", texts), 500, string.Empty));
                }
                else
                {
                    content.Add(this.GetPanelValues("/", 500, string.Empty));
                }

                // Closing margin on the evacuation general alarm row.
                content.Last().Margin = new System.Windows.Thickness(0, 0, 0, 10);
            }

            // Token section: the configuration line always; the central number, maximum centrals
            // and token type only when the token is enabled; and the repeat-function rows only for
            // the v2 token, when TokenNew is false. No closing margin is set here.
            if (cbToken.IsChecked == true)
            {
                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("token"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });

                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("configuration"), 200, PcConfig.Instance.GetString(PcConfig.Instance.Parameters.Token.Enabled ? "token_enable" : "token_disable")));
                if (PcConfig.Instance.Parameters.Token.Enabled)
                {
                    content.Add(this.GetPanelValues(PcConfig.Instance.GetString("number"), 200, PcConfig.Instance.Parameters.Token.CentralNumber.ToString()));
                    content.Add(this.GetPanelValues(PcConfig.Instance.GetString("max_centrals"), 200, PcConfig.Instance.Parameters.Token.MaxCentrals.ToString()));
                    // TokenNew picks the v3 or v2 token label.
                    content.Add(this.GetPanelValues(PcConfig.Instance.GetString("type"), 200, PcConfig.Instance.GetString(PcConfig.Instance.Parameters.Token.TokenNew ? "v3_token" : "v2_token")));
                    if (!PcConfig.Instance.Parameters.Token.TokenNew)
                    {
                        content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("repeat_functions"), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20 });
                        // Each repeat-function row uses the three-column GetPanelValues with 200
                        // wide cells. The two channel values each show / when their send flag is
                        // off, and the last cell shows the broadcast string when that function's
                        // broadcast flag is set, e.g. with OldSendAlarm true and OldAlarm 3 the
                        // left cell reads the alarm string, " : " and 3.
                        content.Add(this.GetPanelValues(string.Format("{0} : {1}", PcConfig.Instance.GetString("alarm"), (PcConfig.Instance.Parameters.Token.OldSendAlarm ? PcConfig.Instance.Parameters.Token.OldAlarm.ToString() : "/"))
                            , 200
                            , string.Format("{0} : {1}", PcConfig.Instance.GetString("fault"), (PcConfig.Instance.Parameters.Token.OldSendFault ? PcConfig.Instance.Parameters.Token.OldFault.ToString() : "/"))
                            , 200
                            , PcConfig.Instance.Parameters.Token.OldBroadcastAlarmFault ? PcConfig.Instance.GetString("broadcast") : string.Empty));
                        content.Add(this.GetPanelValues(string.Format("{0} 1 : {1}", PcConfig.Instance.GetString("silence_reset"), (PcConfig.Instance.Parameters.Token.OldSendSilenceReset1 ? PcConfig.Instance.Parameters.Token.OldSilenceReset1.ToString() : "/"))
                            , 200
                            , string.Format("{0} 2 : {1}", PcConfig.Instance.GetString("silence_reset"), (PcConfig.Instance.Parameters.Token.OldSendSilenceReset2 ? PcConfig.Instance.Parameters.Token.OldSilenceReset2.ToString() : "/"))
                            , 200
                            , PcConfig.Instance.Parameters.Token.OldBroadcastSilenceReset ? PcConfig.Instance.GetString("broadcast") : string.Empty));
                        content.Add(this.GetPanelValues(string.Format("{0} 1 : {1}", PcConfig.Instance.GetString("service_test"), (PcConfig.Instance.Parameters.Token.OldSendOutServiceTest1 ? PcConfig.Instance.Parameters.Token.OldOutServiceTest1.ToString() : "/"))
                            , 200
                            , string.Format("{0} 2 : {1}", PcConfig.Instance.GetString("service_test"), (PcConfig.Instance.Parameters.Token.OldSendOutServiceTest2 ? PcConfig.Instance.Parameters.Token.OldOutServiceTest2.ToString() : "/"))
                            , 200
                            , PcConfig.Instance.Parameters.Token.OldBroadcastOutServiceTest ? PcConfig.Instance.GetString("broadcast") : string.Empty));
                        content.Add(this.GetPanelValues(string.Format("{0} 1 : {1}", PcConfig.Instance.GetString("evacuation_delayed"), (PcConfig.Instance.Parameters.Token.OldSendEvacDelayed1 ? PcConfig.Instance.Parameters.Token.OldEvacDelayed1.ToString() : "/"))
                           , 200
                           , string.Format("{0} 2 : {1}", PcConfig.Instance.GetString("evacuation_delayed"), (PcConfig.Instance.Parameters.Token.OldSendEvacDelayed2 ? PcConfig.Instance.Parameters.Token.OldEvacDelayed2.ToString() : "/"))
                           , 200
                           , PcConfig.Instance.Parameters.Token.OldBroadcastEvacDelayed ? PcConfig.Instance.GetString("broadcast") : string.Empty));
                    }
                }
            }

            // Documentation section built from Parameters.Blob: installer, customer, installation
            // data, QR text, LCD event texts and notes. Multi-line values pass their line count to
            // GetPanelValues so each row is tall enough.
            if (cbDossier.IsChecked == true)
            {
                // Its own top margin of 10 separates it from the section before, since the token
                // section sets no closing margin.
                content.Add(new System.Windows.Controls.TextBlock { Margin = new System.Windows.Thickness(0, 10, 0, 0), Text = PcConfig.Instance.GetString("docu"), TextDecorations = System.Windows.TextDecorations.Underline, FontWeight = System.Windows.FontWeights.DemiBold, Height = 25 });

                content.Add(new System.Windows.Controls.TextBlock { Margin = new System.Windows.Thickness(0, 5, 0, 5), Text = string.Format("{0} : {1}", PcConfig.Instance.GetString("general"), PcConfig.Instance.GetString("installer")), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20 });
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("name"), 200, string.Format("{0} {1}", PcConfig.Instance.Parameters.Blob.Installer.FirstName, PcConfig.Instance.Parameters.Blob.Installer.LastName)));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("organisation"), 200, PcConfig.Instance.Parameters.Blob.Installer.Organisation));
                // Row height follows the number of lines in GuiAddress when split on
                // Environment.NewLine, e.g. a two-line address gives a 40 high row.
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("address"), 200, PcConfig.Instance.Parameters.Blob.Installer.GuiAddress, PcConfig.Instance.Parameters.Blob.Installer.GuiAddress.Split(Environment.NewLine).Length));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("phone"), 200, PcConfig.Instance.Parameters.Blob.Installer.Phone));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("mail"), 200, PcConfig.Instance.Parameters.Blob.Installer.Mail));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("notes"), 200, PcConfig.Instance.Parameters.Blob.Installer.Notes));
                // Contact names are joined one per line and the row height uses the contact count;
                // an empty list gives 0, which GetPanelValues raises to one line.
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("contacts"), 200, string.Join(Environment.NewLine, PcConfig.Instance.Parameters.Blob.Installer.Contacts.Select(c => c.Name)), PcConfig.Instance.Parameters.Blob.Installer.Contacts.Count));

                content.Add(new System.Windows.Controls.TextBlock { Text = string.Format("{0} : {1}", PcConfig.Instance.GetString("general"), PcConfig.Instance.GetString("customer")), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20, Margin = new System.Windows.Thickness(0, 5, 0, 5) });
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("name"), 200, string.Format("{0} {1}", PcConfig.Instance.Parameters.Blob.Customer.FirstName, PcConfig.Instance.Parameters.Blob.Customer.LastName)));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("organisation"), 200, PcConfig.Instance.Parameters.Blob.Customer.Organisation));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("address"), 200, PcConfig.Instance.Parameters.Blob.Customer.GuiAddress, PcConfig.Instance.Parameters.Blob.Customer.GuiAddress.Split(Environment.NewLine).Length));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("phone"), 200, PcConfig.Instance.Parameters.Blob.Customer.Phone));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("mail"), 200, PcConfig.Instance.Parameters.Blob.Customer.Mail));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("contacts"), 200, string.Join(Environment.NewLine, PcConfig.Instance.Parameters.Blob.Customer.Contacts.Select(c => c.Name)), PcConfig.Instance.Parameters.Blob.Customer.Contacts.Count));

                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("installation"), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20, Margin = new System.Windows.Thickness(0, 5, 0, 5) });
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("technician"), 200, PcConfig.Instance.Parameters.Blob.Technician));
                // In this custom format the / characters are replaced by the current culture's
                // date separator, so the printed separator depends on the system culture.
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("in_service"), 200, PcConfig.Instance.Parameters.Blob.Date.ToString("dd/MM/yyyy")));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("last_service"), 200, PcConfig.Instance.Parameters.Blob.LastService.ToString("dd/MM/yyyy")));
                // Consumption and battery values are printed in their own string form with a fixed
                // A or AH suffix.
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("current_rest"), 200, string.Format("{0}A", PcConfig.Instance.Parameters.Blob.ConsumptionRest)));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("current_alarm"), 200, string.Format("{0}A", PcConfig.Instance.Parameters.Blob.ConsumptionAlarm)));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("battery"), 200, string.Format("{0}AH", PcConfig.Instance.Parameters.Blob.PowerBattery)));

                // The QR text goes through GeneralUtilities.Split with 70, and the row height
                // counts the lines in the result.
                string qr = Utilities.GeneralUtilities.Split(PcConfig.Instance.Parameters.Blob.QR, 70);
                content.Add(this.GetPanelValues("QR", 200, qr, qr.Split(Environment.NewLine).Length));

                content.Add(new System.Windows.Controls.TextBlock { Text = "LCD", TextDecorations = System.Windows.TextDecorations.Underline, Height = 20, Margin = new System.Windows.Thickness(0, 5, 0, 5) });
                // Each LCD event text gets a row sized by its own line count, the same way as the
                // addresses.
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("alarm"), 200, PcConfig.Instance.Parameters.Blob.EventAlarmGUI, PcConfig.Instance.Parameters.Blob.EventAlarmGUI.Split(Environment.NewLine).Length));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("fault"), 200, PcConfig.Instance.Parameters.Blob.EventFaultGUI, PcConfig.Instance.Parameters.Blob.EventFaultGUI.Split(Environment.NewLine).Length));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("general_fault"), 200, PcConfig.Instance.Parameters.Blob.EventGeneralFaultGUI, PcConfig.Instance.Parameters.Blob.EventGeneralFaultGUI.Split(Environment.NewLine).Length));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("out_service"), 200, PcConfig.Instance.Parameters.Blob.EventOutServiceGUI, PcConfig.Instance.Parameters.Blob.EventOutServiceGUI.Split(Environment.NewLine).Length));
                content.Add(this.GetPanelValues(PcConfig.Instance.GetString("in_test"), 200, PcConfig.Instance.Parameters.Blob.EventInTestGUI, PcConfig.Instance.Parameters.Blob.EventInTestGUI.Split(Environment.NewLine).Length));

                content.Add(new System.Windows.Controls.TextBlock { Text = PcConfig.Instance.GetString("notes"), TextDecorations = System.Windows.TextDecorations.Underline, Height = 20, Margin = new System.Windows.Thickness(0, 5, 0, 5) });
                // Notes hold RTF and are shown only when non-empty. A read-only RichTextBox, 800
                // wide with no scrollbars, loads them. It is measured and arranged at once with
                // unbounded space so ActualHeight is known before the element joins the list, and
                // its Height is then fixed from that.
                if (!string.IsNullOrEmpty(PcConfig.Instance.Parameters.Blob.Notes))
                {
                    RichTextBox RichTextBoxNotes = new RichTextBox();
                    RichTextBoxNotes.IsReadOnly = true;
                    RichTextBoxNotes.AcceptsReturn = true;
                    RichTextBoxNotes.BorderThickness = new System.Windows.Thickness(0);
                    RichTextBoxNotes.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
                    RichTextBoxNotes.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
                    RichTextBoxNotes.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    RichTextBoxNotes.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    RichTextBoxNotes.Width = 800;

                    // Selection.Load reads from a stream, so the RTF string is turned into bytes
                    // with Encoding.Default first.
                    MemoryStream stream = new MemoryStream(Encoding.Default.GetBytes(PcConfig.Instance.Parameters.Blob.Notes));
                    RichTextBoxNotes.Selection.Load(stream, System.Windows.DataFormats.Rtf);
                    RichTextBoxNotes.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                    RichTextBoxNotes.Arrange(new System.Windows.Rect(0, 0, RichTextBoxNotes.DesiredSize.Width, RichTextBoxNotes.DesiredSize.Height));

                    // Capping at 623 keeps the notes within one page after the 0.7 export scaling
                    // (623 * 0.7 is about 436, below the 890 page limit); text below that height
                    // is not shown.
                    RichTextBoxNotes.Height = Math.Min(RichTextBoxNotes.ActualHeight, 623);

                    content.Add(RichTextBoxNotes);
                }
            }

            return content;
        }

        /// <summary>
        /// Splits a fresh copy of the report into pages and hands them to
        /// PcConfig.Instance.PrintDocument. The elements come from a new GetContent call rather
        /// than from mContent, because the preview's elements already have a parent in icContent
        /// and a WPF element can sit in only one tree. Each element is scaled to 0.7 through a
        /// LayoutTransform, so the measured page height already includes the scaling.
        /// </summary>
        private void btnExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bool full = false;
            int index = 0;
            double height = 0;
            List<System.Windows.UIElement> content = new List<System.Windows.UIElement>();
            List<System.Windows.FrameworkElement> elements = this.GetContent();
            // One ScaleTransform instance is shared by all elements; the same 0.7 factor is used
            // in the height estimate below.
            System.Windows.Media.ScaleTransform st = new System.Windows.Media.ScaleTransform(0.7, 0.7);

            // The outer loop makes one StackPanel page per pass; the inner loop fills it until the
            // next element would reach 890.
            while (!full)
            {
                System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel();
                while (index < elements.Count)
                {
                    // The estimate for the next element uses its declared Height plus top and
                    // bottom margins, scaled by 0.7, e.g. a 20 high row with a 10 bottom margin
                    // counts as 21.
                    double elementHeight = (elements[index].Height + elements[index].Margin.Top + elements[index].Margin.Bottom) * 0.7;
                    // The estimate is added to the page's measured height so far, e.g. at 870 a 21
                    // estimate gives 891 and starts a new page, while a 14 estimate gives 884 and
                    // still fits.
                    if (height + elementHeight < 890)
                    {
                        elements[index].LayoutTransform = st;
                        panel.Children.Add(elements[index++]);
                        // After each addition the page is measured and arranged with unbounded
                        // space, and its real ActualHeight replaces the running total, so wrapping
                        // or sizes the estimate missed are counted.
                        panel.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                        panel.Arrange(new System.Windows.Rect(0, 0, panel.DesiredSize.Width, panel.DesiredSize.Height));
                        height = panel.ActualHeight;
                    }
                    else
                    {
                        break;
                    }
                }
                // Reset for the next page; index still points at the element that did not fit, so
                // that element opens the next page.
                height = 0;

                // Stops after the page that took the last element; with an empty report the first
                // pass adds one empty page and ends.
                if (index == elements.Count)
                {
                    full = true;
                }
                content.Add(panel);
            }

            // PrintDocument gets the localized parameter_docu title and the page panels in order.
            PcConfig.Instance.PrintDocument(PcConfig.Instance.GetString("parameter_docu"), content);
        }

        #region Events

        /// <summary>
        /// Rebuilds the whole preview when any checkbox this handler is attached to changes.
        /// </summary>
        private void CheckChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ReloadContent();
        }

        /// <summary>
        /// A new grouping choice rebuilds the preview so the detector types section uses it.
        /// </summary>
        private void cbDetectorTypesSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ReloadContent();
        }
        /// <summary>
        /// Enables the grouping combo only while the detector types section is checked; a null
        /// IsChecked counts as unchecked.
        /// </summary>
        private void cbDetectorTypes_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            cbDetectorTypesSelection.IsEnabled = cbDetectorTypes.IsChecked.GetValueOrDefault();
        }

        /// <summary>
        /// Enables the technician code masking option only while the general section, which holds
        /// the users list, is checked; a null IsChecked counts as unchecked.
        /// </summary>
        private void cbGeneral_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            cbHideTechnicianCode.IsEnabled = cbGeneral.IsChecked.GetValueOrDefault();
        }
        #endregion
    }
}
