/*
 * Uploads the cloud parameters over serial as a queue of send values, each sent only after the
 * previous one is acknowledged. The constructor enqueues one packet wrapping the parameter data
 * and sizes the progress bar to the queue. The first send waits until the content is rendered.
 * Each cloud acknowledgement with code 0x02 and subcode 0x08 advances the bar and sends the next
 * item. An empty queue finishes after a short delay by enabling OK. A timeout clears the queue and
 * shows a failure in red. Closing is refused while OK is disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using MisaVia;
using static MisaVia.Delegates;
using Protocol = MisaVia.Protocol;

namespace MD2400v3.ProgramCloud.Gui.Windows
{
    public partial class WindowCloudUpload : WindowBaseCloud
    {
        Queue<Protocol.SendValue> mParametersUpload;

        public WindowCloudUpload()
        {
            InitializeComponent();

            mParametersUpload = new Queue<Protocol.SendValue>();
            mParametersUpload.Enqueue(new Protocol.SendValue(Protocol.Packets.CreateEamPacketUnlimited(Singleton<CloudConfig>.Instance.Packet(),
                0x01, 0x00, 0x00, 0x00, 0x08, 0x00, 0x00, 0x00, 0x00, 0, 0,
                Singleton<CloudConfig>.Instance.Parameters.Packet()), new List<byte>() { 0x02 }));

            pbUpload.Value = 0;
            // With one queued item the bar goes from 0 to 1 on its single acknowledgement, so it
            // is full exactly when the queue is done.
            pbUpload.Maximum = mParametersUpload.Count;

            Closing += WindowUpload_Closing;
            ContentRendered += WindowCloudUpload_ContentRendered;
        }

        private void WindowCloudUpload_ContentRendered(object sender, EventArgs e)
        {
            // Sending starts once the window has loaded and listens for the acknowledgement.
            SendParametersNext();
        }

        private void WindowUpload_Closing(object sender, CancelEventArgs e)
        {
            // OK is enabled only on success or timeout, so the window cannot be closed mid-upload.
            if (btnOk.IsEnabled == false)
                e.Cancel = true;
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("parameters_upload");
            lblParameterInfo.Text = Singleton<PcConfig>.Instance.GetString("parameters_upload_info");
            btnOk.Content = Singleton<PcConfig>.Instance.GetString("ok");
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            Protocol.EamPacket packet = new Protocol.EamPacket(e.Packet);
            // The handler sees every packet on the shared serial link, so replies from other
            // terminals are ignored.
            if (packet.Source != Protocol.Terminal.Cloud)
                return;
            switch (packet.Code)
            {
                case 0x02: switch (packet.SubCode)
                        {
                            case 0x08: pbUpload.Value++; SendParametersNext(); break;
                        }
                    break;
            }
        }

        private void SendParametersNext()
        {
            if (mParametersUpload.Count > 0)
            {
                Singleton<CloudConfig>.Instance.Serial.Send(mParametersUpload.Dequeue(), Protocol.Terminal.Cloud, Protocol.CommandType.Parameter, TimeOutSendParameter, RetryCallBack);
            }
            else
            {
                EndDelayAsync();
            }

        }

        private async System.Threading.Tasks.Task EndDelayAsync()
        {
            var task = System.Threading.Tasks.Task.Delay(new TimeSpan(0, 0, 0, 0, 100));
            // The continuation may run off the UI thread, so the control update is marshalled
            // through the Dispatcher.
            await task.ContinueWith(_ => Dispatcher.Invoke(new Action(() =>
             {
                 ParametersEnd();
             })));
        }

        private void ParametersEnd()
        {
            lblParameterInfo.Text = Singleton<PcConfig>.Instance.GetString("parameters_send");
            btnOk.IsEnabled = true;
        }

        private void RetryCallBack(List<byte> packet)
        {
        }

        private void TimeOutSendParameter(List<byte> packet)
        {
            // Emptying the queue means a late acknowledgement ends the upload instead of sending
            // more.
            mParametersUpload.Clear();
            btnOk.IsEnabled = true;
            lblParameterInfo.Foreground = new SolidColorBrush(Colors.Red);
            lblParameterInfo.Text = Singleton<PcConfig>.Instance.GetString("parameter_send_failed");
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
