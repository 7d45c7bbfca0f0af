/*
 * Uploads the edited parameter set to the selected central over the serial link and shows its
 * progress. The constructor stops the heartbeat. CheckPartial then decides whether a short partial
 * upload of three packets is enough. If it is not, FillPacketsFull sends the whole set as numbered
 * ParameterData packets and sets ProgressMaximum to their count. PacketReceived counts
 * acknowledgements into ProgressValue and records zone and periphery status reports in two bound
 * lists; any other status report calls EnableGui, which, like a send timeout, marks the upload
 * finished. The closing handler uses the progress counts and mFinished to decide whether the
 * window may close, then restores the heartbeat and stores the parameters.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Lógica de interacción para WindowUpload.xaml
    /// </summary>
    public partial class WindowUpload : WindowBase
    {
        #region Class methods

        /// <summary>
        /// Set by EnableGui, or by CheckPartial when there is nothing to send. Once it is true, the
        /// closing handler skips both of its prompts.
        /// </summary>
        private bool mFinished;
        /// <summary>
        /// Number of ParameterData packets the panel has acknowledged. It is compared with
        /// mProgressMaximum to tell whether the upload is still running.
        /// </summary>
        private int mProgressValue;
        /// <summary>
        /// Number of packets sent in this upload: 3 for a partial upload, or the final packet
        /// counter of FillPacketsFull.
        /// </summary>
        private int mProgressMaximum;
        /// <summary>
        /// Periphery status entries, one per type, address and subtype reported by the panel. Bound
        /// to lbPeriphery.
        /// </summary>
        private ObservableCollection<ProgramPeriphery> mPeriphery;
        /// <summary>
        /// Zone status entries, keyed by type and address, plus subtype when the report carries
        /// one. Bound to lbZones.
        /// </summary>
        private ObservableCollection<ProgramPeriphery> mZones;

        public int ProgressValue
        {
            get { return mProgressValue; }
            set
            {
                // Once the value reaches the maximum, further increments are ignored, so extra
                // acknowledgements cannot push the value past the end. While both are zero, as in
                // the constructor, the value cannot change.
                if (mProgressValue != mProgressMaximum)
                {
                    mProgressValue = value;
                    OnPropertyChanged("ProgressValue");
                }
            }
        }

        public int ProgressMaximum
        {
            get { return mProgressMaximum; }
            set
            {
                // There is no guard here. Setting the maximum is what unlocks ProgressValue, whose
                // setter ignores changes while the value equals the maximum.
                mProgressMaximum = value;
                OnPropertyChanged("ProgressMaximum");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public WindowUpload() : base(false, false, false)
        {
            InitializeComponent();

            mFinished = false;
            // Both counts are still zero here, so the ProgressValue guard ignores this assignment
            // and raises no change notification.
            ProgressValue = 0;
            ProgressMaximum = 0;

            // Both collections are bound before any packet is sent, so status reports can be added
            // to them as soon as they arrive.
            mPeriphery = new ObservableCollection<ProgramPeriphery>();
            lbPeriphery.ItemsSource = mPeriphery;

            mZones = new ObservableCollection<ProgramPeriphery>();
            lbZones.ItemsSource = mZones;

            // The heartbeat is stopped and stale bytes are dropped before the first packet goes
            // out. The closing handler reverses both.
            PcConfig.Instance.HeartBeat = false;
            PcConfig.Instance.Serial.ClearBuffer();
            // CheckPartial returns true when it has handled the upload itself, either by sending
            // the partial packets or by finding nothing to send. Only a false result leads to the
            // full upload.
            if (!CheckPartial())
                FillPacketsFull();

            Closing += WindowUpload_Closing;
        }

        private void WindowUpload_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A value below the maximum means the panel has not yet confirmed every packet.
            // Closing then is refused outright instead of asking, unless the upload has ended.
            if (ProgressValue < ProgressMaximum && !mFinished)
            {
                System.Windows.MessageBox.Show(PcConfig.Instance.GetString("error_interrupt_send"),
                                               PcConfig.Instance.GetString("error"),
                                               System.Windows.MessageBoxButton.OK,
                                               System.Windows.MessageBoxImage.Error);
                e.Cancel = true;
            }
            else
            {
                // mFinished is set by EnableGui, which runs on a timeout or on a TransmissionEnd
                // that is neither Zone nor Periphery, and when nothing changed. If every packet is confirmed
                // but the final report has not arrived, the user must confirm before closing.
                if (!mFinished)
                {
                    if (System.Windows.MessageBox.Show(PcConfig.Instance.GetString("warning_interrupt_send"),
                                                       PcConfig.Instance.GetString("warning"),
                                                       System.Windows.MessageBoxButton.YesNo,
                                                       System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
                    {
                        e.Cancel = true;
                    }
                }
            }

            // This runs on every permitted close, including after a failed upload, because
            // EnableGui(true) also sets mFinished. The heartbeat is restored, and the parameters
            // are marked clean, stamped with the current time and the serial number held by
            // PcConfig, then stored.
            if (!e.Cancel)
            {
                PcConfig.Instance.Serial.ClearBuffer();
                PcConfig.Instance.HeartBeat = true;
                PcConfig.Instance.Parameters.Dirty = false;
                PcConfig.Instance.Parameters.LastReceived = DateTime.Now;
                PcConfig.Instance.Parameters.General.SerialNumber = PcConfig.Instance.SerialNumber;
                PcConfig.Instance.SetParametersConfigure(PcConfig.Instance.Parameters);
            }
        }

        protected override void LanguageChanged(object sender)
        {
            // Title, step labels and button text are refreshed from the string table for the
            // current language.
            Title = PcConfig.Instance.GetString("parameters_upload");

            lblStep1.Content = PcConfig.Instance.GetString("parameters");
            lblStep2.Content = PcConfig.Instance.GetString("zone");
            lblStep3.Content = PcConfig.Instance.GetString("periphery");

            btnOk.Content = PcConfig.Instance.GetString("ok");
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            // Wraps the raw frame so Group, Code and Body can be read. Group selects the origin
            // and Code selects the message.
            var packet = new IoPacket(e.Packet);
            ProgramPeriphery periphery = null;

            switch ((PcConfigV3Origin)packet.Group)
            {
                // CONFIG
                case PcConfigV3Origin.Main:
                    switch ((PcConfigV3Code)packet.Code)
                    {
                        // Parameters transmission
                        case PcConfigV3Code.CODE_ACK:
                            // Only the acknowledgement of a ParameterData packet advances the
                            // progress. Other acknowledgements are ignored here.
                            if (packet.Body[0] == (byte)PcConfigV3Code.CODE_PAR_DATA)
                            {
                                ProgressValue++;
                            }
                            break;

                        // Transmission end
                        case PcConfigV3Code.CODE_PAR_PROGRAM_STATUS:
                            // Body[0] names the section whose programming status is reported.
                            // Body[2] carries the status byte, and in four-byte bodies Body[3]
                            // carries the subtype.
                            switch ((PcConfigParameterV3)packet.Body[0])
                            {
                                case PcConfigParameterV3.ZONE:
                                    // A three-byte zone report has no subtype, so the entry is
                                    // matched and created on type and address only. Example: body
                                    // {ZONE, 5, s} finds or adds the entry with type ZONE and
                                    // address 5, then sets its status to s.
                                    if (packet.Body.Count == 3)
                                    {
                                        periphery = mZones.FirstOrDefault(d => d.Type == packet.Body[0] && d.Address == packet.Body[1]);
                                        if (periphery == null)
                                        {
                                            periphery = new ProgramPeriphery(packet.Body[0], packet.Body[1]);
                                            mZones.Add(periphery);
                                        }
                                    }
                                    else if (packet.Body.Count == 4)
                                    {
                                        // A four-byte zone report also matches on subtype, so the
                                        // same address with different subtypes gives separate
                                        // rows.
                                        periphery = mZones.FirstOrDefault(d => d.Type == packet.Body[0] && d.Address == packet.Body[1] && d.SubType == packet.Body[3]);
                                        if (periphery == null)
                                        {
                                            periphery = new ProgramPeriphery(packet.Body[0], packet.Body[1], packet.Body[3]);
                                            mZones.Add(periphery);
                                        }
                                    }
                                    break;

                                case PcConfigParameterV3.PERIPHERY:
                                    // Periphery reports are only taken with four bytes. Any other
                                    // length leaves periphery null, so no status is stored, but
                                    // the report is still acknowledged.
                                    if (packet.Body.Count == 4)
                                    {
                                        periphery = mPeriphery.FirstOrDefault(d => d.Type == packet.Body[0] && d.Address == packet.Body[1] && d.SubType == packet.Body[3]);
                                        if (periphery == null)
                                        {
                                            periphery = new ProgramPeriphery(packet.Body[0], packet.Body[1], packet.Body[3]);
                                            mPeriphery.Add(periphery);
                                        }
                                    }
                                    break;

                                default:
                                    // Any other section value ends the transmission as a success.
                                    // The window is finished, and a copy made by
                                    // Utils.CloneObject, rather than the Parameters object itself,
                                    // is kept and flagged as coming from the central.
                                    EnableGui(false);
                                    // Save the parameters downloaded from central
                                    PcConfig.Instance.ParametersDownload = Utils.CloneObject(PcConfig.Instance.Parameters);
                                    PcConfig.Instance.ParametersDownload.FromCentral = true;
                                    break;
                            }
                            // This covers both list cases. The status is written to the found or
                            // newly added entry, so a repeated report updates the existing row
                            // instead of adding a duplicate.
                            if (periphery != null)
                            {
                                periphery.Status = packet.Body[2];
                            }
                            // Every status report is acknowledged, including reports of unexpected
                            // length and the final report.
                            PcConfig.Instance.Serial.Send(PcConfigV3.Ack(packet.Source, packet.Destination, packet.Code));
                            break;
                    }
                    break;

                // Response from the query about periphery data
                case PcConfigV3Origin.Periphery:
                    // The central's answer about one periphery. Only this code is handled under
                    // this origin; other codes are ignored.
                    if (packet.Code == (byte)PcConfigV3Code.CODE_PERIPH)
                    {
                        var type = packet.Body[0];
                        var address = packet.Body[1];
                        var state = (PcAskPeripheryStateV3)packet.Body[2];

                        var p = new AskPeriphery(0, type, address);
                        p.Status = state;
                        p.Scanned = true;
                        // The version is built from two bytes as major.minor text and parsed with
                        // the invariant culture, so the dot is the decimal separator on any system
                        // locale. Example: Body[3] = 2 and Body[4] = 5 give "2.5", which parses to
                        // 2.5.
                        p.Version = double.Parse(string.Format("{0}.{1}", packet.Body[3], packet.Body[4]), System.Globalization.CultureInfo.InvariantCulture);
                        // The version is stored in the parameters under this type and address.
                        PcConfig.Instance.Parameters.SetPeripheryVersion(type, address, p);
                    }
                    break;
            }
        }

        /// <summary>
        /// Full parameter packet, blob sent in chunks of up to 950 bytes
        /// </summary>
        private void FillPacketsFull()
        {
            // Sends the whole parameter set in a fixed section order: start, general, periphery,
            // zone, group, level, token, ESPA messages, control lines, detectors, detector NVM,
            // blob chunks and stop. All packets are handed to Serial.Send here; afterwards the
            // window only counts acknowledgements.
            List<List<byte>> packets;
            List<byte> blob = new List<byte>();
            List<byte> blobSend = new List<byte>();
            // Numbers the packets in send order starting at 0. At the end it equals the number of
            // packets sent.
            int count = 0;
            int blobIndex = 0;

            // Initial code
            PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                   (byte)PcConfigParameterV3.START_UPLOAD, new List<byte>()), 3, 3, TimeOutCallBack, RetryCallBack);
            count++;

            // General parameters
            PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                   (byte)PcConfigParameterV3.GENERAL, PcConfig.Instance.Parameters.General.Packet()),
                                                                   3, 3, TimeOutCallBack, RetryCallBack);
            count++;

            // Periphery
            packets = PcConfig.Instance.Parameters.General.PacketPeriphery();
            foreach (List<byte> packet in packets)
            {
                PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                       (byte)PcConfigParameterV3.PERIPHERY, packet), 3, 3, TimeOutCallBack, RetryCallBack);
                count++;
            }

            // Zone
            PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                   (byte)PcConfigParameterV3.ZONE, PcConfig.Instance.Parameters.PacketZone()),
                                                                   3, 3, TimeOutCallBack, RetryCallBack);
            count++;

            // Group
            packets = PcConfig.Instance.Parameters.PacketGroup();
            foreach (List<byte> packet in packets)
            {
                PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                       (byte)PcConfigParameterV3.GROUP, packet), 3, 3, TimeOutCallBack, RetryCallBack);
                count++;
            }

            // Level
            PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                   (byte)PcConfigParameterV3.DETECTOR_LEVEL, PcConfig.Instance.Parameters.PacketDetectorLevel()),
                                                                   3, 3, TimeOutCallBack, RetryCallBack);
            count++;

            // Token
            PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                   (byte)PcConfigParameterV3.TOKEN, PcConfig.Instance.Parameters.Token.Packet()),
                                                                   3, 3, TimeOutCallBack, RetryCallBack);
            count++;

            // Espa messages
            packets = PcConfig.Instance.Parameters.General.PacketEspaGroup();
            foreach (List<byte> packet in packets)
            {
                PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                       (byte)PcConfigParameterV3.ESPA_MESSAGES, packet), 3, 3, TimeOutCallBack, RetryCallBack);
                count++;
            }

            // Control line
            packets = PcConfig.Instance.Parameters.PacketControlLines();
            foreach (List<byte> packet in packets)
            {
                PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                       (byte)PcConfigParameterV3.CONTROL_LINE, packet), 3, 3, TimeOutCallBack, RetryCallBack);
                count++;
            }

            // Detector
            packets = PcConfig.Instance.Parameters.PacketDetectors();
            foreach (List<byte> packet in packets)
            {
                PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                       (byte)PcConfigParameterV3.DETECTOR, packet), 3, 3, TimeOutCallBack, RetryCallBack);
                count++;
            }

            // Detector NVM
            packets = PcConfig.Instance.Parameters.PacketDetectorNVMs();
            foreach (List<byte> packet in packets)
            {
                PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                       (byte)PcConfigParameterV3.DETECTOR_NVM, packet), 3, 3, TimeOutCallBack, RetryCallBack);
                count++;
            }

            // Blob
            blob.Clear();
            blob.AddRange(PcConfig.Instance.Parameters.Blob.Packet().ToArray());
            while (blob.Count > 0)
            {
                blobSend.Clear();
                // Example: a 2000-byte blob goes out as 950 bytes at offset 0, 950 at offset 950,
                // and 100 at offset 1900.
                if (blob.Count > 950)
                {
                    blobSend.AddRange(Utils.SplitValue(950));
                    blobSend.AddRange(Utils.SplitValue(blobIndex));
                    blobSend.AddRange(blob.GetRange(0, 950));
                    // Removing the sent bytes from the front keeps GetRange(0, ...) pointing at
                    // the next chunk, while blobIndex keeps the absolute offset.
                    blob.RemoveRange(0, 950);
                    blobIndex += 950;
                }
                else
                {
                    blobSend.AddRange(Utils.SplitValue(blob.Count));
                    blobSend.AddRange(Utils.SplitValue(blobIndex));
                    blobSend.AddRange(blob.GetRange(0, blob.Count));
                    // The last chunk empties the list and ends the loop, so blobIndex is not
                    // advanced.
                    blob.Clear();
                }
                PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                       (byte)PcConfigParameterV3.BLOB, blobSend), 3, 3, TimeOutCallBack, RetryCallBack);
                count++;
            }

            // Final code
            PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, count,
                                                                  (byte)PcConfigParameterV3.STOP, new List<byte>()), 3, 3, TimeOutCallBack, RetryCallBack);
            count++;



            // Until this line runs, the maximum is zero and ProgressValue ignores increments.
            // Example: with one packet each for periphery, group, detector and detector NVM, none
            // for ESPA or control lines, and a 2000-byte blob, the maximum is 13.
            ProgressMaximum = count;
            lblParameterInfo.Content = PcConfig.Instance.GetString("parameters_upload_info");
        }

        /// <summary>
        /// Shows one of three outcomes: fault (a send timeout), fault_periphery, or success. Every
        /// outcome enables OK and sets mFinished, so the window can then close without prompts.
        /// </summary>
        private void EnableGui(bool fault, bool fault_periphery = false)
        {
            if (fault)
            {
                // A failed upload fills the bar and colours it red, shows the info icon with an
                // error tooltip, and drops buffered serial data.
                pbScanning.Value = pbScanning.Maximum;
                pbScanning.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                pnlInfo.ToolTip = new ToolTip()
                {
                    Content = PcConfig.Instance.GetString("error_parameters_send_tt")
                };
                imgInfo.Visibility = System.Windows.Visibility.Visible;
                PcConfig.Instance.Serial.ClearBuffer();
            }
            else if (fault_periphery)
            {
                PcConfig.Instance.Serial.ClearBuffer();
            }

            // The label turns red for either kind of fault and stays black on success.
            lblParameterInfo.Foreground = new SolidColorBrush((fault || fault_periphery) ? System.Windows.Media.Colors.Red : System.Windows.Media.Colors.Black);
            if (fault)
            {
                lblParameterInfo.Content = PcConfig.Instance.GetString("error_parameters_send");
            }
            else if (fault_periphery)
            {
                lblParameterInfo.Content = PcConfig.Instance.GetString("error_ask_periphery_version");
            }
            else
            {
                lblParameterInfo.Content = PcConfig.Instance.GetString("parameters_upload_succeed");
            }
            btnOk.IsEnabled = true;
            mFinished = true;
        }

        /// <summary>
        /// The timeout handler for every ParameterData send. Any timeout ends the upload as failed.
        /// </summary>
        private void TimeOutCallBack(List<byte> data)
        {
            EnableGui(true);
        }

        private void TimeOutCallBackPeriphery(List<byte> data)
        {
            EnableGui(false, true);
        }

        /// <summary>
        /// Passed with each full-upload send. A retry leaves the window as it is; only a timeout
        /// reaches EnableGui.
        /// </summary>
        private void RetryCallBack(List<byte> data)
        {
        }


        /// <summary>
        /// Partial parameter packet with size under 950 bytes
        /// </summary>
        private bool CheckPartial()
        {
            // Returns true when the upload has been handled here. It returns false when the full
            // upload is needed, either because the parameters did not come from the central or
            // because the combined partial data reaches 950 bytes.
            List<byte> send = new List<byte>(), blob = new List<byte>();
            bool full = true;

            // Parameters that were not read from the central have no baseline to compare against,
            // so the full set must be sent.
            if (!PcConfig.Instance.Parameters.FromCentral)
            {
                return false;
            }

            // Get data
            blob.AddRange(ParameterUtils.PartialGeneral());
            blob.AddRange(ParameterUtils.PartialPeriphery());
            blob.AddRange(ParameterUtils.PartialZone());
            blob.AddRange(ParameterUtils.PartialGroup());
            blob.AddRange(ParameterUtils.PartialLevel());
            blob.AddRange(ParameterUtils.PartialToken());
            blob.AddRange(ParameterUtils.PartialEspaMessages());
            blob.AddRange(ParameterUtils.PartialControlLine());
            blob.AddRange(ParameterUtils.PartialDetector());
            blob.AddRange(ParameterUtils.PartialDetectorNVM());
            blob.AddRange(ParameterUtils.PartialBlob());

            // Example: 400 bytes of changes go out in one PARTIAL packet, while 950 or more fall
            // back to the full upload.
            if (blob.Count < 950)
            {
                // No changes: nothing is sent, and the window is finished at once with a red
                // notice. ProgressMaximum stays zero, so the closing handler's first check passes.
                if (blob.Count == 0)
                {
                    btnOk.IsEnabled = true;
                    mFinished = true;
                    lblParameterInfo.Content = PcConfig.Instance.GetString("parameters_upload_not_changed");
                    lblParameterInfo.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                }
                else
                {
                    // Three packets numbered 0 to 2 are sent: start, the length-prefixed change
                    // data, and stop. They use the Send overload that takes only the timeout
                    // handler.
                    PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, 0,
                                                                           (byte)PcConfigParameterV3.START_UPLOAD, new List<byte>()), TimeOutCallBack);

                    send.Clear();
                    send.AddRange(Utils.SplitValue(blob.Count));
                    send.AddRange(blob);
                    PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, 1,
                                                                           (byte)PcConfigParameterV3.PARTIAL, send), TimeOutCallBack);

                    PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, (byte)PcConfigV3TransmissionType.Begin, 2,
                                                                           (byte)PcConfigParameterV3.STOP, new List<byte>()), TimeOutCallBack);

                    // Matches the three packets above, so three ParameterData acknowledgements
                    // complete the bar.
                    ProgressMaximum = 3;
                }
            }
            else
            {
                full = false;
            }

            return full;
        }

        #endregion

        #region Event handlers

        private void btnOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // EnableGui and the no-change path of CheckPartial both enable OK and also set
            // mFinished, so this close passes the closing handler without prompts.
            Close();
        }

        #endregion
    }
}
