/*
 * Lets the user read and change the language set on the selected central over the serial link. The
 * constructor sends a language query, and PacketReceived fills the choice box from the reply.
 * Apply sends the chosen language along with a timeout callback. A reply in group 85 with code 1
 * and first body byte 64 closes the window and reports success, while a timeout reports an error
 * and re-enables Apply.
 */
using System.Collections.Generic;
using System.Windows;

using MisaVia;
using MisaVia.Protocol;

using MD2400v3.Data.Gui;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowSetLanguage : WindowBase
    {
        /// <summary>
        /// Fixed list of the three languages offered; it is bound to the combo box only once the
        /// central's answer arrives.
        /// </summary>
        private readonly List<NameValue<LanguageV3>> mLanguages;

        public WindowSetLanguage()
           : base(false, false, false)
        {
            InitializeComponent();
            mLanguages = new List<NameValue<LanguageV3>>
            {
                new NameValue<LanguageV3>(LanguageV3.DUTCH, "Nederlands", false, true),
                new NameValue<LanguageV3>(LanguageV3.FRENCH, "Français", false, true),
                new NameValue<LanguageV3>(LanguageV3.ENGLISH, "English", false, true)
            };

            cbLanguage.DisplayMemberPath = "Name";
            // Ask language
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.AskLanguage(Singleton<PcConfig>.Instance.CentralSelected));
        }

        protected override void CentralConnected(object sender, bool e) => btnApply.IsEnabled = e;

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("language_central");
            lblLanguage.Content = Singleton<PcConfig>.Instance.GetString("language");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            IoPacket packet = new IoPacket(e.Packet);

            switch (packet.Group)
            {
                case 85:
                    switch (packet.Code)
                    {
                        case 1:
                            if (packet.Body[0] == 64)
                            {
                                Close();
                                MessageBox.Show(Singleton<PcConfig>.Instance.GetString("language_set_succeeded"), Singleton<PcConfig>.Instance.GetString("info"), MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            break;

                        case 64:
                            // Until this reply the combo box has no items, so SelectedIndex stays
                            // -1 and Apply sends nothing.
                            cbLanguage.ItemsSource = mLanguages;
                            // Body[0] is cast to LanguageV3; if it matches none of the three
                            // entries, Find returns null and nothing is selected.
                            cbLanguage.SelectedItem = mLanguages.Find(l => l.Value == (LanguageV3)packet.Body[0]);
                            break;
                    }
                    break;
            }
        }

        private void TimeOutCallBack(List<byte> data)
        {
            MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            // Re-enables Apply, which the click handler disabled so a second send cannot start
            // while one is pending.
            btnApply.IsEnabled = true;
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (cbLanguage.SelectedIndex != -1)
            {
                btnApply.IsEnabled = false;
                // The second argument is always 0; TimeOutCallBack runs if the send times out, and
                // the window closes only when the matching reply reaches PacketReceived.
                Singleton<PcConfig>.Instance.Serial.Send(
                    PcConfigV3.Language(
                        Singleton<PcConfig>.Instance.CentralSelected,
                        0,
                        (cbLanguage.SelectedItem as NameValue<LanguageV3>).Value),
                    TimeOutCallBack);
            }
        }
    }
}
