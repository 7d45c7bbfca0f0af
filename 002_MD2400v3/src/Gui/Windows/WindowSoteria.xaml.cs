/*
 * Lists the detectors of one zone and address range and reads a drift value from each over the
 * serial link, one request at a time. Choosing a zone fills the range boxes, and CheckRange
 * rebuilds the detector list from the zone and range. The scan button queues one request per
 * listed detector in mAskItems, and AskNext sends the head of the queue. Each 0x55/0x44 reply
 * updates the matching row and calls AskNext again, so the queue drains one reply at a time. A
 * timeout empties the queue. The list can be exported to CSV.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Logica di interazione per WindowSoteria.xaml
    /// </summary>
    public partial class WindowSoteria : WindowBase
    {
        /// <summary>
        /// Requests still to be sent during a scan. It is non-empty only while a scan runs, and
        /// btnScan_Click starts a new scan only when it is empty.
        /// </summary>
        private Queue<SendValue> mAskItems;
        /// <summary>
        /// Rows shown in mField. CheckRange rebuilds them, and replies fill in their DriftValue.
        /// </summary>
        private ObservableCollection<DetectorSoteria> mValues;

        public WindowSoteria() : base(true, false, false)
        {
            InitializeComponent();

            mValues = new ObservableCollection<DetectorSoteria>();
            mAskItems = new Queue<SendValue>();

            // Only zones whose periphery version is 3.0 or higher are offered; a zone never asked
            // for its version is left out. With none, nothing is selected and the list stays empty.
            foreach (Zone zone in Singleton<PcConfig>.Instance.Parameters.Zones.FindAll(z => z.AskPeriphery?.Version >= 3.0))
                cbZoneFilter.Items.Add(zone);

            cbZoneFilter.DisplayMemberPath = "NumberName";
            cbZoneFilter.SelectedIndex = cbZoneFilter.Items.Count > 0 ? 0 : -1;

            // Drift is the only entry offered, so every scan queues drift requests.
            cbAskData.Items.Add(new NameValue<SoteriaAskData>(SoteriaAskData.DRIFT, "drift", true, true));

            cbAskData.DisplayMemberPath = "Name";
            cbAskData.SelectedIndex = 0;

            // mField gets this same collection, so later Clear, Add and DriftValue changes act on
            // what it holds.
            mField.Values = mValues;
        }

        /// <summary>
        /// Both connected branches end with the button enabled. While a scan is pending, a click on
        /// it does nothing, because btnScan_Click only starts when the queue is empty.
        /// </summary>
        protected override void CentralConnected(object sender, bool e)
        {
            if (e)
            {
                if (mAskItems.Count > 0)
                {
                    btnScan.IsEnabled = true;
                }
                else
                {
                    btnScan.IsEnabled = e;
                }
            }
            else
                btnScan.IsEnabled = false;
        }

        protected override void LanguageChanged(object sender)
        {
            Title = "Soteria";

            lblScanning.Content = Singleton<PcConfig>.Instance.GetString("scan");
            lblZone.Content = Singleton<PcConfig>.Instance.GetString("zone");
            lblRange.Content = Singleton<PcConfig>.Instance.GetString("range");

            btnScan.Content = Singleton<PcConfig>.Instance.GetString("refresh");
            btnExport.Content = Singleton<PcConfig>.Instance.GetString("export");

            lblFunction.Content = Singleton<PcConfig>.Instance.GetString("function");

            ttStartScan.Content = Singleton<PcConfig>.Instance.GetString("start_scan_tt");
            ttStopScan.Content = Singleton<PcConfig>.Instance.GetString("stop_scan_tt");
            ttScan.Content = Singleton<PcConfig>.Instance.GetString("analog_scan_tt");
            ttExportHistory.Content = Singleton<PcConfig>.Instance.GetString("export_history_tt");
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            IoPacket received = new IoPacket(e.Packet);

            switch (received.Group)
            {
                case 0x55:
                    switch (received.Code)
                    {
                        case 0x44:
                            // The body carries the detector address in bytes 0 and 1 and the zone
                            // in byte 2. Both must match a listed row.
                            DetectorSoteria soteria = mValues.FirstOrDefault(d => d.Detector.Address == Utils.MergeValue(received.Body[0], received.Body[1]) && d.Detector.Zone == received.Body[2]);

                            // Bytes 3 and 4 must equal the 0x00 and 0x03 passed to AskDetectorNVM
                            // in btnScan_Click.
                            if (soteria != null && received.Body[5] == 1 && received.Body[3] == 0 && received.Body[4] == 3)
                            {
                                // Only the low five bits are kept, giving 0 to 31. For example, a
                                // merged 0x0127 gives 0x07.
                                soteria.DriftValue = Utils.MergeValue(received.Body[6], received.Body[7]) & 0x1F;
                            }

                            // Runs for every 0x55/0x44 packet, even one that matched no row or
                            // failed the check, so each reply advances the scan by one request.
                            AskNext();
                            break;
                    }

                    break;
            }
        }

        private void AskNext()
        {
            if (mAskItems.Count > 0)
            {
                // Counts requests sent, so the bar reaches Maximum when the last one goes out.
                pbScanning.Value += 1;

                Singleton<PcConfig>.Instance.Serial.Send(mAskItems.Dequeue(), 5, 1, TimeOutCallBack, RetryCallBack);
            }
            else
                btnScan.IsEnabled = Singleton<PcConfig>.Instance.Connected;
        }

        /// <summary>
        /// Both bounds must parse and lie in 1..254. Only detectors of the selected zone with
        /// AppoloProtocolCode 3 and an address in start..stop inclusive are listed. A start above
        /// stop lists nothing.
        /// </summary>
        private void CheckRange()
        {
            int start, stop, zone;

            int max = 0xFE;
            bool okStart = false;
            bool okStop = false;

            if (int.TryParse(tbStartScan.Text, out start) && start >= 1 && start <= max)
                okStart = true;

            if (int.TryParse(tbStopScan.Text, out stop) && stop >= 1 && stop <= max)
                okStop = true;

            tbStartScan.Template = FindResource(okStart ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tbStopScan.Template = FindResource(okStop ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;

            // Runs even when the range is invalid, so a bad range empties the list and drops any
            // drift values already read.
            mValues.Clear();

            if (okStart && okStop && cbZoneFilter.SelectedItem != null)
            {
                zone = (cbZoneFilter.SelectedItem as Zone).Address;

                foreach (Detector detector in Singleton<PcConfig>.Instance.Parameters.Detectors.FindAll(d => d.Zone == zone && d.Address >= start && d.Address <= stop && d.Type.AppoloProtocolCode == 3))
                    mValues.Add(new DetectorSoteria(detector));
            }
        }

        private void RetryCallBack(List<byte> packet)
        {

        }

        /// <summary>
        /// The queue is emptied first, so AskNext takes its empty branch and re-enables the button
        /// before the error is shown.
        /// </summary>
        private void TimeOutCallBack(List<byte> packet)
        {
            mAskItems.Clear();

            AskNext();

            MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action_failed"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void tbStartScan_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckRange();
        }

        private void tbStopScan_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckRange();
        }

        private void tbNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any non-digit in the typed text rejects the input, so the range boxes take digits
            // only.
            Regex regex = new Regex("[^0-9]+");

            e.Handled = regex.IsMatch(e.Text);
        }

        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            // Ignored while a scan is pending.
            if (mAskItems.Count == 0)
            {
                SoteriaAskData askData = (cbAskData.SelectedItem as NameValue<SoteriaAskData>).Value;

                foreach (DetectorSoteria detector in mValues)
                {
                    // Clears earlier results, so a detector that gets no valid reply shows an
                    // empty value.
                    detector.DriftValue = null;

                    if (askData == SoteriaAskData.DRIFT)
                        mAskItems.Enqueue(PcConfigV3.AskDetectorNVM(Singleton<PcConfig>.Instance.CentralSelected, detector.Detector.Address, (Byte)detector.Detector.Zone, 0x00, 0x03));
                }

                pbScanning.Value = 0;
                // With no listed detectors, Maximum is 0 and AskNext at once re-enables the
                // button.
                pbScanning.Maximum = mAskItems.Count;

                btnScan.IsEnabled = false;

                AskNext();
            }
        }

        /// <summary>
        /// Writes the listed detectors with their drift values to a CSV file, one line each; a
        /// detector without a valid reply gets an empty drift column.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = CsvSaveDialog(string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("drift"), Singleton<PcConfig>.Instance.Parameters.General.CentralName));

                if (saveFileDialog.ShowDialog() == true)
                {
                    // The file is written as UTF-8, and the using block closes it even if a write
                    // throws.
                    using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(saveFileDialog.OpenFile(), Encoding.UTF8))
                    {
                        // Columns are separated by semicolons, and each line ends with one.
                        outputFile.WriteLine(string.Format("{0};{1};{2};{3};", Singleton<PcConfig>.Instance.GetString("zone"),
                                                                               Singleton<PcConfig>.Instance.GetString("detector"),
                                                                               Singleton<PcConfig>.Instance.GetString("name"),
                                                                               Singleton<PcConfig>.Instance.GetString("drift")));

                        foreach (DetectorSoteria ds in mValues)
                            outputFile.WriteLine(string.Format("{0};{1};{2};{3};", ds.Detector.Zone, ds.Detector.Address, ds.Detector.Name, ds.DriftValue));
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure from the dialog or the file writing ends up here, and the partly
                // written file is left as is.
                MessageBox.Show(err.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void cbZoneFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbZoneFilter.SelectedItem != null)
            {
                Zone zone = cbZoneFilter.SelectedItem as Zone;

                // This uses the same zone and protocol-code filter as CheckRange, but with no
                // address bounds.
                List<Detector> detectors = Singleton<PcConfig>.Instance.Parameters.Detectors.FindAll(d => d.Zone == zone.Address && d.Type.AppoloProtocolCode == 3);

                if (detectors.Count > 0)
                {
                    // The range is set to cover all such detectors. For example, addresses 5, 12
                    // and 40 give 5 to 40. With none found, the boxes keep their old text.
                    int start = detectors.Min(d => d.Address);
                    int stop = detectors.Max(d => d.Address);

                    // Each assignment raises TextChanged and runs CheckRange, so CheckRange can
                    // run three times here. The call below covers the case where the text did not
                    // change.
                    tbStartScan.Text = start.ToString();
                    tbStopScan.Text = stop.ToString();
                }

                CheckRange();
            }
        }

        private void cbAskData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
