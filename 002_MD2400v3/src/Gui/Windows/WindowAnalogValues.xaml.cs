/*
 * Polls a fire-alarm central for live analog readings of a chosen range of detectors, one detector
 * at a time, and shows them in a list that can be exported as CSV. Choosing a zone asks the
 * central for that zone's address range, and the reply fills the start and stop boxes. CheckRange
 * turns those boxes into the (zone, detector) pairs in mRange, and SetStarted builds mValues from
 * them. AskNext then sends one request per entry, moving mPointer round the list. Each code 56
 * reply updates the matching entries, and a reply for the polled detector, or a timeout, triggers
 * the next AskNext. Observation settings mark active detectors whose value falls inside or outside
 * a chosen band, and those marks have their own export.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Utilities;
using Microsoft.Win32;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowAnalogValues : WindowBase
    {
        /// <summary>
        /// True while a scan is running; code 56 replies are only applied and the next request only
        /// sent while this is set.
        /// </summary>
        private bool mStarted;
        /// <summary>
        /// Set by PauseAsking from the field control; while true, CentralConnected leaves the scan
        /// button alone.
        /// </summary>
        private bool mPaused;
        /// <summary>
        /// Index into mValues of the detector being polled, or -1 before the first request of a
        /// scan.
        /// </summary>
        private int mPointer;
        /// <summary>
        /// (zone, detector) pairs to scan, rebuilt by CheckRange and emptied whenever the inputs
        /// are invalid or the zone changes; SetStarted refuses to start while it is empty.
        /// </summary>
        private List<Tuple<int, int>> mRange;
        /// <summary>
        /// Rows shown by mField and polled in order; rebuilt on each start.
        /// </summary>
        private ObservableCollection<DetectorAnalog> mValues;

        public WindowAnalogValues() : base(true, false, true)
        {
            InitializeComponent();

            mStarted = false;
            mPaused = false;
            mRange = new List<Tuple<int, int>>();

            mPointer = -1;

            mValues = new ObservableCollection<DetectorAnalog>();

            // The field control shares this collection, can pause or resume polling through
            // PauseAsking, and asks CheckStarted whether a scan is running.
            mField.Values = mValues;
            mField.CallBack = PauseAsking;
            mField.CanCallBack = CheckStarted;

            // The zone filter offers zones 1 to 16, each carrying its number as the value used in
            // requests and in mRange.
            for (int i = 1; i <= 16; ++i)
                cbZoneFilter.Items.Add(new NameValue<int>(i, string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("zone"), i), false, true));

            cbZoneFilter.DisplayMemberPath = "Name";
            cbZoneFilter.SelectedIndex = 0;
            // Three digits are enough for the largest address (254); CheckRange rejects anything
            // above the central's maximum.
            tbStartScan.MaxLength = 3;
            tbStopScan.MaxLength = 3;

            // Index 0 means "inside the band" and index 1 "outside"; CheckObservation relies on
            // this order.
            cbObservationType.Items.Add(Singleton<PcConfig>.Instance.GetString("range_inside"));
            cbObservationType.Items.Add(Singleton<PcConfig>.Instance.GetString("range_outside"));
            // The defaults are "outside" with a band of 0 to 127, so a reading of, for example, 50
            // lies inside the band and is not marked.
            cbObservationType.SelectedIndex = 1;

            for (int i = 0; i < 128; ++i)
            {
                cbObservationStart.Items.Add(i);
                cbObservationStop.Items.Add(i);
            }

            cbObservationStart.SelectedItem = 0;
            cbObservationStop.SelectedItem = 127;

            CheckObservationEnabled();

            Closing += WindowAnalogValues_Closing;
        }

        private void WindowAnalogValues_Closing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Also called by SetStarted, so that the scan button shows "stop" or "start" to match
        /// mStarted.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("analog_values");

            cbLogOnlyChange.Content = Singleton<PcConfig>.Instance.GetString("log_only_change");
            lblScanning.Content = Singleton<PcConfig>.Instance.GetString("scan");
            lblZone.Content = Singleton<PcConfig>.Instance.GetString("zone");
            lblRange.Content = Singleton<PcConfig>.Instance.GetString("range");
            btnScan.Content = Singleton<PcConfig>.Instance.GetString(mStarted ? "stop" : "start");
            btnExportHistory.Content = Singleton<PcConfig>.Instance.GetString("export_history");

            lblFunction.Content = Singleton<PcConfig>.Instance.GetString("function");
            lblObservation.Content = Singleton<PcConfig>.Instance.GetString("observation");
            btnResetObservation.Content = Singleton<PcConfig>.Instance.GetString("reset_observation");
            btnExportObservation.Content = Singleton<PcConfig>.Instance.GetString("export_observation");

            ttStartScan.Content = Singleton<PcConfig>.Instance.GetString("start_scan_tt");
            ttStopScan.Content = Singleton<PcConfig>.Instance.GetString("stop_scan_tt");
            ttScan.Content = Singleton<PcConfig>.Instance.GetString("analog_scan_tt");
            ttExportHistory.Content = Singleton<PcConfig>.Instance.GetString("export_history_tt");

            ttObservation.Content = Singleton<PcConfig>.Instance.GetString("observation_tt");
            ttResetObservation.Content = Singleton<PcConfig>.Instance.GetString("reset_observation_tt");
            ttExportObservation.Content = Singleton<PcConfig>.Instance.GetString("export_observation_tt");
            ttObservationType.Content = Singleton<PcConfig>.Instance.GetString("observation_type_tt");
            ttObservationStart.Content = Singleton<PcConfig>.Instance.GetString("observation_start_tt");
            ttObservationStop.Content = Singleton<PcConfig>.Instance.GetString("observation_stop_tt");
        }

        /// <summary>
        /// While scanning or paused, the button must stay enabled so the scan can be stopped, so
        /// connection changes only affect it when idle.
        /// </summary>
        protected override void CentralConnected(object sender, bool e)
        {
            if (!mStarted && !mPaused)
                btnScan.IsEnabled = e;
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            int code;

            IoPacket packet = new IoPacket(e.Packet);
            switch (packet.Group)
            {
                // Only group 85 is handled: code 56 carries live analog data, and code 81 carries
                // a zone's address range.
                case 85:
                    {
                        switch (packet.Code)
                        {
                            case 56:
                                {
                                    // code counts detectors within this reply and selects the
                                    // 3-byte block for each one.
                                    code = 0;

                                    // The reply is acknowledged even when no scan is running.
                                    Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.Ack(packet.Source, packet.Destination, packet.Code));

                                    if (mStarted)
                                    {
                                        // The body holds the first and last detector address in
                                        // bytes 0–1 and 2–3, and the zone in byte 4. From byte 5
                                        // on there is one block per detector: the value, the
                                        // level, and the flags. For example, addresses 10 to 12
                                        // use bytes 5–7, 8–10 and 11–13.
                                        int low = Utils.MergeValue(packet.Body[0], packet.Body[1]);
                                        while (low <= Utils.MergeValue(packet.Body[2], packet.Body[3]))
                                        {
                                            // Only rows already in mValues are updated. Addresses
                                            // with no row are skipped, but code still advances so
                                            // that later blocks stay aligned.
                                            DetectorAnalog da = mValues.FirstOrDefault(r => r.Detector == low && r.Zone == packet.Body[4]);
                                            if (da != null)
                                            { 
                                                int Value = packet.Body[5 + (code * 3)];
                                                // Only the low three bits of the level byte form the
                                                // level.
                                                AnalogLevelV3 Level = (AnalogLevelV3)(byte)(packet.Body[6 + (code * 3)] & 0x07);

                                                // Visibility is rechecked against the field's filter
                                                // on every reading.
                                                da.Visible = mField.CheckFilter(da);
                                                da.SetAnalogValueLevel(Value, Level, cbLogOnlyChange.IsChecked.GetValueOrDefault());

                                                da.ScannedFault = false;
                                                // Flag byte bits 0 to 6 are, in order: isolator
                                                // open, drift, LED, in alarm, active, out of service
                                                // and in test.
                                                da.IsolatorOpen = Utils.CheckBit(packet.Body[7 + (code * 3)], 0);
                                                da.Drift = Utils.CheckBit(packet.Body[7 + (code * 3)], 1);
                                                da.LED = Utils.CheckBit(packet.Body[7 + (code * 3)], 2);
                                                da.InAlarm = Utils.CheckBit(packet.Body[7 + (code * 3)], 3);
                                                da.Active = Utils.CheckBit(packet.Body[7 + (code * 3)], 4) ? ActiveValue.YES : ActiveValue.NO;
                                                da.OutService = Utils.CheckBit(packet.Body[7 + (code * 3)], 5);
                                                da.InTest = Utils.CheckBit(packet.Body[7 + (code * 3)], 6);

                                                // Observation marking applies only to detectors that
                                                // report themselves active; other active ones get
                                                // SetMarkedForced instead.
                                                if (da.Active == ActiveValue.YES)
                                                {
                                                    if (CheckObservation(Value))
                                                        da.SetMarkedValue(Value, Level, AnalogMarker.OBSERVATION_DETECTED, GetObservationString());
                                                    else
                                                        da.SetMarkedForced();
                                                }
                                            }

                                            low++;
                                            code++;
                                        }

                                        // The next request goes out only when this reply starts at
                                        // the detector being polled. Replies for other addresses
                                        // still update their rows but do not advance the poll,
                                        // which otherwise moves on after a timeout.
                                        if (Utils.MergeValue(packet.Body[0], packet.Body[1]) == mValues[mPointer].Detector &&
                                            packet.Body[4] == mValues[mPointer].Zone)
                                            AskNext(false);
                                    }
                                }
                                break;

                            case 81:
                                {

                                    // The range is applied only if the reply is for the zone still
                                    // selected, so a late answer for a previous zone cannot
                                    // overwrite the boxes.
                                    if (cbZoneFilter.SelectedItem != null)
                                    {
                                        var selected = (NameValue<int>)cbZoneFilter.SelectedItem;
                                        if (selected.Value == packet.Body[0])
                                        {
                                            int start = Utils.MergeValue(packet.Body[1], packet.Body[2]);
                                            int stop = Utils.MergeValue(packet.Body[3], packet.Body[4]);
                                            // A range of 0 to 0 is replaced by the whole address
                                            // span, 1 to 254 on Soteria or 1 to 126 otherwise.
                                            if (start == 0 && stop == 0)
                                            {
                                                start = 1;
                                                stop = Singleton<PcConfig>.Instance.Soteria ? 254 : 126;
                                            }

                                            // Setting the text also fires the TextChanged
                                            // handlers, which run CheckRange as well.
                                            tbStartScan.Text = start.ToString();
                                            tbStopScan.Text = stop.ToString();

                                            CheckRange();
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Advances the poll to the next row and sends its request. fault marks the row being left
        /// as having failed to answer, which is how timeouts are recorded.
        /// </summary>
        private void AskNext(bool fault)
        {
            if (mValues.Count > 0 && mStarted)
            {
                if (mPointer != -1)
                {
                    // The row being left stops showing as polled before the pointer moves.
                    mValues[mPointer].Polling = false;
                    if (fault)
                        mValues[mPointer].ScannedFault = true;
                }

                // skip forces at least one step forward. After that, the loop keeps stepping past
                // rows whose Active is NONE. It wraps from the end back to index 0, so the poll
                // cycles through the list for as long as the scan runs.
                bool skip = false;
                while (!skip || mValues[mPointer].Active == ActiveValue.NONE)
                {
                    mPointer++;
                    if (mPointer == mValues.Count) mPointer = 0;

                    skip = true;
                }

                mValues[mPointer].Polling = true;

                SendValue sendValue = PcConfigV3.AskAnalogLive(Singleton<PcConfig>.Instance.CentralSelected, (byte)mValues[mPointer].Zone, (byte)mValues[mPointer].Detector);
                // The expected replies are limited to code 56, the code that PacketReceived
                // handles for live values.
                sendValue.ReplyCodes.Clear();
                sendValue.ReplyCodes.Add(56);
                // If no reply arrives, TimeOutCallBack calls AskNext(true), so the poll keeps
                // moving even past detectors that do not answer.
                Singleton<PcConfig>.Instance.Serial.Send(sendValue, 5, 1, TimeOutCallBack, RetryCallBack);
            }
        }

        private void CheckObservationEnabled()
        {
            // Observation export is allowed once at least one row is marked, and only while
            // observation is off or no scan is running.
            btnExportObservation.IsEnabled = mValues.Count(v => v.Marked == AnalogMarker.OBSERVATION_DETECTED) > 0 && (cbObservation.IsChecked == false || !mStarted);
        }

        /// <summary>
        /// Validates both boxes against 1..max, shows the error template on any invalid box, and
        /// rebuilds mRange for the selected zone only when both are valid.
        /// </summary>
        private void CheckRange()
        {
            int start, stop;

            // Soteria centrals address up to 254 detectors and other centrals up to 126.
            int max = Singleton<PcConfig>.Instance.Soteria ? 254 : 126;
            bool valid_start = false, valid_stop = false;
            if (int.TryParse(tbStartScan.Text, out start) && start >= 1 && start <= max) valid_start = true;
            if (int.TryParse(tbStopScan.Text, out stop) && stop >= 1 && stop <= max) valid_stop = true;

            tbStartScan.Template = (ControlTemplate)FindResource(valid_start ? "TextBoxTemplate" : "TextBoxTemplateError");
            tbStopScan.Template = (ControlTemplate)FindResource(valid_stop ? "TextBoxTemplate" : "TextBoxTemplateError");

            // Cleared first, so any invalid input leaves mRange empty and blocks starting.
            mRange.Clear();

            if (valid_start && valid_stop && cbZoneFilter.SelectedItem != null)
            {
                int zone = ((NameValue<int>)cbZoneFilter.SelectedItem).Value;

                var range = GeneralUtilities.GetRange(start, stop);
                foreach (int o in range)
                    mRange.Add(Tuple.Create(zone, o));
            }
        }

        /// <summary>
        /// Called by the field control: on pauses polling by clearing mStarted, and off restarts it
        /// from the row after mPointer. The pointer is kept, so the poll resumes where it stopped
        /// rather than at the start.
        /// </summary>
        private void PauseAsking(bool on)
        {
            mPaused = on;
            if (on)
                mStarted = false;
            else
            {
                if (!mStarted)
                {
                    mStarted = true;
                    AskNext(false);
                }
            }
        }

        /// <summary>
        /// Starting rebuilds the rows and sends the first request. Stopping only clears the state;
        /// the last readings stay in mValues. issue records whether the change actually happens.
        /// </summary>
        private void SetStarted(bool on)
        {
            bool issue = false;

            if (on)
            {
                if (mRange.Count > 0)
                {
                    // Rows are rebuilt on each start, so readings and history from an earlier scan
                    // are discarded.
                    mValues.Clear();

                    // Zones are grouped in order 1 to 16. An empty row is inserted between two
                    // zone groups, but not before the first or after the last. For example, ranges
                    // in zones 2 and 5 give the rows for zone 2, one empty row, then the rows for
                    // zone 5.
                    bool lastempty = false;
                    for (int i = 1; i <= 16; ++i)
                    {
                        if (mRange.Exists(r => r.Item1 == i))
                        {
                            if (lastempty)
                            {
                                mValues.Add(new DetectorAnalog(0, 0, string.Empty, true));
                                lastempty = false;
                            }

                            foreach (Tuple<int, int> o in mRange.FindAll(t => t.Item1 == i))
                                mValues.Add(new DetectorAnalog(o.Item1, o.Item2, Singleton<PcConfig>.Instance.Parameters.GetDetectorName(o.Item1, o.Item2), false));

                            lastempty = true;
                        }
                    }

                    issue = true;
                }
                else
                    MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("warning_start_stop_address_x_y"), 1, Singleton<PcConfig>.Instance.Soteria ? 254 : 126), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
                issue = true;

            if (issue)
            {
                mStarted = on;

                // Reset to -1 so that the first AskNext of a new scan lands on index 0 and does
                // not clear Polling on a stale row.
                mPointer = -1;

                // Range and zone inputs are locked while scanning, because mRange and mValues must
                // not change under the running poll.
                btnExportHistory.IsEnabled = !mStarted;
                cbZoneFilter.IsEnabled = !mStarted;
                btnSelection.IsEnabled = !mStarted;
                tbStartScan.IsEnabled = !mStarted;
                tbStopScan.IsEnabled = !mStarted;
                cbLogOnlyChange.IsEnabled = !mStarted;

                CheckObservationEnabled();

                LanguageChanged(this);

                if (on)
                    AskNext(false);
            }
        }

        private void RetryCallBack(List<byte> packet)
        {
        }

        /// <summary>
        /// A timeout counts as a failed reading for the polled row, and the poll moves on.
        /// </summary>
        private void TimeOutCallBack(List<byte> packet)
        {
            AskNext(true);
        }

        private void TimeOutCallBackDummy(List<byte> packet)
        {
            btnScan.IsEnabled = true;
        }

        /// <summary>
        /// Returns true when the analog value falls inside the chosen band (type index 0) or
        /// outside it (index 1); it is always false while observation is off. It also refreshes the
        /// export button, since a new mark may have just been set.
        /// </summary>
        private bool CheckObservation(int analog)
        {
            bool highlight = false;

            if (cbObservation.IsChecked == true)
            {
                List<int> analogs = GeneralUtilities.GetRange((int)cbObservationStart.SelectedItem, (int)cbObservationStop.SelectedItem);
                if (cbObservationType.SelectedIndex == 0 && analogs.Contains(analog)) highlight = true;
                if (cbObservationType.SelectedIndex == 1 && !analogs.Contains(analog)) highlight = true;
            }

            CheckObservationEnabled();

            return highlight;
        }

        private bool CheckStarted()
        {
            return mStarted;
        }

        private string GetObservationString()
        {
            return string.Empty;
        }

        private void btnSelection_Click(object sender, RoutedEventArgs e)
        {
        }

        private void tbStartScan_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckRange();
        }

        private void tbStopScan_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckRange();
        }

        /// <summary>
        /// Blocks any typed text that contains a non-digit, so the scan boxes take only numbers.
        /// </summary>
        private void tbNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex r = new Regex("[^0-9]+");
            e.Handled = r.IsMatch(e.Text);
        }

        /// <summary>
        /// Toggles the scan; SetStarted may refuse to start, in which case mStarted stays false.
        /// </summary>
        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            SetStarted(!mStarted);
        }

        private void btnExportHistory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = CsvSaveDialog(string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("history"), Singleton<PcConfig>.Instance.Parameters.General.CentralName));

                if (saveFileDialog.ShowDialog() == true)
                {
                    // Writes semicolon-separated rows. The header has six columns, or eight on
                    // Soteria with drift and isolator added.
                    using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(saveFileDialog.OpenFile(), Encoding.UTF8))
                    {
                        if (!Singleton<PcConfig>.Instance.Soteria)
                            outputFile.WriteLine(string.Format("{0};{1};{2};{3};{4};{5};", Singleton<PcConfig>.Instance.GetString("zone"),
                                                                                           Singleton<PcConfig>.Instance.GetString("detector"),
                                                                                           Singleton<PcConfig>.Instance.GetString("name"),
                                                                                           Singleton<PcConfig>.Instance.GetString("out_service"),
                                                                                           Singleton<PcConfig>.Instance.GetString("in_test"),
                                                                                           "LED"));
                        else
                            outputFile.WriteLine(string.Format("{0};{1};{2};{3};{4};{5};{6};{7};", Singleton<PcConfig>.Instance.GetString("zone"),
                                                                                                   Singleton<PcConfig>.Instance.GetString("detector"),
                                                                                                   Singleton<PcConfig>.Instance.GetString("name"),
                                                                                                   Singleton<PcConfig>.Instance.GetString("out_service"),
                                                                                                   Singleton<PcConfig>.Instance.GetString("in_test"),
                                                                                                   Singleton<PcConfig>.Instance.GetString("drift"),
                                                                                                   Singleton<PcConfig>.Instance.GetString("isolator"),
                                                                                                   "LED"));

                        foreach (DetectorAnalog da in mValues)
                        {
                            if (da.Active == ActiveValue.YES)
                            {
                                // Each active detector gives two rows: sb1 holds its identity, its
                                // flags and the timestamp of each history entry, and sb2 holds its
                                // identity with blank flag cells, then the value of each entry.
                                // For example, without Soteria there are 3 identity fields and 3
                                // blank fields, so each value sits under its timestamp.
                                StringBuilder sb1 = new StringBuilder();
                                StringBuilder sb2 = new StringBuilder();

                                if (!Singleton<PcConfig>.Instance.Soteria)
                                    sb1.AppendFormat("{0};{1};{2};{3};{4};{5};", da.Zone, da.Detector, da.Name, da.OutService ? "X" : "", da.InTest ? "X" : "", da.LED ? "X" : "");
                                else
                                    sb1.AppendFormat("{0};{1};{2};{3};{4};{5};{6};{7};", da.Zone, da.Detector, da.Name, da.OutService ? "X" : "", da.InTest ? "X" : "", da.Drift ? "X" : "", da.IsolatorOpen ? "X" : "", da.LED ? "X" : "");

                                // The value row is written only when there is history, so a
                                // detector with no readings gives a single line.
                                if (da.History.List().Count > 0)
                                    if (!Singleton<PcConfig>.Instance.Soteria)
                                        sb2.AppendFormat("{0};{1};{2};;;;", da.Zone, da.Detector, da.Name);
                                    else
                                        sb2.AppendFormat("{0};{1};{2};;;;;;", da.Zone, da.Detector, da.Name);

                                foreach (AnalogValue o in da.History.List())
                                {
                                    sb1.AppendFormat("{0};", o.DateGUI);
                                    sb2.AppendFormat("{0};", o.Value);
                                }

                                outputFile.WriteLine(sb1.ToString());
                                if (!string.IsNullOrEmpty(sb2.ToString())) outputFile.WriteLine(sb2.ToString());
                            }
                        }

                        outputFile.Close();
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// A new zone clears the old range at once. For a real zone it asks the central for its
        /// address range, and the code 81 reply later fills the boxes.
        /// </summary>
        private void cbZoneFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mRange.Clear();

            if (cbZoneFilter.SelectedItem != null)
            {
                var selected = (NameValue<int>)cbZoneFilter.SelectedItem;

                int value = selected.Value;
                if (value == 0)
                {
                    btnSelection.Visibility = Visibility.Visible;
                    pnlRange.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btnSelection.Visibility = Visibility.Collapsed;
                    pnlRange.Visibility = Visibility.Visible;

                    Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.AskZoneRange(Singleton<PcConfig>.Instance.CentralSelected, (byte)selected.Value));
                }
            }
        }

        /// <summary>
        /// Exports only rows marked by observation. The first line carries the remark of the first
        /// marked row. Each row then has a timestamp line followed by a value line from
        /// HistoryMarker, with both lines starting with the same three identity columns so the
        /// entries line up.
        /// </summary>
        private void btnExportObservation_Click(object sender, RoutedEventArgs e)
        {
            if (mValues.Count(v => v.Marked == AnalogMarker.OBSERVATION_DETECTED) > 0)
            {
                try
                {
                    SaveFileDialog saveFileDialog = CsvSaveDialog(string.Format("{0} : {1}", Singleton<PcConfig>.Instance.GetString("observation"), Singleton<PcConfig>.Instance.Parameters.General.CentralName));

                    if (saveFileDialog.ShowDialog() == true)
                    {
                        using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(saveFileDialog.OpenFile(), Encoding.UTF8))
                        {
                            outputFile.WriteLine(string.Format("{0} : {1}", Singleton<PcConfig>.Instance.GetString("observation"), mValues.First(v => v.Marked == AnalogMarker.OBSERVATION_DETECTED).MarkedRemark));
                            outputFile.WriteLine(string.Format("{0};{1};{2}", Singleton<PcConfig>.Instance.GetString("zone"),
                                                                              Singleton<PcConfig>.Instance.GetString("detector"),
                                                                              Singleton<PcConfig>.Instance.GetString("name")));

                            foreach (DetectorAnalog da in mValues)
                            {
                                if (da.Marked == AnalogMarker.OBSERVATION_DETECTED)
                                {
                                    StringBuilder sb1 = new StringBuilder();
                                    StringBuilder sb2 = new StringBuilder();

                                    sb1.AppendFormat("{0};{1};{2};", da.Zone, da.Detector, da.Name);

                                    if (da.HistoryMarker.List().Count > 0)
                                        sb2.AppendFormat("{0};{1};{2};", da.Zone, da.Detector, da.Name);

                                    foreach (AnalogValue o in da.HistoryMarker.List())
                                    {
                                        sb1.AppendFormat("{0};", o.DateGUI);
                                        sb2.AppendFormat("{0};", o.Value);
                                    }

                                    outputFile.WriteLine(sb1.ToString());
                                    if (!string.IsNullOrEmpty(sb2.ToString())) outputFile.WriteLine(sb2.ToString());
                                }
                            }

                            outputFile.Close();
                        }
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Clears every observation mark; the observation history of each row is left as it is.
        /// </summary>
        private void btnResetObservation_Click(object sender, RoutedEventArgs e)
        {
            foreach (DetectorAnalog da in mValues)
                da.Marked = AnalogMarker.NONE;
        }

        /// <summary>
        /// While observation runs, its settings are locked and existing marks are cleared, so marks
        /// made under older settings do not mix with new ones.
        /// </summary>
        private void cbObservation_Checked(object sender, RoutedEventArgs e)
        {
            pnlObservation.IsEnabled = false;
            btnResetObservation_Click(sender, e);
        }

        /// <summary>
        /// Unlocking the settings also re-enables the export, provided any marks remain.
        /// </summary>
        private void cbObservation_Unchecked(object sender, RoutedEventArgs e)
        {
            pnlObservation.IsEnabled = true;
            CheckObservationEnabled();
        }
    }
}
