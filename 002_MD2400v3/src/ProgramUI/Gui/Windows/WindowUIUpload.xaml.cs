/*
 * Uploads the whole parameter set over serial in a progress dialog. The constructor splits
 * Parameters.Packet() into chunks of at most 4000 bytes, each wrapped by EamConfig.Params, and
 * queues them behind a SetParams header that carries the chunk count. Sending begins at
 * ContentRendered. Each reply with code 2 and subcode 8 or 9 advances the bar and sends the next
 * queued packet; an empty queue ends the upload after five seconds. A send timeout clears the
 * queue and shows a failure, and the window can't be closed until OK is enabled.
 */
using MisaVia;
using MisaVia.Protocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace MD2400v3.ProgramUI.Gui.Windows
{
    public partial class WindowUIUpload : WindowBaseUI
    {
        private Queue<SendValue> mParametersUpload;

        public WindowUIUpload()
        {
            InitializeComponent();

            mParametersUpload = new Queue<SendValue>();
            var parameters = MisaVia.Singleton<UIConfig>.Instance.Parameters.Packet();

            var parameterList = new List<SendValue>();
            List<byte> packetByte = new List<byte>();
            for (int i = 0; i < parameters.Count; ++i)
            {
                packetByte.Add(parameters[i]);
                // For example, 9000 bytes give chunks of 4000, 4000 and 1000; empty parameters
                // give no chunk at all.
                if (packetByte.Count == 4000 || i == parameters.Count - 1)
                {
                    // Copied because packetByte is cleared and reused for the next chunk.
                    var list = new List<byte>();
                    list.AddRange(packetByte);
                    parameterList.Add(EamConfig.Params(MisaVia.Singleton<UIConfig>.Instance.Packet(), list));
                    packetByte.Clear();
                }
            }

            // The header goes first and carries the chunk count as a single byte.
            mParametersUpload.Enqueue(EamConfig.SetParams(MisaVia.Singleton<UIConfig>.Instance.Packet(), (byte)parameterList.Count));
            foreach (var p in parameterList)
            {
                mParametersUpload.Enqueue(p);
            }

            pbUpload.Value = 0;
            // Maximum counts data chunks only, not the header.
            pbUpload.Maximum = parameterList.Count;

            Closing += WindowUpload_Closing;
            ContentRendered += WindowUIUpload_ContentRendered;
        }

        private void WindowUIUpload_ContentRendered(object sender, EventArgs e)
        {
            // Sending starts once the window has loaded; each acknowledgement triggers the next
            // send, so only one packet is ever in flight.
            SendParametersNext();
        }

        private void WindowUpload_Closing(object sender, CancelEventArgs e)
        {
            // OK stays disabled while the upload runs, so closing is refused until it ends or
            // fails.
            if (!btnOk.IsEnabled)
            {
                e.Cancel = true;
            }
        }

        protected override void LanguageChanged(object sender)
        {
            Title = MisaVia.Singleton<PcConfig>.Instance.GetString("parameters_upload");
            lblParameterInfo.Text = MisaVia.Singleton<PcConfig>.Instance.GetString("parameters_upload_info");
            btnOk.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("ok");
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            var eamPacket = new EamPacket(e.Packet);
            switch (eamPacket.Code)
            {
                case 2:
                    switch (eamPacket.SubCode)
                    {
                        case 8:
                        case 9:
                            // Once OK is enabled the upload has ended or failed, so a late
                            // acknowledgement is ignored and can't trigger another send.
                            if (btnOk.IsEnabled)
                            {
                                break;
                            }
                            pbUpload.Value++;
                            SendParametersNext();
                            break;
                    }
                    break;
            }
        }

        private void SendParametersNext()
        {
            if (mParametersUpload.Count > 0)
            {
                MisaVia.Singleton<UIConfig>.Instance.Serial.Send(mParametersUpload.Dequeue(), TimeOutSendParameter);
            }
            else
            {
                // Not awaited; the completion is marshalled to the UI thread inside EndDelayAsync.
                _ = EndDelayAsync();
            }
        }

        private async Task EndDelayAsync()
        {
            // The continuation may run off the UI thread, so ParametersEnd, which touches
            // controls, is invoked through the Dispatcher.
            await Task.Delay(new TimeSpan(0, 0, 5)).ContinueWith((_) => Dispatcher.Invoke(new Action(() => ParametersEnd())));
        }

        private void ParametersEnd()
        {
            lblParameterInfo.Text = MisaVia.Singleton<PcConfig>.Instance.GetString("parameters_send");
            btnOk.IsEnabled = true;
        }

        private void TimeOutSendParameter(List<byte> packet)
        {
            // Emptying the queue stops further sends; enabling OK makes PacketReceived ignore
            // later replies and allows closing.
            mParametersUpload.Clear();
            btnOk.IsEnabled = true;
            lblParameterInfo.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
            lblParameterInfo.Text = MisaVia.Singleton<PcConfig>.Instance.GetString("parameter_send_failed");
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
