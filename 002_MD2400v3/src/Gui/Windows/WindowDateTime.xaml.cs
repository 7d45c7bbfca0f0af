/*
 * Reads and sets the clock of the selected central. The constructor fills the hour and minute
 * lists, shows the PC's current time and asks the central for its time. A reply with group 0x55
 * and code 0x35 overwrites the pickers. Either apply button sends the time through SendDateTime
 * and disables both buttons. A packet with group 0x55, code 0x01 and first body byte 0x35 closes
 * the window with a success message, while a timeout re-enables the buttons and shows an error.
 */
using MisaVia;
using MisaVia.Protocol;
using System;
using System.Collections.Generic;
using System.Windows;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowDateTime : WindowBase
    {
        /// <summary>
        /// Calls the base with defaults, so no Silence, Reset or overview buttons are added.
        /// </summary>
        public WindowDateTime() : base()
        {
            InitializeComponent();
            // Items are boxed ints, so any later SelectedItem assignment must also be an int to
            // match.
            for (int i = 0; i < 24; i++)
                cbHour.Items.Add(i);
            for (int i = 0; i < 60; i++)
                cbMinute.Items.Add(i);
            // Limits the picker to 2000–2099, the range a year byte read as an offset from 2000
            // can give.
            dtManual.DisplayDateStart = new DateTime(2000, 1, 1);
            dtManual.DisplayDateEnd = new DateTime(2099, 12, 31);
            dtManual.SelectedDate = DateTime.Now;
            cbHour.SelectedItem = DateTime.Now.Hour;
            cbMinute.SelectedItem = DateTime.Now.Minute;

            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.AskSystemTime(Singleton<PcConfig>.Instance.CentralSelected));
        }
        protected override void CentralConnected(object sender, bool e)
        {
            // Manual apply also needs a date in the picker, because btnApplyManual_Click reads
            // SelectedDate.Value.
            btnApplyManual.IsEnabled = e && dtManual.SelectedDate.HasValue;
            btnApplyPC.IsEnabled = e;
        }
        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("date_time");
            lblDate.Content = Singleton<PcConfig>.Instance.GetString("date");
            lblTime.Content = Singleton<PcConfig>.Instance.GetString("time");
            btnApplyManual.Content = Singleton<PcConfig>.Instance.GetString("set_time_manual");
            btnApplyPC.Content = Singleton<PcConfig>.Instance.GetString("set_time_pc");
            ttNameFault.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");
        }
        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            IoPacket packet = new IoPacket(e.Packet);
            switch (packet.Group)
            {
                case 0x55:
                    switch (packet.Code)
                    {
                        case 0x01:
                            if (packet.Body[0] == 0x35)
                            {
                                // The window closes first, and the success box appears after it.
                                Close();
                                MessageBox.Show(Singleton<PcConfig>.Instance.GetString("date_time_succeeded"), Singleton<PcConfig>.Instance.GetString("info"), MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            break;
                        case 0x35:
                            // Body bytes 0–4 are the year offset, month, day, hour and minute; for
                            // example, 24 becomes 2024. The int casts matter because a boxed byte
                            // never equals the boxed int items.
                            dtManual.SelectedDate = new DateTime(packet.Body[0] + 2000, packet.Body[1], packet.Body[2]);
                            cbHour.SelectedItem = (int)packet.Body[3];
                            cbMinute.SelectedItem = (int)packet.Body[4];
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
        private void SendDateTime(DateTime dt)
        {
            // Both buttons stay disabled while the send is pending, and only TimeOutCallBack or a
            // successful close ends that state.
            btnApplyManual.IsEnabled = false;
            btnApplyPC.IsEnabled = false;
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.SystemTime(Singleton<PcConfig>.Instance.CentralSelected,
                0, dt.Year, (byte)dt.Month, (byte)dt.Day, (byte)dt.Hour, (byte)dt.Minute, (byte)dt.Second), 3, 3,
                TimeOutCallBack, RetryCallBack);
        }
        /// <summary>
        /// Nothing is done on a retry.
        /// </summary>
        private void RetryCallBack(List<byte> data)
        {

        }
        private void TimeOutCallBack(List<byte> data)
        {
            // Manual apply comes back only if a date is still selected.
            btnApplyManual.IsEnabled = dtManual.SelectedDate.HasValue;
            btnApplyPC.IsEnabled = true;
            MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
        private void dtManual_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var dtp = sender as System.Windows.Controls.DatePicker;
            bool b = dtp.SelectedDate.HasValue;
            // Marks an empty or unparsable date with a translucent red background and shows the
            // warning image.
            dtp.Background = new System.Windows.Media.SolidColorBrush(b ? System.Windows.Media.Colors.Transparent : System.Windows.Media.Color.FromArgb(75, 255, 0, 0));
            btnApplyManual.IsEnabled = b;
            imgName.Visibility = b ? Visibility.Hidden : Visibility.Visible;
        }

        private void btnApplyManual_Click(object sender, RoutedEventArgs e)
        {
            // Seconds are always sent as 0, and the time comes from the hour and minute boxes.
            SendDateTime(new DateTime(dtManual.SelectedDate.Value.Year, dtManual.SelectedDate.Value.Month, dtManual.SelectedDate.Value.Day, (int)cbHour.SelectedItem, (int)cbMinute.SelectedItem, 0));
        }

        private void btnApplyPC_Click(object sender, RoutedEventArgs e)
        {
            // Sends the PC's local time, including its seconds.
            SendDateTime(DateTime.Now);
        }
    }
}
