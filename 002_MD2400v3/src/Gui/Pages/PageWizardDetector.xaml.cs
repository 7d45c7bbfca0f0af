/*
 * Drives the wizard step where the detectors of each zone are collected, either by scanning the
 * central over the serial link or by adding and removing address ranges by hand. A scan fills
 * mScanning with (zone, address) pairs; ScanDetector sends one type query for the head pair, and
 * PacketReceived handles the reply, stores the result in the shared parameter set and then calls
 * ScanDetector again. Only one query is outstanding at a time, and a timeout or an empty queue
 * ends the scan through SetScanning(false). The filter control rebuilds the list from GetDetectors
 * through CallBackFilter, and NextCallBack checks the collected detectors before the wizard may
 * move on.
 */
using MisaVia;
using MisaVia.Detector;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Logica di interazione per PageWizardDetector.xaml
    /// </summary>
    public partial class PageWizardDetector : PageWizard
    {
        /// <summary>
        /// mLoading is true while lbDetectors_SelectionChanged updates the type combo, and
        /// cbDetectorType_DropDownClosed ignores the combo while it is set; mIsScanning is the
        /// state that btnScan toggles and that disables btnSpecifyScanned.
        /// </summary>
        private bool mLoading, mIsScanning;

        /// <summary>
        /// Shared parameter set that supplies the zones, detectors, status list and action values
        /// this page reads and edits.
        /// </summary>
        private Data.Parameters.Parameters mParameter;
        /// <summary>
        /// Queue of (zone address, detector address) pairs still to be queried; the head is sent
        /// next and removed before sending, and the queue is empty whenever no scan runs.
        /// </summary>
        private List<Tuple<int, int>> mScanning;
        /// <summary>
        /// Guards mScanning between ScanDetector and btnNextZone_Click so that skipping a zone and
        /// taking the next pair do not interleave.
        /// </summary>
        private Mutex mMutex;

        public PageWizardDetector(Data.Parameters.Parameters parameter)
        {
            this.InitializeComponent();

            mLoading = false;
            mIsScanning = false;
            mScanning = new List<Tuple<int, int>>();
            mMutex = new Mutex();

            mParameter = parameter;
            base.CheckValid += new Delegates.VoidGeneric<bool>(this.UserControlWizardDetector_CheckValid);

            this.tbStartScan.Text = "1";
            // The highest detector address is 254 with Soteria and 126 otherwise; SetScanning,
            // btnAdd_Click and btnRemoveRange_Click check ranges against the same limit.
            this.tbStopScan.Text = Singleton<PcConfig>.Instance.Soteria ? 254.ToString() : 126.ToString();
            // The filter control pulls its values from GetDetectors and pushes the filtered result
            // to CallBackFilter, which refills lbDetectors.
            this.ucFilter.ValuesFunction = new Func<List<Detector>>(this.GetDetectors);
            this.ucFilter.CallBack = new Action<List<Detector>>(this.CallBackFilter);
            this.ucFilter.Parameters = mParameter;
            this.ucFilter.AddFilterLine(false);
            this.cbAddSelection.ItemsSource = mParameter.Zones;
            this.cbZoneFilter.DisplayMemberPath = "Name";
            this.cbAddSelection.DisplayMemberPath = "NumberName";
            this.cbDetectorType.DisplayMemberPath = "Name";
            foreach (DetectorType detector in Singleton<PcConfig>.Instance.Detectors)
            {
                this.cbDetectorType.Items.Add(detector);
            }
            // Puts the page in its idle state: empty queue, progress at zero and the input
            // controls enabled.
            this.SetScanning(false);
        }

        /// <summary>
        /// Reloads every label, button and tooltip text from the PcConfig string table by key, so
        /// the page follows a language switch without being rebuilt.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            lblDetectors.Content = Singleton<PcConfig>.Instance.GetString("detectors");
            lblFilter.Content = Singleton<PcConfig>.Instance.GetString("filter");
            btnDetectorName.Content = Singleton<PcConfig>.Instance.GetString("change_names");

            lblHeaderDetector.Text = Singleton<PcConfig>.Instance.GetString("detector");
            lblHeaderType.Text = Singleton<PcConfig>.Instance.GetString("type");
            lblHeaderScan.Text = Singleton<PcConfig>.Instance.GetString("scan");

            lblScanning.Content = Singleton<PcConfig>.Instance.GetString("scan");
            lblRange.Content = Singleton<PcConfig>.Instance.GetString("range");
            lblRange2.Content = Singleton<PcConfig>.Instance.GetString("range");
            lblFunction.Content = Singleton<PcConfig>.Instance.GetString("function");
            lblFunction2.Content = Singleton<PcConfig>.Instance.GetString("function");
            lblScanProgress.Text = Singleton<PcConfig>.Instance.GetString("scan_progress");
            lblType2.Content = Singleton<PcConfig>.Instance.GetString("type");
            lblZone.Content = Singleton<PcConfig>.Instance.GetString("zone");
            lblZoneBis.Content = Singleton<PcConfig>.Instance.GetString("zone");
            lblDetector.Content = Singleton<PcConfig>.Instance.GetString("detector");
            btnNextZone.Content = Singleton<PcConfig>.Instance.GetString("next_zone");
            ttScanNextZone.Content = Singleton<PcConfig>.Instance.GetString("next_zone_tt");
            btnScan.Content = Singleton<PcConfig>.Instance.GetString("scan");
            ttScan.Content = Singleton<PcConfig>.Instance.GetString("wizard_detector_scan_tt");

            lblManual.Content = Singleton<PcConfig>.Instance.GetString("manual");
            // Button captions combine two strings, for example the "add" text followed by the
            // lower-cased "detectors" text.
            btnAddText.Text = $"{Singleton<PcConfig>.Instance.GetString("add")} {Singleton<PcConfig>.Instance.GetString("detectors").ToLower()}";
            btnRemoveRangeText.Text = $"{Singleton<PcConfig>.Instance.GetString("remove")} {Singleton<PcConfig>.Instance.GetString("detectors").ToLower()}";
            ttRemoveRange.Content = Singleton<PcConfig>.Instance.GetString("remove_detector_range_tt");
            btnRemoveText.Text = Singleton<PcConfig>.Instance.GetString("remove");
            ttRemove.Content = Singleton<PcConfig>.Instance.GetString("remove_detector_tt");
            lblDetectorType.Content = Singleton<PcConfig>.Instance.GetString("type");

            lblStatus.Content = Singleton<PcConfig>.Instance.GetString("status_added_detectors");

            btnSpecifyScanned.Content = Singleton<PcConfig>.Instance.GetString("specify_scanned_type");
            ttSpecifyScanned.Content = Singleton<PcConfig>.Instance.GetString("specify_scanned_type_tt");
            btnAcceptAllSpecific.Content = Singleton<PcConfig>.Instance.GetString("accept_all_specify_scanned_type");
            ttAcceptAllSpecific.Content = Singleton<PcConfig>.Instance.GetString("accept_all_specify_scanned_type_tt");

            ttStartScan.Content = Singleton<PcConfig>.Instance.GetString("start_scan_tt");
            ttStopScan.Content = Singleton<PcConfig>.Instance.GetString("stop_scan_tt");
            ttStartAdd.Content = Singleton<PcConfig>.Instance.GetString("start_selection_tt");
            ttStopAdd.Content = Singleton<PcConfig>.Instance.GetString("stop_selection_tt");
            ttAdd.Content = Singleton<PcConfig>.Instance.GetString("add_detector_tt");
            ttDetectorType.Content = Singleton<PcConfig>.Instance.GetString("detector_type_selection_tt");
        }

        /// <summary>
        /// Only group 0x55, code 0x3C is handled, the reply to the type query sent by ScanDetector:
        /// Body[0] is the zone address, Body[1..2] the detector address and Body[3..6] the nibbles
        /// of the type code.
        /// </summary>
        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            IoPacket p = new IoPacket(e.Packet);
            switch (p.Group)
            {
                case 0x55:
                    switch (p.Code)
                    {
                        case 0x3C:
                            int address = Utils.MergeValue(p.Body[1], p.Body[2]);
                            // Stays true unless AddDetectors returns false, so a reply for an
                            // unknown zone or an empty slot still moves the scan on to the next
                            // pair.
                            bool hasNext = true;

                            // A reply whose zone address is not among the configured zones records
                            // nothing.
                            Zone zone = mParameter.Zones.FirstOrDefault(z => z.Address == p.Body[0]);
                            if (zone != null)
                            {
                                // A merged type code of 0x7F7F is handled as no device at this
                                // address.
                                if (Utils.MergeNibblesToShort(p.Body[3], p.Body[4], p.Body[5], p.Body[6]) != 0x7F7F)
                                {
                                    // A code can match several detector types; the first is used,
                                    // and when there is more than one the detector is marked MULTI
                                    // so the user can choose later.
                                    List<DetectorType> types = Singleton<PcConfig>.Instance.GetDetectorType(Utils.MergeNibblesToShort(p.Body[3], p.Body[4], p.Body[5], p.Body[6]));

                                    Detector detector = new Detector(zone.Address, address, true)
                                    {
                                        Type = types[0],
                                        CustomerCodeCheck = types[0].CustomerCodeCheck,
                                        Scanned = types.Count > 1 ? ScannedStatus.MULTI : ScannedStatus.OK
                                    };

                                    // On a rescan, a detector at the same zone and address whose
                                    // type was already settled (OK) keeps that type when the reply
                                    // is ambiguous, so an earlier choice is not lost.
                                    Detector parameterD = mParameter.Detectors.FirstOrDefault(d => d.Address == address && d.Zone == zone.Address);
                                    if (parameterD != null && parameterD.Scanned == ScannedStatus.OK && types.Count > 1)
                                    {
                                        detector.Type = parameterD.Type;
                                        detector.CustomerCodeCheck = parameterD.CustomerCodeCheck;
                                        detector.Scanned = ScannedStatus.OK;
                                    }

                                    // Clears any sirene-group reference that points at this
                                    // address before a device is placed there.
                                    CheckSireneGroup(zone.Address, address);
                                    // A false return from AddDetectors ends the scan below instead
                                    // of querying the next pair.
                                    hasNext = mParameter.AddDetectors(zone, new List<Detector>() { detector });

                                    lbDetectors.ScrollIntoView(detector);
                                }
                                else
                                {
                                    // An empty slot does not remove a detector that is already
                                    // known there; it only marks it ABSENT.
                                    Detector detector = mParameter.Detectors.FirstOrDefault(d => d.Address == address && d.Zone == zone.Address);
                                    if (detector != null)
                                    {
                                        detector.Scanned = ScannedStatus.ABSENT;
                                    }
                                }

                                // Refreshes the filtered list and the zone status without
                                // resetting the zone chosen for manual adding.
                                ucFilter.CallBackChanged();
                                RefreshZoneValue(false);
                            }

                            // The next query is sent only after this reply has been handled, which
                            // keeps one request in flight.
                            if (hasNext)
                            {
                                ScanDetector();
                            }
                            else
                            {
                                SetScanning(false);
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs when the page is shown: selects the first zone for manual adding and rebuilds the
        /// zone filter from the current zones.
        /// </summary>
        public override void LoadControl()
        {
            RefreshZoneValue(true);
            RefreshZoneValuesScanning();
        }

        /// <summary>
        /// Returns false to keep the wizard on this page. Having no detectors blocks it outright,
        /// while ambiguous types, sirene-group conflicts and count mismatches only warn, and the
        /// user may go on by answering Yes.
        /// </summary>
        public override bool NextCallBack()
        {
            bool ret = true;

            List<string> warning = new List<string>();
            List<string> error = new List<string>();

            //DEVE ESSERCI ALMENO UN RILEVATORE
            if (mParameter.Detectors.Count == 0)
            {
                error.Add(Singleton<PcConfig>.Instance.GetString("error_wizard_no_detectors"));
            }

            if (error.Count > 0)
            {
                MessageBox.Show(string.Join(Environment.NewLine, error), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            if (mParameter.Detectors.Exists(d => d.Scanned == ScannedStatus.MULTI))
            {
                warning.Add(Singleton<PcConfig>.Instance.GetString("warning_wizard_detector_scan_multi"));
            }

            // Zones 1 to 16 are checked. If a zone holds sounders whose type uses a sirene group,
            // they all get sirene group 126 when address 126 is free in that zone; for example,
            // zone 3 with two such sounders and nothing at 126 gets both set to 126, but a
            // detector at 126 gives a warning for zone 3 instead. The assignment stays even if the
            // user later answers No.
            for (int i = 1; i <= 16; i++)
            {
                if (mParameter.Detectors.Exists(d => d.Type.Image == DetectorTypeIcon.SOUNDER && d.Zone == i && d.Type.SireneGroup))
                {
                    if (!mParameter.Detectors.Exists(d => d.Address == 126 && d.Zone == i))
                    {
                        List<Detector> sirene = mParameter.Detectors.FindAll(d => d.Type.Image == DetectorTypeIcon.SOUNDER && d.Type.SireneGroup && d.Zone == i);
                        foreach (Detector s in sirene)
                        {
                            s.SireneGroup = 126;
                        }
                    }
                    else
                    {
                        warning.Add(string.Format(Singleton<PcConfig>.Instance.GetString("warning_zone_detector_sirenegroup_x"), i));
                    }
                }
            }

            // Compares each zone's WizardCount with the detectors found in it; the first mismatch
            // adds a single warning and stops the loop.
            foreach (Zone zone in mParameter.Zones)
            {
                if (zone.WizardCount != mParameter.Detectors.Count(d => d.Zone == zone.Address))
                {
                    warning.Add(Singleton<PcConfig>.Instance.GetString("warning_wizard_detector_scan_count"));
                    break;
                }
            }

            if (warning.Count > 0)
            {
                // A blank line separates the warnings from the proceed question; any answer other
                // than Yes keeps the page.
                warning.Add(Environment.NewLine);
                warning.Add(Singleton<PcConfig>.Instance.GetString("proceed_question"));
                if (MessageBox.Show(string.Join(Environment.NewLine, warning), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Receives the filtered detectors from ucFilter and replaces the list content with them.
        /// </summary>
        private void CallBackFilter(List<Detector> detectors)
        {
            lbDetectors.Items.Clear();
            foreach (Detector detector in detectors)
            {
                lbDetectors.Items.Add(detector);
            }
        }

        /// <summary>
        /// Follows the page's validity: an invalid page disables the editing controls, while
        /// btnRemove is only ever disabled here because selection changes enable it.
        /// </summary>
        private void UserControlWizardDetector_CheckValid(object sender, bool e)
        {
            lbDetectors.IsEnabled = e;
            btnAdd.IsEnabled = e;
            if (!e)
            {
                btnRemove.IsEnabled = false;
            }
            btnRemoveRange.IsEnabled = e;

            btnScan.IsEnabled = e;

            // When CheckControlInvalid returns true for the list, the list stays enabled whatever
            // e is.
            lbDetectors.IsEnabled = CheckControlInvalid(lbDetectors) ? true : e;
        }

        /// <summary>
        /// Enabled only when no scan runs, at least one detector is selected, every selected one is
        /// MULTI and all share the first one's ApolloCode; for example, two MULTI detectors with
        /// the same code enable it, but adding one OK detector to the selection disables it.
        /// </summary>
        private void CheckSpecifyScannedEnable()
        {
            List<Detector> selectedDetectors = lbDetectors.SelectedItems.Cast<Detector>().ToList();
            btnSpecifyScanned.IsEnabled = !mIsScanning
                && selectedDetectors.Count(d => d.Scanned == ScannedStatus.MULTI) == selectedDetectors.Count
                && !selectedDetectors.Any(d => d.Type.ApolloCode != selectedDetectors[0].Type.ApolloCode) && selectedDetectors.Count > 0;
        }

        /// <summary>
        /// When a device takes an address in a zone, detectors of that zone whose SireneGroup
        /// points at that address are reset to 0, and the sirene-group action values of this
        /// central for that zone and address are dropped from the blob; nothing is removed when no
        /// detector pointed there.
        /// </summary>
        private void CheckSireneGroup(int zone, int detector)
        {
            List<Detector> detectors = mParameter.Detectors.FindAll(d => d.Zone == zone && d.SireneGroup == detector);
            foreach (Detector d in detectors)
            {
                d.SireneGroup = 0;
            }

            if (detectors.Count > 0)
            {
                mParameter.Blob.ActionValues.RemoveAll(av => av.Central == mParameter.Token.CentralNumber
                    && av.Module == ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP
                    && av.Zone == zone
                    && av.Address == detector);
            }
        }

        /// <summary>
        /// Rebinds the zone status list and refreshes the zone combo; resetIndex also selects its
        /// first zone.
        /// </summary>
        private void RefreshZoneValue(bool resetIndex)
        {
            lbZoneStatus.ItemsSource = mParameter.Status;
            cbAddSelection.Items.Refresh();
            if (resetIndex)
            {
                cbAddSelection.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds the scan filter with an "all zones" entry first, whose zone list is filled with
        /// every zone address in the same loop, followed by one entry per zone, and selects "all".
        /// </summary>
        private void RefreshZoneValuesScanning()
        {
            cbZoneFilter.Items.Clear();
            ZoneSelection all = new ZoneSelection(new List<int>(), Singleton<PcConfig>.Instance.GetString("all_zones"));
            cbZoneFilter.Items.Add(all);
            foreach (Zone zone in mParameter.Zones)
            {
                cbZoneFilter.Items.Add(new ZoneSelection(new List<int> { zone.Address }, zone.NumberName));
                all.Zones.Add(zone.Address);
            }
            cbZoneFilter.SelectedIndex = 0;
        }

        /// <summary>
        /// Starts or stops a scan and sets the controls to match. Starting needs both range boxes
        /// to parse, an empty queue and both ends within 1 to the address limit; a parse failure or
        /// a non-empty queue returns without any change.
        /// </summary>
        private void SetScanning(bool on)
        {
            if (on)
            {
                int start, stop;
                if (int.TryParse(tbStartScan.Text, out start) && int.TryParse(tbStopScan.Text, out stop) && mScanning.Count == 0)
                {
                    int max = Singleton<PcConfig>.Instance.Soteria ? 254 : 126;
                    if (start >= 1 && start <= max && stop >= 1 && stop <= max)
                    {
                        ZoneSelection selection = cbZoneFilter.SelectedItem as ZoneSelection;
                        if (selection != null)
                        {
                            foreach (int zone in selection.Zones)
                            {
                                // Each selected zone is paired with every address of the range;
                                // two zones and a range yielding three addresses give six pairs
                                // and a progress maximum of 6.
                                foreach (int d in GeneralUtilities.GetRange(start, stop))
                                {
                                    mScanning.Add(Tuple.Create(zone, d));
                                }
                            }

                            pbScanning.Maximum = mScanning.Count;
                            pbScanning.Value = 0;
                            // Sends the first query; the rest follow one by one from
                            // PacketReceived.
                            ScanDetector();
                        }
                    }
                    else
                    {
                        MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("warning_start_stop_address_x_y"), 1, max), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // With the queue cleared, a reply that arrives later makes ScanDetector find
                // nothing and call SetScanning(false) again, so no further query is sent.
                pbScanning.Value = 0;
                mScanning.Clear();
            }

            lblScanInfo.Content = string.Empty;

            mIsScanning = on;
            btnScan.Content = Singleton<PcConfig>.Instance.GetString(on ? "stop" : "scan");

            // Disabled on both start and stop; ScanDetector enables it again for each pair it
            // sends.
            btnNextZone.IsEnabled = false;
            cbZoneFilter.IsEnabled = !on;
            cbAddSelection.IsEnabled = !on;
            tbStartScan.IsEnabled = !on;
            tbStopScan.IsEnabled = !on;
            ucFilter.IsEnabled = !on;
            lbDetectors.IsEnabled = !on;

            tbStartAdd.IsEnabled = !on;
            tbStopAdd.IsEnabled = !on;
            btnRemoveRange.IsEnabled = !on;
            btnAdd.IsEnabled = !on;

            btnAcceptAllSpecific.IsEnabled = !on;
            // When stopping, the type combo and the remove button are left unchanged because
            // lbDetectors_SelectionChanged sets them from the selection.
            if (on)
            {
                cbDetectorType.IsEnabled = !on;
                btnRemove.IsEnabled = !on;
            }
        }
        /// <summary>
        /// Takes the head pair under the mutex, updates progress and status text and sends the type
        /// query for that zone and address, with TimeoutCallBack for a missing reply; an empty
        /// queue ends the scan.
        /// </summary>
        private void ScanDetector()
        {
            mMutex.WaitOne();
            if (mScanning.Count > 0)
            {
                // Next zone is offered while the current zone address is below that of the last
                // zone in the list; with zones 1 to 4 it is enabled while scanning zone 2 and
                // disabled in zone 4.
                btnNextZone.IsEnabled = mScanning[0].Item1 < mParameter.Zones[mParameter.Zones.Count - 1].Address;
                pbScanning.Value++;
                Tuple<int, int> t = mScanning[0];
                mScanning.RemoveAt(0);
                lblScanInfo.Content = $"{Singleton<PcConfig>.Instance.GetString("scan")} > {Singleton<PcConfig>.Instance.GetString("zone")} {t.Item1} {Singleton<PcConfig>.Instance.GetString("detector")} {t.Item2}";
                Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.AskDetectorType(Singleton<PcConfig>.Instance.CentralSelected, (byte)t.Item1, t.Item2), TimeoutCallBack);
            }
            else
            {
                SetScanning(false);
            }
            mMutex.ReleaseMutex();
        }

        /// <summary>
        /// A missing reply ends the whole scan and reports an error; the received data is not used.
        /// </summary>
        private void TimeoutCallBack(List<byte> data)
        {
            SetScanning(false);
            MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_scanning_timeout"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Copies the detector list into a new list that the filter control works on.
        /// </summary>
        private List<Detector> GetDetectors()
        {
            List<Detector> ret = new List<Detector>();
            foreach (Detector detector in mParameter.Detectors)
            {
                ret.Add(detector);
            }
            return ret;
        }

        #region GUI

        /// <summary>
        /// Opens the rename dialog for the selected detectors and refreshes the filter afterwards
        /// so the new names show.
        /// </summary>
        private void btnDetectorName_Click(object sender, RoutedEventArgs e)
        {
            List<Detector> detectors = lbDetectors.SelectedItems.Cast<Detector>().ToList();
            WindowDetectorNames itemSelection = new WindowDetectorNames(detectors, mParameter)
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
            };
            itemSelection.ShowDialog();

            this.ucFilter.CallBackChanged();
        }

        /// <summary>
        /// Updates the buttons and the type combo from the selection; mLoading keeps
        /// cbDetectorType_DropDownClosed from applying a type during this update.
        /// </summary>
        private void lbDetectors_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            mLoading = true;

            List<Detector> selectedDetectors = lbDetectors.SelectedItems.Cast<Detector>().ToList();

            btnRemove.IsEnabled = selectedDetectors.Count > 0;
            btnDetectorName.IsEnabled = selectedDetectors.Count > 0;
            cbDetectorType.IsEnabled = selectedDetectors.Count > 0;

            // The combo shows the shared type only when every selected detector has the same
            // TypeCode, using its index in PcConfig.Detectors, which matches the order the
            // constructor filled the combo in; mixed types or an empty selection give -1.
            cbDetectorType.SelectedIndex = selectedDetectors.Any(d => d.Type.TypeCode != selectedDetectors[0].Type.TypeCode) || selectedDetectors.Count == 0
                ? -1 : Singleton<PcConfig>.Instance.Detectors.IndexOf(Singleton<PcConfig>.Instance.Detectors.Find(dt => dt.TypeCode == selectedDetectors[0].Type.TypeCode));

            CheckSpecifyScannedEnable();

            mLoading = false;
        }

        /// <summary>
        /// Clicking a detector's scan icon selects it, and for a MULTI detector opens the type
        /// chooser with the types matching its ApolloFullCode.
        /// </summary>
        private void Scanned_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Detector detector = (sender as Image).DataContext as Detector;

            lbDetectors.SelectedItem = detector;
            if (detector.Scanned == ScannedStatus.MULTI)
            {
                WindowSelectDetectorType itemSelection = new WindowSelectDetectorType(mParameter, Singleton<PcConfig>.Instance.GetDetectorType(detector.Type.ApolloFullCode), new List<Detector> { detector })
                {
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
                };
                itemSelection.ShowDialog();

                lbDetectors.Items.Refresh();
            }
        }

        private void tbNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects any typed text that has a non-digit character, so the range boxes only take
            // numbers from typing.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            // The same button starts or stops a scan, depending on mIsScanning.
            SetScanning(!mIsScanning);
        }

        /// <summary>
        /// Adds one detector per address of the range to the zone chosen in cbAddSelection,
        /// clearing sirene-group references to each address first; text that does not parse is
        /// ignored without a message.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            int start, stop;
            if (int.TryParse(tbStartAdd.Text, out start) && int.TryParse(tbStopAdd.Text, out stop))
            {
                int max = Singleton<PcConfig>.Instance.Soteria ? 254 : 126;
                if (start >= 1 && start <= max && stop >= 1 && stop <= max)
                {
                    Zone zone = cbAddSelection.SelectedItem as Zone;
                    List<Detector> detectors = new List<Detector>();
                    foreach (int d in GeneralUtilities.GetRange(start, stop))
                    {
                        detectors.Add(new Detector(zone.Address, d, true));
                        CheckSireneGroup(zone.Address, d);
                    }

                    mParameter.AddDetectors(zone, detectors, false, false, false);

                    this.ucFilter.CallBackChanged();
                    RefreshZoneValue(false);
                }
                else
                {
                    MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("warning_start_stop_address_x_y"), 1, max), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Removes the detectors of the chosen zone whose address lies in the range given in the
        /// add boxes; addresses without a detector are skipped.
        /// </summary>
        private void btnRemoveRange_Click(object sender, RoutedEventArgs e)
        {
            int start, stop;
            if (int.TryParse(tbStartAdd.Text, out start) && int.TryParse(tbStopAdd.Text, out stop))
            {
                int max = Singleton<PcConfig>.Instance.Soteria ? 254 : 126;
                if (start >= 1 && start <= max && stop >= 1 && stop <= max)
                {
                    Zone zone = cbAddSelection.SelectedItem as Zone;
                    List<Detector> detectors = new List<Detector>();
                    List<int> range = GeneralUtilities.GetRange(start, stop);
                    detectors.AddRange(mParameter.Detectors.FindAll(d => d.Zone == zone.Address && range.Contains(d.Address)));

                    mParameter.RemoveDetectors(detectors);

                    this.ucFilter.CallBackChanged();
                    RefreshZoneValue(false);
                }
                else
                {
                    MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("warning_start_stop_address_x_y"), 1, max), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// The list and zone status are refreshed only when RemoveDetectors returns true.
        /// </summary>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (mParameter.RemoveDetectors(lbDetectors.SelectedItems.Cast<Detector>().ToList()))
            {
                this.ucFilter.CallBackChanged();
                RefreshZoneValue(false);
            }
        }

        /// <summary>
        /// Applies the chosen type to every selected detector; each one whose type
        /// ChangeDetectorType accepts is marked NOT, since its scan result no longer describes it.
        /// </summary>
        private void cbDetectorType_DropDownClosed(object sender, EventArgs e)
        {
            if (!mLoading && cbDetectorType.SelectedItem != null)
            {
                foreach (Detector detector in lbDetectors.SelectedItems)
                {
                    if (mParameter.ChangeDetectorType(detector, cbDetectorType.SelectedItem as DetectorType, true))
                    {
                        detector.Scanned = ScannedStatus.NOT;
                    }
                }
                lbDetectors.Items.Refresh();
            }
        }

        /// <summary>
        /// Skips the rest of the current zone by removing all queued pairs of the head's zone and
        /// counting them into the progress; with 50 pairs of zone 2 left ahead of zone 3, 50 are
        /// removed and the scan continues in zone 3 when the pending reply arrives.
        /// </summary>
        private void btnNextZone_Click(object sender, RoutedEventArgs e)
        {
            mMutex.WaitOne();
            // With one pair or none left there is nothing to skip.
            if (mScanning.Count > 1)
            {
                int zone = mScanning[0].Item1;
                int removed = mScanning.RemoveAll(tu => tu.Item1 == zone);
                pbScanning.Value += removed;
            }
            mMutex.ReleaseMutex();
        }

        /// <summary>
        /// Opens the type chooser for all selected detectors, offering the types matching the first
        /// one's ApolloFullCode; CheckSpecifyScannedEnable lets the button work only when all of
        /// them are MULTI and share one ApolloCode.
        /// </summary>
        private void btnSpecifyScanned_Click(object sender, RoutedEventArgs e)
        {
            if (lbDetectors.SelectedItems.Count > 0)
            {
                WindowSelectDetectorType itemSelection = new WindowSelectDetectorType(mParameter, Singleton<PcConfig>.Instance.GetDetectorType((lbDetectors.SelectedItems[0] as Detector).Type.ApolloFullCode), lbDetectors.SelectedItems.Cast<Detector>().ToList())
                {
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
                };
                itemSelection.ShowDialog();

                lbDetectors.Items.Refresh();
                CheckSpecifyScannedEnable();
            }
        }

        /// <summary>
        /// Accepts every ambiguous detector with the type it already has, the first match from the
        /// scan, by marking it OK.
        /// </summary>
        private void btnAcceptAllSpecific_Click(object sender, RoutedEventArgs e)
        {
            foreach (Detector detector in mParameter.Detectors.FindAll(d => d.Scanned == ScannedStatus.MULTI))
            {
                detector.Scanned = ScannedStatus.OK;
            }
            lbDetectors.Items.Refresh();
        }

        #endregion
    }
}
