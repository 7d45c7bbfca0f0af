/*
 * Downloads a complete parameter set from the selected central over the serial link while a
 * spinning image shows progress. Once the window has rendered, it sends one request and starts a
 * ten second watchdog. Each reply packet is checked against a list of still-expected packet
 * numbers, parsed into a fresh Parameters object and acknowledged. An end marker then decides
 * whether every expected packet arrived, and either stores the result in the shared configuration
 * or shows an error. The OK button doubles as the done flag: it stays disabled while the transfer
 * runs, which blocks closing and gates packet handling, and it is enabled on success, error or
 * timeout.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowDownload : WindowBase
    {
        /// <summary>
        /// Watchdog that fires only when ten seconds pass without an accepted packet; RestartTimer
        /// pushes it back.
        /// </summary>
        private DispatcherTimer mTimer;
        private Parameters mParameter;
        private DoubleAnimation mAnimation;
        /// <summary>
        /// Blob bytes from 0x11 chunks, appended in the order they are accepted and parsed as one
        /// block when the end marker arrives.
        /// </summary>
        private List<byte> mBlobData;
        /// <summary>
        /// Packet numbers still expected. The 0x04 header fills it and each accepted numbered
        /// packet crosses its own number off, so a repeated packet is ignored the second time.
        /// </summary>
        private List<int> mPacketcheck;

        private int ProgressValue { get; set; }
        private int ProgressMaximum { get; set; }

        public WindowDownload() : base(false, false, false)
        {
            this.InitializeComponent();

            this.ProgressValue = 0;
            this.ProgressMaximum = 0;
            this.mTimer = new DispatcherTimer();
            this.mTimer.Interval = new TimeSpan(0, 0, 10);
            this.mTimer.Tick += this.Timer_Tick;
            this.mParameter = new Parameters();
            this.mBlobData = new List<byte>();
            this.mPacketcheck = new List<int>();
            // One full turn per second, repeated until a handler clears the animation when the
            // transfer ends.
            this.mAnimation = new DoubleAnimation(360, TimeSpan.FromSeconds(1));
            this.mAnimation.RepeatBehavior = RepeatBehavior.Forever;
            this.imageRotation.BeginAnimation(RotateTransform.AngleProperty, this.mAnimation);

            // The heartbeat is switched off and buffered input cleared so that only download
            // replies are read while this window is open. Closing after the transfer turns the
            // heartbeat back on.
            PcConfig.Instance.HeartBeat = false;
            PcConfig.Instance.Serial.ClearBuffer();

            this.Closing += this.WindowDownload_Closing;
            this.ContentRendered += this.WindowDownload_ContentRendered;
        }

        private void WindowDownload_ContentRendered(object sender, EventArgs e)
        {
            // The request goes out only after the window has loaded and listens for the reply.
            PcConfig.Instance.Serial.Send(PcConfigV3.ParameterData(PcConfig.Instance.CentralSelected, 0x00, 0x00, 0x02, new List<byte>()));
            // The watchdog starts only here, so RestartTimer has no effect on packets that arrive
            // before the request is sent.
            this.mTimer.Start();
        }
        
        private void WindowDownload_Closing(object sender, CancelEventArgs e)
        {
            // A disabled OK button means the transfer is still running, so the window refuses to
            // close and tells the user why.
            if (!this.btnOk.IsEnabled)
            {
                MessageBox.Show(PcConfig.Instance.GetString("error_interrupt_receive"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                e.Cancel = true;
            }

            if (!e.Cancel)
            {
                PcConfig.Instance.HeartBeat = true;
            }
        }

        protected override void LanguageChanged(object sender)
        {
            this.Title = PcConfig.Instance.GetString("parameters_download");
            this.lblParameterInfo.Text = PcConfig.Instance.GetString("parameters_download_info");
            this.btnOk.Content = PcConfig.Instance.GetString("ok");
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            IoPacket tempIo = new IoPacket(e.Packet);
            // A missing body counts as length zero, so it fails the length checks below.
            int bodyLength = tempIo.Body == null ? 0 : tempIo.Body.Count();

            switch (tempIo.Group)
            {
                case 0x55:
                    switch (tempIo.Code)
                    {
                        case 0x03:
                            // Bytes 0 and 1 give the packet number, byte 2 the packet type, and
                            // bytes 3 and 4 a count or length. Packets are handled only while the
                            // transfer runs and the body holds at least these five bytes.
                            if (!this.btnOk.IsEnabled && bodyLength >= 5)
                            {
                                // Any well-formed data packet resets the watchdog, even a
                                // duplicate that is then ignored.
                                this.RestartTimer();
                                switch (tempIo.Body[2])
                                {
                                    // Header packet: bytes 3 and 4 give the total packet count.
                                    // The expected list is rebuilt from zero and the header's own
                                    // number is crossed off. For a count of 5 and header number 0,
                                    // the list becomes 1, 2, 3, 4.
                                    case 0x04:
                                        this.ProgressMaximum = Utils.MergeValue(tempIo.Body[3], tempIo.Body[4]);
                                        this.mPacketcheck.Clear();
                                        for (int i = 0; i < Utils.MergeValue(tempIo.Body[3], tempIo.Body[4]); i++)
                                        {
                                            this.mPacketcheck.Add(i);
                                        }
                                        this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                        this.ProgressValue++;
                                        break;
                                    // Each data type below follows the same pattern. A packet
                                    // whose number is not, or no longer, expected is skipped;
                                    // otherwise its number is crossed off, progress advances and
                                    // the body goes to the matching parser.
                                    case 0x05:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.General.Parse(tempIo);
                                        }
                                        break;
                                    case 0x06:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.General.ParsePeriphery(tempIo);
                                        }
                                        break;
                                    case 0x07:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.ParseZone(tempIo);
                                        }
                                        break;
                                    case 0x08:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.ParseGroup(tempIo);
                                        }
                                        break;
                                    case 0x09:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.ParseDetectorLevel(tempIo);
                                        }
                                        break;
                                    case 0x0A:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.Token.Parse(tempIo);
                                        }
                                        break;
                                    case 0x0C:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.General.ParseEspaMessages(tempIo);
                                        }
                                        break;
                                    case 0x0D:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.ParseControlLine(tempIo);
                                        }
                                        break;
                                    case 0x0E:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.ParseDetector(tempIo);
                                        }
                                        break;
                                    case 0x0F:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.ParseDetectorNVM(tempIo);
                                        }
                                        break;
                                    // End marker: the collected blob is parsed first, then any
                                    // number still expected, such as a lost chunk, turns the
                                    // result into an error. An end marker that arrives before a
                                    // header is ignored, because the list is still empty.
                                    case 0x03:
                                        if (this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            this.mParameter.Blob.Parse(this.mBlobData);
                                            if (this.mPacketcheck.Count > 0)
                                            {
                                                this.ParametersDownloadError();
                                            }
                                            else
                                            {
                                                this.ParametersCompleteDownload();
                                            }
                                        }
                                        break;
                                    // Blob chunk: bytes 3 and 4 give the data length and the data
                                    // starts at byte 7. A length of 10 therefore needs a body of
                                    // at least 17 bytes and copies bytes 7 to 16. A shorter body
                                    // is ignored and its number stays expected.
                                    case 0x11:
                                        int blobLength = Utils.MergeValue(tempIo.Body[3], tempIo.Body[4]);
                                        if (bodyLength >= 7 + blobLength && this.mPacketcheck.Contains(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1])))
                                        {
                                            this.mPacketcheck.Remove(Utils.MergeValue(tempIo.Body[0], tempIo.Body[1]));
                                            this.ProgressValue++;
                                            for (int i = 0; i < blobLength; i++)
                                            {
                                                this.mBlobData.Add(tempIo.Body[7 + i]);
                                            }
                                        }
                                        break;
                                }
                            }
                            // Every 0x03 packet is acknowledged, including ignored duplicates and
                            // packets arriving after the transfer has ended. Replies with code
                            // 0x3E get no acknowledgement.
                            PcConfig.Instance.Serial.Send(PcConfigV3.Ack(tempIo.Source, tempIo.Destination, tempIo.Code));
                        break;
                        // This reply gives a periphery's state and version, with bytes 3 and 4
                        // read as major and minor. For example, 2 and 5 become 2.5. Note that this
                        // restarts the watchdog like any other accepted packet.
                        case 0x3E:
                            if (!this.btnOk.IsEnabled && bodyLength >= 5)
                            {
                                this.RestartTimer();
                                byte central = tempIo.Body[0];
                                byte periphery = tempIo.Body[1];
                                PcAskPeripheryStateV3 status = (PcAskPeripheryStateV3)tempIo.Body[2];
                                AskPeriphery ask = new AskPeriphery(0, central, periphery);
                                ask.Status = status;
                                ask.Scanned = true;
                                // Invariant culture makes the dot parse as the decimal separator
                                // under any system locale.
                                ask.Version = double.Parse(string.Format("{0}.{1}", tempIo.Body[3], tempIo.Body[4]), System.Globalization.CultureInfo.InvariantCulture);
                                this.mParameter.SetPeripheryVersion(central, periphery, ask);
                            }
                            break;
                    }
                break;
            }
        }

        /// <summary>
        /// Ends the transfer after a missing packet. The downloaded data is not stored, the
        /// watchdog stops, and OK is enabled so the window can close.
        /// </summary>
        private void ParametersDownloadError()
        {
            this.lblParameterInfo.Text = PcConfig.Instance.GetString("error_parameters_not_complete");
            this.lblParameterInfo.Foreground = new SolidColorBrush(Colors.Red);
            this.mTimer.Stop();
            this.btnOk.IsEnabled = true;
            this.imageRotation.BeginAnimation(RotateTransform.AngleProperty, null);
        }

        /// <summary>
        /// Ends a complete transfer. The result is marked as coming from the central, stamped with
        /// the receive time and the connection's serial number, checked, and stored as a copy in
        /// the shared configuration.
        /// </summary>
        private void ParametersCompleteDownload()
        {
            this.lblParameterInfo.Text = PcConfig.Instance.GetString("parameter_download_succeed");
            this.mParameter.FromCentral = true;
            this.mParameter.LastReceived = DateTime.Now;
            this.mParameter.General.SerialNumber = PcConfig.Instance.SerialNumber;
            List<SendMessage> errors = this.mParameter.CheckErrorBehaviour(true, PcConfig.Instance.ConnectedVersion, false, 0);
            // Check errors are only shown, joined one per line; the parameters are stored either
            // way.
            if (errors.Count > 0)
            {
                MessageBox.Show(string.Join(Environment.NewLine, from e in errors select e.Text), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            PcConfig.Instance.SetParameters(this.mParameter.CloneObject(), string.Empty, true, false);
            this.btnOk.IsEnabled = true;
            this.imageRotation.BeginAnimation(RotateTransform.AngleProperty, null);
        }

        private void RestartTimer()
        {
            // Restarting only a running timer keeps a stopped watchdog stopped, so late packets
            // cannot revive it.
            if (this.mTimer.IsEnabled)
            {
                this.mTimer.Stop();
                this.mTimer.Start();
            }
        }

        /// <summary>
        /// Ten seconds without an accepted packet end the transfer as a timeout, and nothing
        /// received so far is stored.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            this.mTimer.Stop();
            this.imageRotation.BeginAnimation(RotateTransform.AngleProperty, null);
            this.lblParameterInfo.Text = PcConfig.Instance.GetString("error_parameters_timeout");
            this.lblParameterInfo.Foreground = new SolidColorBrush(Colors.Red);
            this.btnOk.IsEnabled = true;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Restores the heartbeat before closing. The closing handler also sets it once OK is
            // enabled.
            PcConfig.Instance.HeartBeat = true;
            this.Close();
        }
    }
}
