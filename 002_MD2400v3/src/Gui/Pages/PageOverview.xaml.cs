/*
 * Builds a read-only overview page of the configuration held in Singleton<PcConfig>.Instance. The
 * page is a stack of foldable sections: zones with their detectors, groups, levels, control lines,
 * general options, periphery, outputs, advanced options, token settings and documentation.
 * ReloadContent throws away all sections and rebuilds them from the current data, and
 * LanguageChanged calls it so that the texts fetched through GetString are fetched again. Mouse
 * handlers recolour hovered titles and rows. Clicks on a section title or row pass the matching
 * ParameterType or ParameterTypeDocu, plus the clicked item where there is one, to the two
 * callbacks the constructor stores.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.Convertor;
using MD2400v3.Gui.UserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.Pages
{
    public partial class PageOverview : PageOverviewBase
    {
        /// <summary>
        /// Callback that opens the editor for a parameter kind. The click handlers pass the Tag of
        /// the clicked row or title as the object: a Zone, Detector, Group, DetectorLevel or boxed
        /// int control value. For whole sections such as General or Token they pass null.
        /// </summary>
        private Action<ParameterType, object> mLoadComponent;
        /// <summary>
        /// Callback for the documentation editors. It only receives a ParameterTypeDocu, because
        /// the docu sections have no individual items to pick.
        /// </summary>
        private Action<ParameterTypeDocu> mLoadComponentDocu;

        /// <summary>
        /// Stores both callbacks after InitializeComponent. No content is built here, so the page
        /// stays empty until ReloadContent runs. Both callbacks are invoked without a null check,
        /// so they must be set by the time a title or row can be clicked.
        /// </summary>
        public PageOverview(Action<ParameterType, object> loadComponent,Action<ParameterTypeDocu> loadComponentDocu)
        {
            InitializeComponent();
            mLoadComponent = loadComponent;
            mLoadComponentDocu = loadComponentDocu;
        }

        /// <summary>
        /// Translated texts are copied from GetString into plain TextBlocks and Labels when the
        /// page is built, with no binding. A language switch therefore shows only after the whole
        /// page is rebuilt.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            ReloadContent();
        }

        /// <summary>
        /// Sections are appended to pnlContent in a fixed order: one folder per zone; then groups,
        /// levels and controls, each only when its list is non-empty; then general and periphery,
        /// which are always built; outputs only when there is something to list; and advanced,
        /// token and docu, which are always built. Each call reads the singleton data afresh, so
        /// edits made elsewhere appear only after the next call.
        /// </summary>
        public override void ReloadContent()
        {
            // Clearing first stops repeated calls from stacking a second copy of every section.
            // The old elements are dropped together with the handlers attached to them.
            pnlContent.Children.Clear();

            #region Zones

            // Each zone becomes its own top-level folder titled by NumberName. It holds a one-line
            // summary of the zone values and a nested folder with its detectors.
            foreach (Zone zone in Singleton<PcConfig>.Instance.Parameters.Zones)
            {
                // Holds the column header, a separator and one row per detector. The header widths
                // (50, 320, 310 and so on) are repeated in the detector rows below so the columns
                // line up, so both lists must be changed together.
                StackPanel pnlZoneTitle = new StackPanel();

                StackPanel pnlLabelsZone = new StackPanel();
                pnlLabelsZone.Orientation = Orientation.Horizontal;
                pnlLabelsZone.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("number_short"), Width = 50 });
                pnlLabelsZone.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("name"), Width = 320 });
                pnlLabelsZone.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("type"), Width = 310 });
                pnlLabelsZone.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("behaviour"), Width = 310 });
                pnlLabelsZone.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("control"), Width = 90 });
                pnlLabelsZone.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("group"), Width = 70 });
                pnlLabelsZone.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("level_short"), Width = 70 });
                pnlLabelsZone.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("scans_short"), Width = 70 });
                pnlLabelsZone.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("evacuation_intervention"), Width = 150 });

                pnlZoneTitle.Children.Add(pnlLabelsZone);
                pnlZoneTitle.Children.Add(new Separator());

                // A detector belongs to a zone when its Zone equals the zone's Address, not the
                // zone's position in the list. A zone with no detectors still gets the header row
                // and a count of 0.
                foreach (Detector d in Singleton<PcConfig>.Instance.Parameters.Detectors.FindAll(x => x.Zone == zone.Address))
                {
                    // The row's Tag holds the Detector so SelectDetector can pass it on. MouseDown
                    // is attached to the row panel, so a click on any of its cells reaches the
                    // handler.
                    StackPanel pnlDetector = new StackPanel();
                    pnlDetector.Orientation = Orientation.Horizontal;
                    pnlDetector.Tag = d;
                    pnlDetector.MouseDown += SelectDetector;
                    // Active detectors are drawn black and inactive ones blue. The same colour
                    // choice is repeated for every cell, and it must match the MouseLeave handler
                    // chosen further down.
                    pnlDetector.Children.Add(new TextBlock() { Text = String.Format("{0}", d.Address), Width = 50,Foreground = new SolidColorBrush(d.Active ? Colors.Black : Colors.Blue) });
                    pnlDetector.Children.Add(new TextBlock() { Text = String.Format("{0}", d.Name), Width = 320, Foreground = new SolidColorBrush(d.Active ? Colors.Black : Colors.Blue) });
                    pnlDetector.Children.Add(new TextBlock() { Text = String.Format("{0}", d.Type.Name), Width = 310, Foreground = new SolidColorBrush(d.Active ? Colors.Black : Colors.Blue) });
                    // Behaviour is stored as a value. It is shown by finding the entry of
                    // PcConfig.Behaviour whose Value matches it and taking that entry's Name.
                    pnlDetector.Children.Add(new TextBlock() { Text = String.Format("{0}", Singleton<PcConfig>.Instance.Behaviour.Find(db=> db.Value == d.Behaviour).Name), Width = 310, Foreground = new SolidColorBrush(d.Active ? Colors.Black : Colors.Blue) });
                    pnlDetector.Children.Add(new TextBlock() { Text = String.Format("{0}", d.Control), Width = 90, Foreground = new SolidColorBrush(d.Active ? Colors.Black : Colors.Blue) });
                    pnlDetector.Children.Add(new TextBlock() { Text = String.Format("{0}", d.Group), Width = 70, Foreground = new SolidColorBrush(d.Active ? Colors.Black : Colors.Blue) });
                    pnlDetector.Children.Add(new TextBlock() { Text = String.Format("{0}", d.Level), Width = 70, Foreground = new SolidColorBrush(d.Active ? Colors.Black : Colors.Blue) });
                    pnlDetector.Children.Add(new TextBlock() { Text = String.Format("{0}", d.Scans), Width = 70, Foreground = new SolidColorBrush(d.Active ? Colors.Black : Colors.Blue) });
                    pnlDetector.Children.Add(new TextBlock() { Text = String.Format("{0}", d.EvacuationIntervention), Width = 150, Foreground = new SolidColorBrush(d.Active ? Colors.Black : Colors.Blue) });

                    // Each cell gets the row panel as its Tag, so the hover handlers can recolour
                    // the whole row from whichever cell the mouse entered. The leave handler
                    // depends on Active, so an inactive row goes back to blue rather than black
                    // after hover. The foreach cast to TextBlock holds because every child added
                    // above is a TextBlock.
                    foreach (TextBlock label in pnlDetector.Children)
                    {
                        label.Tag = pnlDetector;
                        label.MouseEnter += SelectRow;
                        if (d.Active)
                        {
                            label.MouseLeave += UnSelectRow;
                        }
                        else
                        {
                            label.MouseLeave += UnSelectRowInactive;
                        }
                    }
                    
                    pnlZoneTitle.Children.Add(pnlDetector);
                }

                // The title shows the translated word and the detector count: three detectors in
                // the zone give "<detectors> (3)". The count uses the same Zone == Address test as
                // the rows, so it equals the number of rows built.
                UserControlFoldingContent ucZoneDetectors = new UserControlFoldingContent();
                ucZoneDetectors.Title.Content = String.Format(
                    "{0} ({1})", 
                    new object[]
                    {
                        Singleton<PcConfig>.Instance.GetString("detectors"),
                        Singleton<PcConfig>.Instance.Parameters.Detectors.Count(x => x.Zone == zone.Address)
                    }
                );
                ucZoneDetectors.FoldingContent.Children.Add(pnlZoneTitle);

                // One-line summary of the zone's settings. Resistance 10, LineFault true and
                // Sprinkler false give "<resistance> = 10, <line fault> = <yes>, <sprinkler> =
                // <no>", where the bracketed words come from GetString.
                TextBlock pnlZoneValues = new TextBlock();
                pnlZoneValues.Text = string.Format(
                    "{0} = {1}, {2} = {3}, {4} = {5}",
                    new object[]
                    {
                        Singleton<PcConfig>.Instance.GetString("resistance"),
                        zone.Resistance, Singleton<PcConfig>.Instance.GetString("line_fault"),
                        Singleton<PcConfig>.Instance.GetString(zone.LineFault ? "yes" : "no"),
                        Singleton<PcConfig>.Instance.GetString("sprinkler"),
                        Singleton<PcConfig>.Instance.GetString(zone.Sprinkler ? "yes" : "no")
                    }
                );

                // The zone Title carries the Zone as its Tag. SelectZone and the label hover
                // handlers cast the sender to Label, so this Title has to be a Label for them to
                // work.
                UserControlFoldingContent ucZoneTitle = new UserControlFoldingContent();
                ucZoneTitle.Title.Content = zone.NumberName;
                ucZoneTitle.Title.Tag = zone;
                ucZoneTitle.Title.MouseEnter += SelectLabel;
                ucZoneTitle.Title.MouseLeave += UnSelectLabel;
                ucZoneTitle.Title.MouseDown += SelectZone;
                ucZoneTitle.FoldingContent.Children.Add(pnlZoneValues);
                ucZoneTitle.FoldingContent.Children.Add(ucZoneDetectors);

                // DockPanel.SetDock only sets attached properties. They take effect only if
                // FoldingContent arranges its children as a DockPanel, placing the summary on top
                // and the detectors folder at the bottom.
                DockPanel.SetDock(pnlZoneValues, Dock.Top);
                DockPanel.SetDock(ucZoneDetectors, Dock.Bottom);

                pnlContent.Children.Add(ucZoneTitle);
            }

            #endregion

            #region Groups

            // Groups, levels and controls are skipped entirely when their list is empty, so no
            // empty folder is shown for them.
            if (Singleton<PcConfig>.Instance.Parameters.Groups.Count > 0)
            {
                // Uses the same header-plus-rows layout as the detectors, with four columns. The
                // rows get no explicit foreground, and UnSelectRow sets them to black after the
                // first hover.
                StackPanel pnlGroupsTitle = new StackPanel();

                StackPanel pnlLabelsGroup = new StackPanel();
                pnlLabelsGroup.Orientation = Orientation.Horizontal;
                pnlLabelsGroup.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("number_short"), Width = 50 });
                pnlLabelsGroup.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("name"), Width = 310 });
                pnlLabelsGroup.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("control"), Width = 90 });
                pnlLabelsGroup.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("evacuation_delayed_accepted"), Width = 200 });

                pnlGroupsTitle.Children.Add(pnlLabelsGroup);
                pnlGroupsTitle.Children.Add(new Separator());

                foreach (Group g in Singleton<PcConfig>.Instance.Parameters.Groups)
                {
                    StackPanel pnlGroup = new StackPanel();
                    pnlGroup.Orientation = Orientation.Horizontal;
                    pnlGroup.Tag = g;
                    // The row's Tag holds the Group, which SelectGroup hands to the editor
                    // callback.
                    pnlGroup.MouseDown += SelectGroup;
                    pnlGroup.Children.Add(new TextBlock() { Text = String.Format("{0}", g.Number), Width = 50 });
                    pnlGroup.Children.Add(new TextBlock() { Text = String.Format("{0}", g.Name), Width = 310 });
                    pnlGroup.Children.Add(new TextBlock() { Text = String.Format("{0}", g.Control), Width = 90 });
                    // EvacDelayed is shown as the translated yes or no.
                    pnlGroup.Children.Add(new TextBlock() { Text = String.Format("{0}", Singleton<PcConfig>.Instance.GetString(g.EvacDelayed ? "yes" : "no")), Width = 150 });

                    foreach (TextBlock label in pnlGroup.Children)
                    {
                        label.Tag = pnlGroup;
                        label.MouseEnter += SelectRow;
                        label.MouseLeave += UnSelectRow;
                    }

                    pnlGroupsTitle.Children.Add(pnlGroup);
                }

                UserControlFoldingContent ucGroup = new UserControlFoldingContent();
                ucGroup.Title.Content = Singleton<PcConfig>.Instance.GetString("groups");
                ucGroup.FoldingContent.Children.Add(pnlGroupsTitle);

                pnlContent.Children.Add(ucGroup);
            }

            #endregion

            #region Levels

            // Each level row shows its number, its name and six ranges. Each range value is
            // written through String.Format, so it appears as its own ToString text.
            if (Singleton<PcConfig>.Instance.Parameters.Levels.Count > 0)
            {
                StackPanel pnlLevelsTitle = new StackPanel();

                StackPanel pnlLabelsLevel = new StackPanel();
                pnlLabelsLevel.Orientation = Orientation.Horizontal;
                pnlLabelsLevel.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("number_short"), Width = 50 });
                pnlLabelsLevel.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("name"), Width = 380 });
                pnlLabelsLevel.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("open"), Width = 100 });
                pnlLabelsLevel.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("rest"), Width = 100 });
                pnlLabelsLevel.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("prealarm"), Width = 100 });
                pnlLabelsLevel.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("alarm_1"), Width = 100 });
                pnlLabelsLevel.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("alarm_2"), Width = 100 });
                pnlLabelsLevel.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("shortcircuit"), Width = 100 });

                pnlLevelsTitle.Children.Add(pnlLabelsLevel);
                pnlLevelsTitle.Children.Add(new Separator());

                foreach (DetectorLevel l in Singleton<PcConfig>.Instance.Parameters.Levels)
                {
                    StackPanel pnlLevel = new StackPanel();
                    pnlLevel.Orientation = Orientation.Horizontal;
                    pnlLevel.Tag = l;
                    // Clicking a level row passes the DetectorLevel stored in its Tag to the
                    // editor.
                    pnlLevel.MouseDown += SelectLevel;
                    pnlLevel.Children.Add(new TextBlock() { Text = String.Format("{0}", l.Number), Width = 50 });
                    pnlLevel.Children.Add(new TextBlock() { Text = String.Format("{0}", l.Name), Width = 380 });
                    pnlLevel.Children.Add(new TextBlock() { Text = String.Format("{0}", l.OpenRange), Width = 100 });
                    pnlLevel.Children.Add(new TextBlock() { Text = String.Format("{0}", l.RestRange), Width = 100 });
                    pnlLevel.Children.Add(new TextBlock() { Text = String.Format("{0}", l.PreAlarmRange), Width = 100 });
                    pnlLevel.Children.Add(new TextBlock() { Text = String.Format("{0}", l.Alarm1Range), Width = 100 });
                    pnlLevel.Children.Add(new TextBlock() { Text = String.Format("{0}", l.Alarm2Range), Width = 100 });
                    pnlLevel.Children.Add(new TextBlock() { Text = String.Format("{0}", l.ShortRange), Width = 100 });

                    foreach (TextBlock label in pnlLevel.Children)
                    {
                        label.Tag = pnlLevel;
                        label.MouseEnter += SelectRow;
                        label.MouseLeave += UnSelectRow;
                    }

                    pnlLevelsTitle.Children.Add(pnlLevel);
                }

                UserControlFoldingContent ucLevel = new UserControlFoldingContent();
                ucLevel.Title.Content = Singleton<PcConfig>.Instance.GetString("levels");
                ucLevel.FoldingContent.Children.Add(pnlLevelsTitle);

                pnlContent.Children.Add(ucLevel);
            }

            #endregion

            #region Controls

            // Builds one nested folder per control value. Each folder lists the control lines
            // assigned to that control, with a dot for each control flag in use and the relay or
            // sounder values of the line.
            if (Singleton<PcConfig>.Instance.Parameters.ControlLines.Count > 0)
            {
                StackPanel pnlControlsTitle = new StackPanel();
                // GetControlValues returns the named control values. The first entry is removed so
                // that no folder is built for it, which needs the returned list to hold at least
                // one entry.
                var values = Singleton<PcConfig>.Instance.Parameters.GetControlValues();
                //remove from coll
                values.RemoveAt(0);

                foreach (NameValue<int> control in values)
                {
                    UserControlFoldingContent ucControl = new UserControlFoldingContent();
                    StackPanel pnlLines = new StackPanel();
                    // Each control folder has its own legend collection, shown by
                    // UserControlControlFlags. The dots drawn for every line of this control reuse
                    // the ControlFlagGui instances stored here, so a flag appears in the legend
                    // once however many lines use it.
                    ObservableCollection<ControlFlagGui> itemSource = new ObservableCollection<ControlFlagGui>();

                    UserControlControlFlags userControlControlFlagsl = new UserControlControlFlags() { ItemsSource = itemSource };
                    userControlControlFlagsl.HorizontalAlignment = HorizontalAlignment.Left;

                    pnlLines.Children.Add(userControlControlFlagsl);

                    // Lines are matched by their Control field against the control's Value. This
                    // list also decides which flag columns exist for the whole folder, not just
                    // for one line.
                    List<ControlLine> lines = Singleton<PcConfig>.Instance.Parameters.ControlLines.FindAll(l => l.Control == control.Value);

                    foreach (ControlLine cLine in lines)
                    {
                        // Each line is a horizontal row made of the flag dots, the module name and
                        // the module values, wrapped in a rounded border.
                        StackPanel pnlLine = new StackPanel();
                        pnlLine.Orientation = Orientation.Horizontal;
                        Border pnlLineBorder = new Border();
                        pnlLineBorder.CornerRadius = new CornerRadius(5);
                        pnlLineBorder.Margin = new Thickness(1);
                        pnlLineBorder.Child = pnlLine;

                        // Walks all known flags in list order, so every line of this control gets
                        // the same sequence of columns.
                        List<ControlFlag> cFlags = Singleton<PcConfig>.Instance.ControlFlags;
                        foreach (ControlFlag cFlag in cFlags)
                        {
                            // A fresh ControlFlagGui is made for each flag on each line. It is
                            // kept only when the legend does not already hold one for the same
                            // flag; otherwise the legend's instance takes its place.
                            var flgGui = new ControlFlagGui(cFlag);
                            //add space only when aligned to left
                            if (cFlag.Index == -1)
                            {
                                //don't add spaces if only one on the right
                                if (cFlags.Exists(fl => fl.Index != -1 && fl.Group == cFlag.Group && lines.Exists(l => Utils.CheckBit(l.Flags, fl.Index))))
                                {
                                    // Flags with Index -1 have no bit of their own. A transparent
                                    // spacer the size of a dot is drawn only when another flag of
                                    // the same Group with a real index is set on at least one line
                                    // of this control. This keeps that group's dots aligned across
                                    // lines, and the -1 flag is then added to the legend.
                                    Border border = new Border();
                                    border.Width = 15;
                                    border.Height = 15;
                                    border.Margin = new Thickness(1.5);
                                    border.CornerRadius = new CornerRadius(20);
                                    border.BorderThickness = new Thickness(1);
                                    border.BorderBrush = new SolidColorBrush(Colors.Transparent);
                                    border.Background = new SolidColorBrush(Colors.Transparent);
                                    pnlLine.Children.Add(border);

                                    // The check compares the wrapped Flag by reference, so later
                                    // lines of the same control do not add the flag a second time.
                                    if(!itemSource.Any(fl=> fl.Flag == cFlag))
                                        itemSource.Add(flgGui);
                                }
                            }
                            else
                            {
                                #region Controlflags

                                // A column is drawn only for flags set on at least one line of
                                // this control, and then it is drawn on every line, so the lines
                                // stay aligned. With flags at index 0 and 1 and two lines where
                                // only the first has bit 0 set, column 0 appears on both lines
                                // (black on the first, white on the second), and column 1 is left
                                // out.
                                if (lines.Exists(l => Utils.CheckBit(l.Flags, cFlag.Index)))
                                {
                                    // When the legend already holds this flag, flgGui is swapped
                                    // for that instance, so every dot of the column points to the
                                    // same shared object.
                                    if (!itemSource.Any(fl => fl.Flag == cFlag))
                                    {
                                        itemSource.Add(flgGui);
                                    }
                                    else
                                        flgGui = itemSource.FirstOrDefault(fl => fl.Flag == cFlag);

                                    Border border = new Border();
                                    // The shared ControlFlagGui in Tag lets EnterControlFlag and
                                    // LeaveControlFlag switch its Selected state while the mouse
                                    // is over the dot.
                                    border.Tag = flgGui;
                                    border.Width = 15;
                                    border.Height = 15;
                                    border.Margin = new Thickness(1.5);
                                    border.CornerRadius = new CornerRadius(20);
                                    border.BorderThickness = new Thickness(1);
                                    border.BorderBrush = new SolidColorBrush(Colors.LightGray);
                                    // Black marks a flag set on this line. White marks a flag that
                                    // is set only on other lines of the same control.
                                    border.Background = new SolidColorBrush(Utils.CheckBit(cLine.Flags, cFlag.Index) ? Colors.Black : Colors.White);
                                    border.MouseEnter += EnterControlFlag;
                                    border.MouseLeave += LeaveControlFlag;
                                    pnlLine.Children.Add(border);
                                }


                                #endregion
                            }
                        }

                        TextBlock lineText = new TextBlock();
                        lineText.Margin = new Thickness(10, 0, 10, 0);
                        lineText.TextAlignment = TextAlignment.Center;
                        // The module name is built from the line's central, module, zone and
                        // address. The trailing true is passed to GetModuleName unchanged.
                        lineText.Text = Singleton<PcConfig>.Instance.Parameters.GetModuleName(cLine.Central, cLine.Module, cLine.Zone, cLine.Address, true);
                        pnlLine.Children.Add(lineText);

                        StackPanel pnlControlAndValue = new StackPanel();
                        pnlControlAndValue.Orientation = Orientation.Horizontal;

                        // The value display depends on the module. A 16-relay module lists its
                        // relays, Intern1 and Intern2 show one sounder value, and any other module
                        // adds nothing, so pnlControlAndValue stays empty.
                        switch (cLine.Module)
                        {
                            case ControlModuleV3.CONTROL_MODULE_RELAIS_16:

                                //alle relais
                                for(int i=1;i<=cLine.Values.Count;i++)
                                {
                                    // Relay numbers run from 1 to Values.Count, while Values and
                                    // TimerValues are read at i - 1. Each relay becomes a box with
                                    // its number, a state icon and an optional timer text. A box
                                    // is added only when its value matches one of the cases below,
                                    // so relays with other values leave no gap: with only relays 1
                                    // and 3 matched, their boxes sit side by side.
                                    Boolean blnValueSelected = false;
                                    StackPanel pnlSingleControlAndValue = new StackPanel();
                                    pnlSingleControlAndValue.Orientation = Orientation.Horizontal;

                                    TextBlock txtNumber = new TextBlock();
                                    txtNumber.Text = i.ToString();
                                    txtNumber.Width = 25;
                                    txtNumber.Height = 20;
                                    txtNumber.TextAlignment = TextAlignment.Center;

                                    TextBlock txtExtra = new TextBlock();
                                    txtExtra.Text = String.Empty;
                                    txtExtra.Width = 25;
                                    txtExtra.Height = 20;

                                    Image img = new Image();
                                    img.Margin = new Thickness(1);
                                    RenderOptions.SetBitmapScalingMode(img, BitmapScalingMode.HighQuality);

                                    Border pnlRightControlAndValueBorder = new Border();
                                    pnlRightControlAndValueBorder.CornerRadius = new CornerRadius(3);
                                    pnlRightControlAndValueBorder.BorderThickness = new Thickness(1);
                                    pnlRightControlAndValueBorder.Margin = new Thickness(2);
                                    // On the line whose Address is 1, the relay numbered 16 gets
                                    // Constants.RelayFailSafeBrush as its background. All other
                                    // relay boxes use Constants.StandardLightGreenBrush.
                                    pnlRightControlAndValueBorder.Background = cLine.Address == 1 && i == 16 
                                        ? Constants.RelayFailSafeBrush : Constants.StandardLightGreenBrush;
                                    pnlRightControlAndValueBorder.BorderBrush = new SolidColorBrush(Colors.Gray);
                                    pnlRightControlAndValueBorder.Width = 70;
                                    pnlRightControlAndValueBorder.Height = 20;

                                    pnlSingleControlAndValue.Children.Add(txtNumber);
                                    pnlSingleControlAndValue.Children.Add(img);
                                    pnlSingleControlAndValue.Children.Add(txtExtra);
                                    pnlRightControlAndValueBorder.Child = pnlSingleControlAndValue;

                                    // This switch picks the icon and sets blnValueSelected. For
                                    // the timer cases, TimerValues needs an entry at the same
                                    // index as Values.
                                    switch (cLine.Values[i-1])
                                    {
                                        case ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU:
                                            img.Source = Singleton<PcConfig>.Instance.GetIcon("relay_off.ico");
                                            blnValueSelected = true;
                                            break;
                                        case ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:
                                            img.Source = Singleton<PcConfig>.Instance.GetIcon("relay_on.ico");
                                            blnValueSelected = true;
                                            break;
                                        case ControlRelayValueV3.CONTROL_RELAY_PULSE:
                                            img.Source = Singleton<PcConfig>.Instance.GetIcon("pulse.ico");
                                            blnValueSelected = true;
                                            break;
                                        case ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_OFF:
                                            img.Source = Singleton<PcConfig>.Instance.GetIcon("timer_off.ico");
                                            // For minute timers the stored value is divided by 60.
                                            // With integer values, 150 shows as "2m" and the
                                            // remaining 30 is dropped from the display.
                                            txtExtra.Text = String.Format("{0}m",cLine.TimerValues[i - 1] / 60);
                                            blnValueSelected = true;
                                            break;
                                        case ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_OFF:
                                            img.Source = Singleton<PcConfig>.Instance.GetIcon("timer_off.ico");
                                            // Second timers show the stored value unchanged, so 45
                                            // gives "45s".
                                            txtExtra.Text = String.Format("{0}s", cLine.TimerValues[i - 1]);
                                            blnValueSelected = true;
                                            break;
                                        case ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_ON:
                                            img.Source = Singleton<PcConfig>.Instance.GetIcon("timer_on.ico");
                                            txtExtra.Text = String.Format("{0}m", cLine.TimerValues[i - 1] / 60);
                                            blnValueSelected = true;
                                            break;
                                        case ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_ON:
                                            img.Source = Singleton<PcConfig>.Instance.GetIcon("timer_on.ico");
                                            txtExtra.Text = String.Format("{0}s", cLine.TimerValues[i - 1]);
                                            blnValueSelected = true;
                                            break;
                                        default:
                                            break;
                                    }

                                    if(blnValueSelected == true)
                                        pnlControlAndValue.Children.Add(pnlRightControlAndValueBorder);
                                }

                                break;
                            case ControlModuleV3.Intern1:
                            case ControlModuleV3.Intern2:

                                // Sounders read only the first entry of Values. The icon and the
                                // text are added even when the value matches neither case, and
                                // then both stay empty.
                                Image imgSounder = new Image();
                                imgSounder.Width = 15;
                                imgSounder.Height = 15;
                                imgSounder.Margin = new Thickness(2);
                                RenderOptions.SetBitmapScalingMode(imgSounder, BitmapScalingMode.HighQuality);

                                TextBlock txtSounderValue = new TextBlock();
                                txtSounderValue.Text = string.Empty;
                                txtSounderValue.Height = 20;

                                switch (cLine.Values[0])
                                {
                                    // The two enum members that mean relay off and relay on for a
                                    // relay module choose the continuous and pulse display for a
                                    // sounder.
                                    case ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU:
                                        imgSounder.Source = Singleton<PcConfig>.Instance.GetIcon("sounder_on.ico");
                                        txtSounderValue.Text = Singleton<PcConfig>.Instance.GetString("continuous");
                                        break;
                                    case ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:
                                        imgSounder.Source = Singleton<PcConfig>.Instance.GetIcon("sounder_pulse.ico");
                                        txtSounderValue.Text = Singleton<PcConfig>.Instance.GetString("pulse");
                                        break;
                                    default:
                                        break;
                                }

                                pnlControlAndValue.Children.Add(imgSounder);
                                pnlControlAndValue.Children.Add(txtSounderValue);

                                break;
                            default:
                                break;
                        }
                        
                        // The values go after the module name at the end of the line. The bordered
                        // row is then added to the control's list of lines.
                        pnlLine.Children.Add(pnlControlAndValue);
                        pnlLines.Children.Add(pnlLineBorder);
                    }

                    // The control title keeps the control value as a boxed int in its Tag, and
                    // SelectControl forwards it to the editor.
                    ucControl.Title.Content = control.Name;
                    ucControl.Title.MouseEnter += SelectLabel;
                    ucControl.Title.MouseLeave += UnSelectLabel;
                    ucControl.Title.Tag = (int)control.Value;
                    ucControl.Title.MouseDown += SelectControl;
                    ucControl.FoldingContent.Children.Add(pnlLines);

                    pnlControlsTitle.Children.Add(ucControl);
                }

                // All control folders are gathered under one controls folder, whose title has no
                // hover or click handlers of its own.
                UserControlFoldingContent ucControlLine = new UserControlFoldingContent();
                ucControlLine.Title.Content = Singleton<PcConfig>.Instance.GetString("controls");
                ucControlLine.FoldingContent.Children.Add(pnlControlsTitle);

                pnlContent.Children.Add(ucControlLine);
            }

            #endregion

            #region General

            // The General folder is always built. Option values are listed as label/value pairs
            // through the two-column GetPanelValues, with a 200-unit label column.
            StackPanel pnlGeneralTitle = new StackPanel();

            #region Generic parameters

            pnlGeneralTitle.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("options"),TextDecorations = TextDecorations.Underline });
            pnlGeneralTitle.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("central_name"), 200, Singleton<PcConfig>.Instance.Parameters.General.CentralName));

            // The central version is listed only when VersionCentral is non-zero. It is formatted
            // with one decimal under the invariant culture, so 3 gives "3.0" whatever decimal
            // separator the user's culture has.
            if (Singleton<PcConfig>.Instance.Parameters.VersionCentral != 0)
            {
                pnlGeneralTitle.Children.Add(GetPanelValues(
                    Singleton<PcConfig>.Instance.GetString("central_version"), 200,
                    Singleton<PcConfig>.Instance.Parameters.VersionCentral.ToString("0.0", CultureInfo.InvariantCulture)));
            }

            pnlGeneralTitle.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("serial_number"), 200, Singleton<PcConfig>.Instance.Parameters.General.SerialNumber));
            pnlGeneralTitle.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("project_name"), 200, Singleton<PcConfig>.Instance.Parameters.General.ProjectName));
            // The general Control is stored as a value and shown by name through GetControlName.
            pnlGeneralTitle.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("control"), 200, Singleton<PcConfig>.Instance.Parameters.GetControlName(Singleton<PcConfig>.Instance.Parameters.General.Control)));
            pnlGeneralTitle.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("backbeep"), 200, Singleton<PcConfig>.Instance.GetString(Singleton<PcConfig>.Instance.Parameters.General.Backbeep ? "yes" : "no")));
            pnlGeneralTitle.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("winter_summer"), 200, Singleton<PcConfig>.Instance.GetString(Singleton<PcConfig>.Instance.Parameters.General.WinterSummer ? "yes" : "no")));
            pnlGeneralTitle.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("auto_reset_faults"), 200, Singleton<PcConfig>.Instance.GetString(Singleton<PcConfig>.Instance.Parameters.General.AutomaticReset ? "yes" : "no")));

            pnlGeneralTitle.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("users"), TextDecorations = TextDecorations.Underline });
            // Users are listed one per line, joined with Environment.NewLine.
            pnlGeneralTitle.Children.Add(new TextBlock() { Text = string.Join(Environment.NewLine, Singleton<PcConfig>.Instance.Parameters.General.Users) });
            pnlGeneralTitle.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("evacuation"), TextDecorations = TextDecorations.Underline });
            // Direct evacuation shows yes or no. When it is on, the switch time is appended with
            // the hour and minute in their default text, so hour 7 and minute 30 give "<yes>
            // [7:30]".
            pnlGeneralTitle.Children.Add(GetPanelValues(
                Singleton<PcConfig>.Instance.GetString("evacuation_direct"), 200,
                String.Format(
                    "{0}{1}",
                    Singleton<PcConfig>.Instance.GetString(Singleton<PcConfig>.Instance.Parameters.General.SwitchEvacuationDirect ? "yes" : "no"),
                    Singleton<PcConfig>.Instance.Parameters.General.SwitchEvacuationDirect ?
                        String.Format(
                            " [{0}:{1}]",
                            Singleton<PcConfig>.Instance.Parameters.General.SwitchEvacuationHour,
                            Singleton<PcConfig>.Instance.Parameters.General.SwitchEvacuationMinute
                        ) :
                        String.Empty
                    )
                )
             );
            // The reaction time is shown with its own ToString and no unit.
            pnlGeneralTitle.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("evacuation_reaction_time"), 200, Singleton<PcConfig>.Instance.Parameters.General.EvacuationReaction.ToString()));

            // Clicking the General title opens the general editor. No item is passed, because the
            // section holds a single set of options.
            UserControlFoldingContent ucGenericParameters = new UserControlFoldingContent();
            ucGenericParameters.Title.Content = Singleton<PcConfig>.Instance.GetString("general");
            ucGenericParameters.Title.MouseEnter += SelectLabel;
            ucGenericParameters.Title.MouseLeave += UnSelectLabel;
            ucGenericParameters.Title.MouseDown += SelectGeneral;
            ucGenericParameters.FoldingContent.Children.Add(pnlGeneralTitle);

            pnlContent.Children.Add(ucGenericParameters);

            #endregion

            #region Periphery

            // The periphery list shows every zone first and then the extra periphery entries of
            // General. Each row has a number, a wrapping name, an optional version state icon and
            // a version text.
            StackPanel pnlPeripheryTitle = new StackPanel();

            StackPanel pnlLabelsPeriphery = new StackPanel();
            pnlLabelsPeriphery.Orientation = Orientation.Horizontal;
            pnlLabelsPeriphery.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("number_short"), Width = 50 });
            pnlLabelsPeriphery.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("name"), Width = 400 });
            pnlLabelsPeriphery.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("version"), Width = 50 });

            pnlPeripheryTitle.Children.Add(pnlLabelsPeriphery);
            pnlPeripheryTitle.Children.Add(new Separator());

            foreach (Zone zone in Singleton<PcConfig>.Instance.Parameters.Zones)
            {
                StackPanel pnlPeripheryZone = new StackPanel();
                pnlPeripheryZone.Orientation = Orientation.Horizontal;
                
                pnlPeripheryZone.Children.Add(new TextBlock() { Text = String.Format("{0}", zone.Address), Width = 50 });
                pnlPeripheryZone.Children.Add(new TextBlock() { Text = String.Format("{0}", zone.Name), Width = 400, TextWrapping = TextWrapping.Wrap });
                // Zones without AskPeriphery get no icon and an empty version text. Their version
                // cell therefore sits directly after the name column, without the icon's width.
                if(zone.AskPeriphery != null)
                {
                    Image imgPeripheryVersion = new Image();
                    imgPeripheryVersion.Width = 10;
                    imgPeripheryVersion.Height = 10;
                    imgPeripheryVersion.Margin = new Thickness(0, 0, 5, 0);
                    imgPeripheryVersion.Source = PeripheryVersionImageConvertor.ConvertStateToImage(zone.AskPeriphery.VersionState);
                    RenderOptions.SetBitmapScalingMode(imgPeripheryVersion, BitmapScalingMode.HighQuality);

                    pnlPeripheryZone.Children.Add(imgPeripheryVersion);
                }
                pnlPeripheryZone.Children.Add(new TextBlock() { Text = String.Format("{0}",zone.AskPeriphery !=null ? zone.AskPeriphery.VersionGUI: string.Empty), Width = 50 });

                pnlPeripheryTitle.Children.Add(pnlPeripheryZone);
            }

            // The separator between the two lists appears only when both are non-empty.
            if (Singleton<PcConfig>.Instance.Parameters.Zones.Count > 0
                && Singleton<PcConfig>.Instance.Parameters.General.Periphery.Count > 0)
                pnlPeripheryTitle.Children.Add(new Separator());

            // Extra periphery rows use DisplayNumber and DisplayName and the same icon logic as
            // zones. Their version column is 100 wide instead of the 50 used for zone rows.
            foreach (Periphery periphery in Singleton<PcConfig>.Instance.Parameters.General.Periphery)
            {
                StackPanel pnlPeriphery = new StackPanel();
                pnlPeriphery.Orientation = Orientation.Horizontal;
                
                pnlPeriphery.Children.Add(new TextBlock() { Text = String.Format("{0}", periphery.DisplayNumber), Width = 50 });
                pnlPeriphery.Children.Add(new TextBlock() { Text = String.Format("{0}", periphery.DisplayName), Width = 400, TextWrapping = TextWrapping.Wrap });
                if (periphery.AskPeriphery != null)
                {
                    Image imgPeripheryVersion = new Image();
                    imgPeripheryVersion.Width = 10;
                    imgPeripheryVersion.Height = 10;
                    imgPeripheryVersion.Margin = new Thickness(0, 0, 5, 0);
                    imgPeripheryVersion.Source = PeripheryVersionImageConvertor.ConvertStateToImage(periphery.AskPeriphery.VersionState);
                    RenderOptions.SetBitmapScalingMode(imgPeripheryVersion, BitmapScalingMode.HighQuality);

                    pnlPeriphery.Children.Add(imgPeripheryVersion);
                }
                pnlPeriphery.Children.Add(new TextBlock() { Text = String.Format("{0}", periphery.AskPeriphery != null ? periphery.AskPeriphery.VersionGUI : string.Empty), Width = 100 });

                pnlPeripheryTitle.Children.Add(pnlPeriphery);
            }

            UserControlFoldingContent ucPeriphery = new UserControlFoldingContent();
            ucPeriphery.Title.Content = Singleton<PcConfig>.Instance.GetString("periphery");
            ucPeriphery.Title.MouseEnter += SelectLabel;
            ucPeriphery.Title.MouseLeave += UnSelectLabel;
            ucPeriphery.Title.MouseDown += SelectPeriphery;
            ucPeriphery.FoldingContent.Children.Add(pnlPeripheryTitle);

            pnlContent.Children.Add(ucPeriphery);

            #endregion

            #region Outputs

            // Outputs are shown when there are action values, or when some detector type offers an
            // Intern1 or Intern2 control module. The folder lists 16-relay module outputs first
            // and the remaining outputs in a second, separately sorted block.
            if (
                Singleton<PcConfig>.Instance.Parameters.Blob.ActionValues.Count > 0
                || Singleton<PcConfig>.Instance.Parameters.Detectors.Exists(d => d.Type.ControlModulesV3.Contains(ControlModuleV3.Intern1) || d.Type.ControlModulesV3.Contains(ControlModuleV3.Intern2))
                )
            {
                #region alle outputs voor eigen centrale

                StackPanel pnlOutputTitle = new StackPanel();

                StackPanel pnlLabelsOutput = new StackPanel();
                pnlLabelsOutput.Orientation = Orientation.Horizontal;
                pnlLabelsOutput.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("module"), Width = 200 });
                pnlLabelsOutput.Children.Add(new TextBlock() { Text = Singleton<PcConfig>.Instance.GetString("name"), Width = 400 });

                pnlOutputTitle.Children.Add(pnlLabelsOutput);
                pnlOutputTitle.Children.Add(new Separator());

                // The first block lists only action values whose Central equals the token's
                // CentralNumber and whose Module is the 16-relay module.
                List<ActionValue> lstActCentralOutput = Singleton<PcConfig>.Instance.Parameters.Blob.ActionValues.FindAll(av =>
                             av.Central == Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber
                             && av.Module == ControlModuleV3.CONTROL_MODULE_RELAIS_16);

                // Entries are ordered by Address, then by Relay within the same address: (2,5),
                // (1,9), (1,3) become (1,3), (1,9), (2,5). List.Sort is not stable, so entries
                // equal in both keys may swap places.
                lstActCentralOutput.Sort((x, y) =>
                {
                    Int32 rtn = x.Address.CompareTo(y.Address);
                    if(rtn == 0)
                        return x.Relay.CompareTo(y.Relay);

                    return rtn;
                });

                foreach (ActionValue av in lstActCentralOutput)
                {
                    StackPanel pnlOutput = new StackPanel();
                    pnlOutput.Orientation = Orientation.Horizontal;

                    pnlOutput.Children.Add(new TextBlock() { Text = String.Format("{0}", av.GetFullModule()), Width = 200 });
                    pnlOutput.Children.Add(new TextBlock() { Text = String.Format("{0}", av.GetFullName()), Width = 400 });

                    pnlOutputTitle.Children.Add(pnlOutput);
                }

                #endregion

                #region alle outputs voor andere centrales

                // The second block starts with one built ActionValue per detector whose type has
                // Intern1 and one per detector whose type has Intern2, so a type offering both
                // yields two entries. Each uses the own central number, the detector's zone,
                // address and name, and zeros for the other two arguments.
                List<ActionValue> lstActOtherCentralOutput = new List<ActionValue>();

                foreach (Detector pnlCentralDetSounder in Singleton<PcConfig>.Instance.Parameters.Detectors.FindAll(d => d.Type.ControlModulesV3.Contains(ControlModuleV3.Intern1)))
                {
                    lstActOtherCentralOutput.Add(new ActionValue(Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber, pnlCentralDetSounder.Zone, pnlCentralDetSounder.Address, ControlModuleV3.Intern1, 0, 0, pnlCentralDetSounder.Name));
                }
                foreach (Detector pnlCentralDetOldSounder in Singleton<PcConfig>.Instance.Parameters.Detectors.FindAll(d => d.Type.ControlModulesV3.Contains(ControlModuleV3.Intern2)))
                {
                    lstActOtherCentralOutput.Add(new ActionValue(Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber, pnlCentralDetOldSounder.Zone, pnlCentralDetOldSounder.Address, ControlModuleV3.Intern2, 0, 0, pnlCentralDetOldSounder.Name));
                }
                // Own-central action values of any module other than the 16-relay module join the
                // built entries before sorting.
                lstActOtherCentralOutput.AddRange(Singleton<PcConfig>.Instance.Parameters.Blob.ActionValues.FindAll(av =>
                            av.Central == Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber
                            && av.Module != ControlModuleV3.CONTROL_MODULE_RELAIS_16));

                // Entries are sorted by Zone, then Address. Entries with the same zone and
                // address, such as a detector's two sounder entries, end up next to each other in
                // no fixed order.
                lstActOtherCentralOutput.Sort((x, y) =>
                {
                    Int32 rtn = x.Zone.CompareTo(y.Zone);
                    if (rtn == 0)
                        return x.Address.CompareTo(y.Address);

                    return rtn;
                });

                foreach (ActionValue av in lstActOtherCentralOutput)
                {
                    StackPanel pnlOutput = new StackPanel();
                    pnlOutput.Orientation = Orientation.Horizontal;

                    pnlOutput.Children.Add(new TextBlock() { Text = av.GetFullModule(), Width = 200 });
                    pnlOutput.Children.Add(new TextBlock() { Text = String.Format("{0}", av.GetFullName()), Width = 400 });

                    pnlOutputTitle.Children.Add(pnlOutput);
                }

                #endregion

                UserControlFoldingContent ucOutput = new UserControlFoldingContent();
                ucOutput.Title.Content = Singleton<PcConfig>.Instance.GetString("output");
                ucOutput.Title.MouseEnter += SelectLabel;
                ucOutput.Title.MouseLeave += UnSelectLabel;
                ucOutput.Title.MouseDown += SelectOutput;
                ucOutput.FoldingContent.Children.Add(pnlOutputTitle);

                pnlContent.Children.Add(ucOutput);
            }

            #endregion

            #region Advanced

            // The Advanced folder is always built and uses a wider 300-unit label column. Several
            // of its rows combine two flags into one text.
            StackPanel pnlAdvancedTitle = new StackPanel();

            pnlAdvancedTitle.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("technician_mode"), TextDecorations = TextDecorations.Underline });
            pnlAdvancedTitle.Children.Add(GetPanelValues(
                    Singleton<PcConfig>.Instance.GetString("technician_mode_logging"), 300,
                    Singleton<PcConfig>.Instance.GetString(Singleton<PcConfig>.Instance.Parameters.General.AdvancedLogbookTechnician ? "yes" : "no")
                )
            );

            pnlAdvancedTitle.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("panels"), TextDecorations = TextDecorations.Underline });
            pnlAdvancedTitle.Children.Add(GetPanelValues(
                    Singleton<PcConfig>.Instance.GetString("only_evacuation_delayed"), 300,
                    Singleton<PcConfig>.Instance.GetString(Singleton<PcConfig>.Instance.Parameters.General.AdvancedSwitchoverOnlyDelay ? "yes" : "no")
                )
            );
            // Start/stop shows only the warning text, or, when AdvancedSirenesStartStop is set,
            // warning plus evacuation sirens as "<warning> / <evacuation sirens>".
            pnlAdvancedTitle.Children.Add(GetPanelValues(
                    Singleton<PcConfig>.Instance.GetString("sirenes_start_stop"), 300,
                    Singleton<PcConfig>.Instance.Parameters.General.AdvancedSirenesStartStop ?
                        String.Format(
                            "{0} / {1}",
                            Singleton<PcConfig>.Instance.GetString("warning"),
                            Singleton<PcConfig>.Instance.GetString("evacuation_sirenes")
                        ) :
                        Singleton<PcConfig>.Instance.GetString("warning")
                )
            );

            // Out-of-service lists the options that are set, separated by commas. Both flags give
            // "<evacuation sirens>, <evacuation silence reset>", and a single "/" is shown when
            // neither is set.
            if (Singleton<PcConfig>.Instance.Parameters.General.AdvancedSirenesOutServiceEvacSirenes
                || Singleton<PcConfig>.Instance.Parameters.General.AdvancedSirenesOutServiceEvacSilenceReset)
            {
                List<string> lstSirenes = new List<string>();
                if (Singleton<PcConfig>.Instance.Parameters.General.AdvancedSirenesOutServiceEvacSirenes)
                    lstSirenes.Add(Singleton<PcConfig>.Instance.GetString("evacuation_sirenes"));
                if (Singleton<PcConfig>.Instance.Parameters.General.AdvancedSirenesOutServiceEvacSilenceReset)
                    lstSirenes.Add(Singleton<PcConfig>.Instance.GetString("evacuation_silence_reset"));

                pnlAdvancedTitle.Children.Add(GetPanelValues(
                        Singleton<PcConfig>.Instance.GetString("sirenes_out_service"), 300,
                        string.Join(", ",lstSirenes)
                    )
                );
            }
            else
                pnlAdvancedTitle.Children.Add(GetPanelValues(
                        Singleton<PcConfig>.Instance.GetString("sirenes_out_service"), 300, "/"
                    )
                );

            pnlAdvancedTitle.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("evacuation_activates_general_alarm"), TextDecorations = TextDecorations.Underline });
            // The general-alarm triggers are joined the same way and written into the 500-wide
            // left column with an empty right column. A "/" takes their place when neither flag is
            // set.
            if (Singleton<PcConfig>.Instance.Parameters.General.AdvancedEvacGeneralAlarmEvacKey
                || Singleton<PcConfig>.Instance.Parameters.General.AdvancedEvacGeneralAlarmEvacDetector)
            {
                List<string> lstEvacGenAl = new List<string>();
                if (Singleton<PcConfig>.Instance.Parameters.General.AdvancedEvacGeneralAlarmEvacKey)
                    lstEvacGenAl.Add(Singleton<PcConfig>.Instance.GetString("evacuation_key"));
                if (Singleton<PcConfig>.Instance.Parameters.General.AdvancedEvacGeneralAlarmEvacDetector)
                    lstEvacGenAl.Add(Singleton<PcConfig>.Instance.GetString("evacuation_detector"));

                pnlAdvancedTitle.Children.Add(GetPanelValues(
                        string.Join(", ", lstEvacGenAl), 500,
                        string.Empty
                    )
                );
            }
            else
                pnlAdvancedTitle.Children.Add(GetPanelValues("/", 500, string.Empty));

            UserControlFoldingContent ucAdvanced = new UserControlFoldingContent();
            ucAdvanced.Title.Content = Singleton<PcConfig>.Instance.GetString("advanced");
            ucAdvanced.Title.MouseEnter += SelectLabel;
            ucAdvanced.Title.MouseLeave += UnSelectLabel;
            ucAdvanced.Title.MouseDown += SelectAdvanced;
            ucAdvanced.FoldingContent.Children.Add(pnlAdvancedTitle);

            pnlContent.Children.Add(ucAdvanced);

            #endregion

            #region Token

            // The Token folder always shows the configuration row. Number, maximum centrals and
            // type are added only when the token is enabled, and the repeat functions only when
            // TokenNew is false.
            StackPanel pnlTokenTitle = new StackPanel();

            pnlTokenTitle.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("options"), TextDecorations = TextDecorations.Underline });
            pnlTokenTitle.Children.Add(GetPanelValues(
                    Singleton<PcConfig>.Instance.GetString("configuration"), 200,
                    Singleton<PcConfig>.Instance.GetString(Singleton<PcConfig>.Instance.Parameters.Token.Enabled ? "token_enable" : "token_disable")
                )
            );

            if (Singleton<PcConfig>.Instance.Parameters.Token.Enabled)
            {
                pnlTokenTitle.Children.Add(GetPanelValues(
                        Singleton<PcConfig>.Instance.GetString("number"), 200,
                        Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber.ToString()
                    )
                );
                pnlTokenTitle.Children.Add(GetPanelValues(
                        Singleton<PcConfig>.Instance.GetString("max_centrals"), 200,
                        Singleton<PcConfig>.Instance.Parameters.Token.MaxCentrals.ToString()
                    )
                );
                pnlTokenTitle.Children.Add(GetPanelValues(
                        Singleton<PcConfig>.Instance.GetString("type"), 200,
                        Singleton<PcConfig>.Instance.GetString(Singleton<PcConfig>.Instance.Parameters.Token.TokenNew ? "v3_token" : "v2_token")
                    )
                );
                if (!Singleton<PcConfig>.Instance.Parameters.Token.TokenNew)
                {
                    pnlTokenTitle.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("repeat_functions"), TextDecorations = TextDecorations.Underline });
                    // Repeat rows use the three-column GetPanelValues: two 200-wide cells for a
                    // pair of settings and a last cell holding the broadcast word or nothing. Each
                    // setting shows its number when its send flag is set and "/" otherwise.
                    // OldSendAlarm true with OldAlarm 4, and OldSendFault false, give "<alarm> :
                    // 4" and "<fault> : /".
                    pnlTokenTitle.Children.Add(GetPanelValues(
                            String.Format(
                                "{0} : {1}",
                                Singleton<PcConfig>.Instance.GetString("alarm"),
                                Singleton<PcConfig>.Instance.Parameters.Token.OldSendAlarm ? Singleton<PcConfig>.Instance.Parameters.Token.OldAlarm.ToString() : "/"
                            ), 200,
                            String.Format(
                                "{0} : {1}",
                                Singleton<PcConfig>.Instance.GetString("fault"),
                                Singleton<PcConfig>.Instance.Parameters.Token.OldSendFault ? Singleton<PcConfig>.Instance.Parameters.Token.OldFault.ToString() : "/"
                            )
                            , 200,
                            Singleton<PcConfig>.Instance.Parameters.Token.OldBroadcastAlarmFault ? Singleton<PcConfig>.Instance.GetString("broadcast") : string.Empty
                        )
                    );
                    // Silence reset, service test and delayed evacuation follow the same pattern.
                    // The literal 1 and 2 label the two settings of each pair.
                    pnlTokenTitle.Children.Add(GetPanelValues(
                            String.Format(
                                "{0} 1 : {1}",
                                Singleton<PcConfig>.Instance.GetString("silence_reset"),
                                Singleton<PcConfig>.Instance.Parameters.Token.OldSendSilenceReset1 ? Singleton<PcConfig>.Instance.Parameters.Token.OldSilenceReset1.ToString() : "/"
                            ), 200,
                            String.Format(
                                "{0} 2 : {1}",
                                Singleton<PcConfig>.Instance.GetString("silence_reset"),
                                Singleton<PcConfig>.Instance.Parameters.Token.OldSendSilenceReset2 ? Singleton<PcConfig>.Instance.Parameters.Token.OldSilenceReset2.ToString() : "/"
                            )
                            , 200,
                            Singleton<PcConfig>.Instance.Parameters.Token.OldBroadcastSilenceReset ? Singleton<PcConfig>.Instance.GetString("broadcast") : string.Empty
                        )
                    );
                    pnlTokenTitle.Children.Add(GetPanelValues(
                            String.Format(
                                "{0} 1 : {1}",
                                Singleton<PcConfig>.Instance.GetString("service_test"),
                                Singleton<PcConfig>.Instance.Parameters.Token.OldSendOutServiceTest1 ? Singleton<PcConfig>.Instance.Parameters.Token.OldOutServiceTest1.ToString() : "/"
                            ), 200,
                            String.Format(
                                "{0} 2 : {1}",
                                Singleton<PcConfig>.Instance.GetString("service_test"),
                                Singleton<PcConfig>.Instance.Parameters.Token.OldSendOutServiceTest2 ? Singleton<PcConfig>.Instance.Parameters.Token.OldOutServiceTest2.ToString() : "/"
                            )
                            , 200,
                            Singleton<PcConfig>.Instance.Parameters.Token.OldBroadcastOutServiceTest ? Singleton<PcConfig>.Instance.GetString("broadcast") : string.Empty
                        )
                    );
                    pnlTokenTitle.Children.Add(GetPanelValues(
                            String.Format(
                                "{0} 1 : {1}",
                                Singleton<PcConfig>.Instance.GetString("evacuation_delayed"),
                                Singleton<PcConfig>.Instance.Parameters.Token.OldSendEvacDelayed1 ? Singleton<PcConfig>.Instance.Parameters.Token.OldEvacDelayed1.ToString() : "/"
                            ), 200,
                            String.Format(
                                "{0} 2 : {1}",
                                Singleton<PcConfig>.Instance.GetString("evacuation_delayed"),
                                Singleton<PcConfig>.Instance.Parameters.Token.OldSendEvacDelayed2 ? Singleton<PcConfig>.Instance.Parameters.Token.OldEvacDelayed2.ToString() : "/"
                            )
                            , 200,
                            Singleton<PcConfig>.Instance.Parameters.Token.OldBroadcastEvacDelayed ? Singleton<PcConfig>.Instance.GetString("broadcast") : string.Empty
                        )
                    );
                }
            }

            UserControlFoldingContent ucToken = new UserControlFoldingContent();
            ucToken.Title.Content = Singleton<PcConfig>.Instance.GetString("token");
            ucToken.Title.MouseEnter += SelectLabel;
            ucToken.Title.MouseLeave += UnSelectLabel;
            ucToken.Title.MouseDown += SelectToken;
            ucToken.FoldingContent.Children.Add(pnlTokenTitle);

            pnlContent.Children.Add(ucToken);

            #endregion

            #region Docu

            // The Docu folder nests three folders (general data, LCD events and notes) under one
            // docu title. Clicking that title opens the general docu editor, the same as clicking
            // its first child.
            StackPanel pnlDocuTitle = new StackPanel();

            #region Installer

            StackPanel pnlDocuTitleInstaller = new StackPanel();
            
            pnlDocuTitleInstaller.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("installer"), TextDecorations = TextDecorations.Underline });
            // Names are joined as first name, a space and last name, so an empty part leaves a
            // stray space at the start or end.
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("name"), 200, string.Format("{0} {1}", Singleton<PcConfig>.Instance.Parameters.Blob.Installer.FirstName, Singleton<PcConfig>.Instance.Parameters.Blob.Installer.LastName)));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("organisation"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Installer.Organisation));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("address"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Installer.GuiAddress));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("phone"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Installer.Phone));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("mail"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Installer.Mail));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("notes"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Installer.Notes));
            // Contacts are reduced to their names, one per line.
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("contacts"), 200, 
                string.Join(Environment.NewLine,Singleton<PcConfig>.Instance.Parameters.Blob.Installer.Contacts.Select(c=> c.Name))
                ));

            #endregion

            #region Customer

            pnlDocuTitleInstaller.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("customer"), TextDecorations = TextDecorations.Underline });
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("name"), 200, string.Format("{0} {1}", Singleton<PcConfig>.Instance.Parameters.Blob.Customer.FirstName, Singleton<PcConfig>.Instance.Parameters.Blob.Customer.LastName)));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("organisation"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Customer.Organisation));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("address"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Customer.GuiAddress));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("phone"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Customer.Phone));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("mail"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Customer.Mail));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("contacts"), 200,
                string.Join(Environment.NewLine, Singleton<PcConfig>.Instance.Parameters.Blob.Customer.Contacts.Select(c => c.Name))
                ));

            #endregion

            #region Installation

            pnlDocuTitleInstaller.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("installation"), TextDecorations = TextDecorations.Underline });
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("technician"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Technician));
            // Dates use the custom pattern dd/MM/yyyy. In .NET the '/' in a custom pattern is
            // replaced by the current culture's date separator, so the output can show dots or
            // dashes.
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("in_service"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.Date.ToString("dd/MM/yyyy")));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("last_service"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.LastService.ToString("dd/MM/yyyy")));
            // Consumption values get an "A" suffix and battery capacity an "AH" suffix, appended
            // to the value's default text.
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("current_rest"), 200, string.Format("{0}A", Singleton<PcConfig>.Instance.Parameters.Blob.ConsumptionRest)));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("current_alarm"), 200, string.Format("{0}A", Singleton<PcConfig>.Instance.Parameters.Blob.ConsumptionAlarm)));
            pnlDocuTitleInstaller.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("battery"), 200, string.Format("{0}AH", Singleton<PcConfig>.Instance.Parameters.Blob.PowerBattery)));
            // The QR value is shown as stored, under a fixed label that is not translated.
            pnlDocuTitleInstaller.Children.Add(GetPanelValues("QR", 200, Singleton<PcConfig>.Instance.Parameters.Blob.QR));

            UserControlFoldingContent ucDocuTitleInstaller = new UserControlFoldingContent();
            ucDocuTitleInstaller.Title.Content = Singleton<PcConfig>.Instance.GetString("general");
            ucDocuTitleInstaller.Title.MouseEnter += SelectLabel;
            ucDocuTitleInstaller.Title.MouseLeave += UnSelectLabel;
            ucDocuTitleInstaller.Title.MouseDown += SelectDocuGeneral;
            ucDocuTitleInstaller.FoldingContent.Children.Add(pnlDocuTitleInstaller);

            #endregion

            #region Alarm levels

            StackPanel pnlDocuTitleAlarmLevels = new StackPanel();

            // Each LCD row shows the GUI text property of the matching event setting from Blob:
            // alarm, fault, general fault, out of service and in test.
            pnlDocuTitleAlarmLevels.Children.Add(new TextBlock() { Margin = new Thickness(0, 5, 0, 0), Text = Singleton<PcConfig>.Instance.GetString("events"), TextDecorations = TextDecorations.Underline });
            pnlDocuTitleAlarmLevels.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("alarm"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.EventAlarmGUI));
            pnlDocuTitleAlarmLevels.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("fault"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.EventFaultGUI));
            pnlDocuTitleAlarmLevels.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("general_fault"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.EventGeneralFaultGUI));
            pnlDocuTitleAlarmLevels.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("out_service"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.EventOutServiceGUI));
            pnlDocuTitleAlarmLevels.Children.Add(GetPanelValues(Singleton<PcConfig>.Instance.GetString("in_test"), 200, Singleton<PcConfig>.Instance.Parameters.Blob.EventInTestGUI));

            UserControlFoldingContent ucDocuTitleAlarmLevels = new UserControlFoldingContent();
            // The LCD folder title is a fixed string and does not change with the language.
            ucDocuTitleAlarmLevels.Title.Content = "LCD";
            ucDocuTitleAlarmLevels.Title.MouseEnter += SelectLabel;
            ucDocuTitleAlarmLevels.Title.MouseLeave += UnSelectLabel;
            ucDocuTitleAlarmLevels.Title.MouseDown += SelectDocuLcd;
            ucDocuTitleAlarmLevels.FoldingContent.Children.Add(pnlDocuTitleAlarmLevels);

            #endregion

            #region Notes

            StackPanel pnlDocuTitleNotes = new StackPanel();
            
            // Notes are stored as RTF text. The box is created only when Notes is non-empty;
            // otherwise the notes folder is still shown, but with nothing inside.
            if (!string.IsNullOrEmpty(Singleton<PcConfig>.Instance.Parameters.Blob.Notes))
            {
                RichTextBox rtbNotes = new RichTextBox();
                // The box is read-only, borderless and without scroll bars, with a fixed width of
                // 800, so the notes render like static text inside the folder.
                rtbNotes.IsReadOnly = true;
                rtbNotes.AcceptsReturn = true;
                rtbNotes.BorderThickness = new Thickness(0);
                rtbNotes.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                rtbNotes.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                rtbNotes.VerticalAlignment = VerticalAlignment.Top;
                rtbNotes.HorizontalAlignment = HorizontalAlignment.Left;
                rtbNotes.Width = 800;

                // UTF8Encoding.Default is the inherited static Encoding.Default, so the string is
                // encoded with the platform default encoding. Selection.Load then parses those
                // bytes as RTF into the new, empty document.
                MemoryStream ms = new System.IO.MemoryStream(UTF8Encoding.Default.GetBytes(Singleton<PcConfig>.Instance.Parameters.Blob.Notes));
                rtbNotes.Selection.Load(ms, DataFormats.Rtf);
                pnlDocuTitleNotes.Children.Add(rtbNotes);
            }

            UserControlFoldingContent ucDocuTitleNotes = new UserControlFoldingContent();
            ucDocuTitleNotes.Title.Content = Singleton<PcConfig>.Instance.GetString("notes");
            ucDocuTitleNotes.Title.MouseEnter += SelectLabel;
            ucDocuTitleNotes.Title.MouseLeave += UnSelectLabel;
            ucDocuTitleNotes.Title.MouseDown += SelectDocuNotes;
            ucDocuTitleNotes.FoldingContent.Children.Add(pnlDocuTitleNotes);

            #endregion

            // The order of these three calls sets the display order of the docu subfolders.
            pnlDocuTitle.Children.Add(ucDocuTitleInstaller);
            pnlDocuTitle.Children.Add(ucDocuTitleAlarmLevels);
            pnlDocuTitle.Children.Add(ucDocuTitleNotes);

            UserControlFoldingContent ucDocu = new UserControlFoldingContent();
            ucDocu.Title.Content = Singleton<PcConfig>.Instance.GetString("docu");
            ucDocu.Title.MouseEnter += SelectLabel;
            ucDocu.Title.MouseLeave += UnSelectLabel;
            ucDocu.Title.MouseDown += SelectDocuGeneral;
            ucDocu.FoldingContent.Children.Add(pnlDocuTitle);

            pnlContent.Children.Add(ucDocu);

            #endregion

            #endregion
        }

        /// <summary>
        /// Clears Selected on the shared ControlFlagGui. Because the dots of a column and the
        /// legend entry hold the same instance, the change shows through each of them.
        /// </summary>
        private void LeaveControlFlag(object sender, MouseEventArgs e)
        {
            (((sender as Border).Tag as ControlFlagGui)).Selected = false;
        }

        /// <summary>
        /// Sets Selected on the shared flag object while the mouse is over a dot. The sender must
        /// be a Border whose Tag is a ControlFlagGui, as ReloadContent sets up.
        /// </summary>
        private void EnterControlFlag(object sender, MouseEventArgs e)
        {
            (((sender as Border).Tag as ControlFlagGui)).Selected = true;
        }

        /// <summary>
        /// Builds a two-column row: a wrapping label column fixed at leftSize and an auto-sized
        /// value column. With leftSize 200 for every row of a section, all the values start at the
        /// same horizontal position.
        /// </summary>
        private Grid GetPanelValues(string left,Int32 leftSize,string right)
        {
            Grid pnlValuesGrid = new Grid();
            pnlValuesGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(leftSize) });
            pnlValuesGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

            TextBlock text1 = new TextBlock();
            text1.TextWrapping = TextWrapping.Wrap;
            text1.Text = left;
            Grid.SetColumn(text1, 0);

            TextBlock text2 = new TextBlock();
            text2.Text = right;
            Grid.SetColumn(text2, 1);

            pnlValuesGrid.Children.Add(text1);
            pnlValuesGrid.Children.Add(text2);

            return pnlValuesGrid;
        }

        /// <summary>
        /// Builds a three-cell row used by the token repeat functions. The first two cells take the
        /// given widths and the last takes its natural size; unlike the Grid overload, none of the
        /// texts wrap.
        /// </summary>
        private StackPanel GetPanelValues(string left, Int32 leftSize, string middle, Int32 middleSize, string right)
        {
            StackPanel pnlMachine = new StackPanel();
            pnlMachine.Orientation = Orientation.Horizontal;

            TextBlock tb = new TextBlock();
            tb.Width = leftSize;
            tb.Text = left;

            TextBlock tb2 = new TextBlock();
            tb2.Width = middleSize;
            tb2.Text = middle;

            TextBlock tb3 = new TextBlock();
            tb3.Text = right;

            pnlMachine.Children.Add(tb);
            pnlMachine.Children.Add(tb2);
            pnlMachine.Children.Add(tb3);

            return pnlMachine;
        }

        /// <summary>
        /// Sets the hover colour for section titles. The sender must be a Label, as the Title
        /// controls of the folders are.
        /// </summary>
        private void SelectLabel(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = Constants.StandardGreenBrush;
        }

        /// <summary>
        /// Restores black on leave, whatever colour the title had before the hover.
        /// </summary>
        private void UnSelectLabel(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = new SolidColorBrush(Colors.Black);
        }

        /// <summary>
        /// Colours every cell of the row stored in the sender's Tag, so hovering any cell
        /// highlights the whole row. Every child of that row must be a TextBlock for the loop cast
        /// to succeed.
        /// </summary>
        private void SelectRow(object sender, MouseEventArgs e)
        {
            StackPanel pnlRow = (sender as TextBlock).Tag as StackPanel;
            foreach (TextBlock txt in pnlRow.Children)
                txt.Foreground = Constants.StandardGreenBrush;
        }

        /// <summary>
        /// Resets a row to black. It is used for active detectors and for group and level rows.
        /// </summary>
        private void UnSelectRow(object sender, MouseEventArgs e)
        {
            StackPanel pnlRow = (sender as TextBlock).Tag as StackPanel;
            foreach (TextBlock txt in pnlRow.Children)
                txt.Foreground = new SolidColorBrush(Colors.Black);
        }

        /// <summary>
        /// Resets a row to blue, the colour inactive detectors are drawn in, so the row keeps
        /// showing as inactive after hover.
        /// </summary>
        private void UnSelectRowInactive(object sender, MouseEventArgs e)
        {
            StackPanel pnlRow = (sender as TextBlock).Tag as StackPanel;
            foreach (TextBlock txt in pnlRow.Children)
                txt.Foreground = new SolidColorBrush(Colors.Blue);
        }

        /// <summary>
        /// Passes the Zone stored in the title's Tag to the editor callback.
        /// </summary>
        private void SelectZone(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.Zone, (sender as Label).Tag);
        }

        /// <summary>
        /// The sender is the row panel whose Tag is the Detector. A click on any of its cells
        /// bubbles up to this handler.
        /// </summary>
        private void SelectDetector(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.Detector, (sender as StackPanel).Tag);
        }

        private void SelectGroup(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.Group, (sender as StackPanel).Tag);
        }

        private void SelectLevel(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.Level, (sender as StackPanel).Tag);
        }

        /// <summary>
        /// The Tag here is the control value as a boxed int, not a ControlLine.
        /// </summary>
        private void SelectControl(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.Control, (sender as Label).Tag);
        }

        /// <summary>
        /// Whole-section editors get null as their object, because no single item is selected.
        /// </summary>
        private void SelectGeneral(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.General, null);
        }

        private void SelectPeriphery(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.Periphery, null);
        }

        private void SelectOutput(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.Output, null);
        }

        private void SelectAdvanced(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.Advanced, null);
        }

        private void SelectToken(object sender, MouseButtonEventArgs e)
        {
            mLoadComponent.Invoke(ParameterType.Token, null);
        }

        /// <summary>
        /// Used by both the docu folder title and its general subfolder, so both open the same
        /// editor.
        /// </summary>
        private void SelectDocuGeneral(object sender, MouseButtonEventArgs e)
        {
            mLoadComponentDocu.Invoke(ParameterTypeDocu.General);
        }

        private void SelectDocuLcd(object sender, MouseButtonEventArgs e)
        {
            mLoadComponentDocu.Invoke(ParameterTypeDocu.Lcd);
        }

        private void SelectDocuNotes(object sender, MouseButtonEventArgs e)
        {
            mLoadComponentDocu.Invoke(ParameterTypeDocu.Notes);
        }
    }
}
