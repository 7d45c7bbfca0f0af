/*
 * Downloads the module's parameter block over the serial link while a spinning image shows
 * activity. Once the content renders, it sends a parameter request and starts a 10-second timer.
 * Packets from source 0 either announce the expected block count (code 0x02, subcode 0x07) or
 * carry a data block (code 0x08); each data block is acknowledged and restarts the timer. When the
 * received count equals the announced one, the bytes are parsed into ParametersUI and stored in
 * UIConfig. A missing reply or a timer tick shows an error instead, and either ending enables OK,
 * the only state in which the window can close.
 */
using MisaVia;
using static MisaVia.Delegates;
using MisaVia.Protocol;
using MD2400v3.ProgramUI.Data.Parameters;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace MD2400v3.ProgramUI.Gui.Windows
{
    /// <summary>
    /// Logica di interazione per WindowUIDownload.xaml
    /// </summary>
    public partial class WindowUIDownload : WindowBaseUI
    {
        /// <summary>
        /// Watchdog timer that fires if 10 seconds pass without a data block, because RestartTimer
        /// runs on each one.
        /// </summary>
        private DispatcherTimer mTimer;
        private System.Windows.Media.Animation.DoubleAnimation mAnimation;

        /// <summary>
        /// Body bytes of every 0x08 packet, concatenated in arrival order and parsed only after the
        /// last block.
        /// </summary>
        private List<byte> mParametersDownload;

        /// <summary>
        /// ProgressValue counts received blocks. ProgressMaximum is the count the module announces
        /// and stays 0 until then.
        /// </summary>
        private int ProgressValue { get; set; }
        private int ProgressMaximum { get; set; }

        public WindowUIDownload()
        {
            InitializeComponent();

            ProgressValue = 0;
            ProgressMaximum = 0;

            mTimer = new DispatcherTimer();
            mTimer.Interval = new TimeSpan(0, 0, 10);
            mTimer.Tick += Timer_Tick;

            mParametersDownload = new List<byte>();


            // Turns 360 degrees per second, repeating until a null animation clears it on success,
            // error or timeout.
            mAnimation = new System.Windows.Media.Animation.DoubleAnimation(360, TimeSpan.FromSeconds(1));
            mAnimation.RepeatBehavior = RepeatBehavior.Forever;
            imageRotation.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, mAnimation);

            Closing += WindowUIDownload_Closing;
            ContentRendered += WindowUIDownload_ContentRendered;
        }

        private void WindowUIDownload_ContentRendered(object sender, EventArgs e)
        {
            // The request goes out only after the window has loaded; a missing reply calls
            // TimeOutReceiveParameter, while the 10 second timer started next covers silence
            // between blocks.
            Singleton<UIConfig>.Instance.Serial.Send(EamConfig.AskParams(Singleton<UIConfig>.Instance.Packet()), TimeOutReceiveParameter);

            mTimer.Start();
        }

        private void WindowUIDownload_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // OK is enabled only after success, error or timeout, so this blocks closing
            // mid-download.
            if (!btnOk.IsEnabled)
            {
                e.Cancel = true;
                return;
            }

            mTimer.Stop();
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("parameters_download");

            lblParameterInfo.Text = Singleton<PcConfig>.Instance.GetString("parameters_download_info");
            btnOk.Content = Singleton<PcConfig>.Instance.GetString("ok");
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            var packet = new EamPacket(e.Packet);


            // Only packets whose source is 0 are handled here, the same test CheckPacket uses to
            // accept replies.
            if (packet.Source != 0)
                return;

            switch (packet.Code)
            {
                case 0x02:
                    switch (packet.SubCode)
                    {
                        case 0x07:
                            // Only the first body byte is read, so the announced count ranges from
                            // 0 to 255.
                            ProgressMaximum = packet.Body[0];
                            break;
                    }
                    break;
                case 0x08:
                    // The timer restarts before the block is handled, so the 10-second window
                    // counts from the latest block.
                    RestartTimer();
                    mParametersDownload.AddRange(packet.Body);
                    ProgressValue++;

                    // Each block is acknowledged with its own code.
                    Singleton<UIConfig>.Instance.Serial.Send(EamConfig.Ack(Singleton<UIConfig>.Instance.Packet(), packet.Code));


                    // For example, if 3 blocks are announced, the third 0x08 packet raises
                    // ProgressValue to 3 and completes the download.
                    if (ProgressValue == ProgressMaximum)
                    {
                        ParametersCompleteDownload();
                    }

                    break;
            }
        }
        private void ParametersDownloadError()
        {
            lblParameterInfo.Text = Singleton<PcConfig>.Instance.GetString("error_parameters_not_complete");
            lblParameterInfo.Foreground = new SolidColorBrush(Colors.Red);
            mTimer.Stop();
            btnOk.IsEnabled = true;
            imageRotation.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, null);
        }

        private void ParametersCompleteDownload()
        {
            lblParameterInfo.Text = Singleton<PcConfig>.Instance.GetString("parameter_download_succeed");

            mTimer.Stop();
            btnOk.IsEnabled = true;
            imageRotation.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, null);

            // The parsed parameters replace any held by UIConfig, and UIConfig raises
            // ParameterPresent.
            var parameters = new ParametersUI();
            parameters.Parse(mParametersDownload);

            Singleton<UIConfig>.Instance.SetParameters(parameters);
        }


        private void RestartTimer()
        {
            // Restarts only while the timer runs, so a block arriving after success, error or
            // timeout doesn't revive it.
            if (mTimer.IsEnabled)
            {
                mTimer.Stop();
                mTimer.Start();
            }
        }


        /// <summary>
        /// The packet argument is ignored, and any missing reply is reported as incomplete
        /// parameters.
        /// </summary>
        private void TimeOutReceiveParameter(List<byte> packet)
        {
            ParametersDownloadError();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the tick fire only once. The tick differs from
            // ParametersDownloadError only in its message.
            mTimer.Stop();
            imageRotation.BeginAnimation(System.Windows.Media.RotateTransform.AngleProperty, null);
            lblParameterInfo.Text = Singleton<PcConfig>.Instance.GetString("error_parameters_timeout_module");
            lblParameterInfo.Foreground = new SolidColorBrush(Colors.Red);
            btnOk.IsEnabled = true;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
