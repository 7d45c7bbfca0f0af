/*
 * Reads and writes the serial number of the selected central over the serial link. Opening the
 * window sends a request for the current number, and the reply packet fills the text box. Apply
 * sends the trimmed text with a callback and disables itself until that callback re-enables it. A
 * confirmation packet instead closes the window, shows a success message and requests the number
 * again. The central's connection state also enables or disables Apply.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Utilities;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowSerialNumber.xaml
    /// </summary>
    public partial class WindowSerialNumber : WindowBase
    {
        public WindowSerialNumber() :
            base(false, false, false)
        {
            InitializeComponent();

            // Only the request is sent here; the reply arrives later through PacketReceived.
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.AskSerialNumber(Singleton<PcConfig>.Instance.CentralSelected, (Byte)0x00, (Byte)0x00, false));
        }

        protected override void CentralConnected(Object sender, Boolean e)
        {
            // Apply follows the connection state: e true enables it, false disables it.
            btnApply.IsEnabled = e;
        }

        protected override void LanguageChanged(Object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("serial_number");
            lblLanguage.Content = Singleton<PcConfig>.Instance.GetString("serial_number");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
        }

        protected override void PacketReceived(Object sender, SerialProtocolEventArgs e)
        {
            var iop = new IoPacket(e.Packet);
            // Only group 0x55 is handled, with codes 0x01 and 0x56; every other packet is ignored.
            switch (iop.Group)
            {
                case 0x55:
                    switch (iop.Code)
                    {
                        case 0x01:
                            // Code 0x01 counts as confirmation only when the first body byte is
                            // 0x56.
                            if (iop.Body[0] == 0x56)
                            {
                                Close();
                                MessageBox.Show(Singleton<PcConfig>.Instance.GetString("serial_number_set_succeeded"), Singleton<PcConfig>.Instance.GetString("info"),
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                                // MessageBox.Show blocks, so the number is requested again only
                                // after the user dismisses the success message.
                                Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.AskSerialNumber(Singleton<PcConfig>.Instance.CentralSelected, (Byte)0x00, (Byte)0x00, false));
                            }
                            break;
                        case 0x56:
                            // Body[3] gives the text length and the text starts at index 4. For
                            // example, Body[3] = 8 takes bytes 4 to 11, decodes them as ASCII and
                            // strips trailing trim characters.
                            tbName.Text = Encoding.ASCII.GetString(iop.Body.GetRange(4, iop.Body[3]).ToArray()).TrimEnd(ProtocolConstants.TRIMCHARS);
                            break;
                    }
                    break;
            }
        }

        private void tbName_TextChanged(Object sender, TextChangedEventArgs e)
        {
            // Trailing whitespace is trimmed before checking, matching the value that Apply sends.
            var valid = ValidationUtilities.ValidateTextEmptyNoSpecial(tbName.Text.TrimEnd());
            tbName.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            btnApply.IsEnabled = valid;
        }

        /// <summary>
        /// This is passed to Send with the set request. It reports a failed action and re-enables
        /// Apply so the user can try again.
        /// </summary>
        private void TimeOutCallBack(System.Collections.Generic.List<Byte> data)
        {
            MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"), Singleton<PcConfig>.Instance.GetString("error"),
                MessageBoxButton.OK, MessageBoxImage.Error);
            btnApply.IsEnabled = true;
        }

        private void btnApply_Click(Object sender, RoutedEventArgs e)
        {
            // Disabling Apply first prevents a second set request while the first is still
            // waiting.
            btnApply.IsEnabled = false;
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.SetSerialNumber(Singleton<PcConfig>.Instance.CentralSelected, (Byte)0x00, (Byte)0x00, false,
                tbName.Text.TrimEnd()), TimeOutCallBack);
        }
    }
}
