/*
 * Lets the user pick, add or remove logo images kept in the parameter blob, converts the chosen
 * one with Magick.NET into a palette BMP sized for the LCD, and streams those bytes to the device.
 * ProcessLogo refills mDataSend, the byte queue that PacketReceived later drains. SetStarted(true)
 * rebuilds that queue and sends a START packet with the total size. The device then drives the
 * transfer with NEXT requests, each answered with the requested number of queued bytes, until STOP
 * or a timeout calls SetStarted(false). During a transfer the heartbeat is off and the inputs are
 * locked, and closing the window turns the heartbeat back on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ImageMagick;
using MisaVia;
using MisaVia.Protocol;
using Microsoft.Win32;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using Utils = MisaVia.Utils;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowLcdLogo : WindowBase
    {
        private LCD mLCD;
        /// <summary>
        /// True between SetStarted(true) and SetStarted(false); NEXT and STOP packets are ignored
        /// when it is false.
        /// </summary>
        private bool mStarted;
        private Parameters mParameter;
        /// <summary>
        /// Holds the BMP bytes of the last processed logo; NEXT requests dequeue from the front, so
        /// it shrinks as the transfer proceeds.
        /// </summary>
        private Queue<byte> mDataSend;
        List<NameValue<double>> mGamma = null;
        List<NameValue<double>> mScaling = null;

        /// <summary>
        /// Palette slots left for the image after the fixed LCD_COLORS entries; for example, 16
        /// enum values would leave 239 slots.
        /// </summary>
        private int OtherColors => 255 - Enum.GetValues(typeof(LCD_COLORS)).Length;

        public WindowLcdLogo(Parameters parameter, LCD lcd) : base(false, false, false)
        {
            InitializeComponent();

            mLCD = lcd;
            mParameter = parameter;
            mStarted = false;
            mDataSend = new Queue<byte>();

            // Index 0 (gamma 1) is the default used for new logos and for a null logo.
            mGamma = new List<NameValue<double>>();
            mGamma.Add(new NameValue<double>(1, "1", false, true));
            mGamma.Add(new NameValue<double>(1.2, "1.2", false, true));
            mGamma.Add(new NameValue<double>(1.4, "1.4", false, true));
            mGamma.Add(new NameValue<double>(1.6, "1.6", false, true));
            mGamma.Add(new NameValue<double>(1.8, "1.8", false, true));
            mGamma.Add(new NameValue<double>(2, "2", false, true));

            mScaling = new List<NameValue<double>>();
            // Each factor multiplies the 600x350 target box in ProcessLogo; index 0 (100%) is the
            // default.
            mScaling.Add(new NameValue<double>(1, "100%", false, true));
            mScaling.Add(new NameValue<double>(0.9, "90%", false, true));
            mScaling.Add(new NameValue<double>(0.8, "80%", false, true));
            mScaling.Add(new NameValue<double>(0.7, "70%", false, true));
            mScaling.Add(new NameValue<double>(0.6, "60%", false, true));
            mScaling.Add(new NameValue<double>(0.5, "50%", false, true));
            mScaling.Add(new NameValue<double>(0.4, "40%", false, true));
            mScaling.Add(new NameValue<double>(0.3, "30%", false, true));
            mScaling.Add(new NameValue<double>(0.2, "20%", false, true));

            cbGamma.ItemsSource = mGamma;
            cbGamma.DisplayMemberPath = "Name";
            cbGamma.SelectedIndex = 0;

            cbScaling.ItemsSource = mScaling;
            cbScaling.DisplayMemberPath = "Name";
            cbScaling.SelectedIndex = 0;

            // The combo box shows the live Logos list, so adding or removing a logo changes the
            // blob directly.
            cbLogo.ItemsSource = mParameter.Blob.Logos;
            cbLogo.DisplayMemberPath = "Name";
            cbLogo.SelectedItem = mParameter.Blob.Logos.FirstOrDefault();

            this.Closing += WindowLcdLogo_Closing;
        }

        private void WindowLcdLogo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Restores the heartbeat that SetStarted(true) switched off, even if the window closes
            // mid-transfer.
            Singleton<PcConfig>.Instance.HeartBeat = true;
        }

        protected override void LanguageChanged(object sender)
        {
            this.Title = Singleton<PcConfig>.Instance.GetString("logo");
            lblInfo.Content = Singleton<PcConfig>.Instance.GetString("info");
            lblImage.Content = "Image";
            lblSettings.Content = Singleton<PcConfig>.Instance.GetString("settings");
            lblScaling.Content = "Scaling";
            lblGamma.Content = "Gamma";
            lblColors.Content = "Image coloring";

            btnApply.Content = Singleton<PcConfig>.Instance.GetString("start");
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            IoPacket packet = new IoPacket(e.Packet);

            switch (packet.Group)
            {
                case (byte)ProtocolGroup.GROUP_PC_CONFIG:
                    switch ((byte)packet.Code)
                    {
                        case (byte)PcConfigV3Code.CODE_PC_LCD_LOGO:
                            // Every logo packet is acknowledged before its status is examined.
                            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.Ack(packet.Source, 0, packet.Code));

                            switch ((LcdLogoStatus)packet.Body[0])
                            {
                                case LcdLogoStatus.STOP:
                                    if (mStarted)
                                        SetStarted(false);
                                    break;
                                case LcdLogoStatus.NEXT:
                                    if (mStarted)
                                    {
                                        // Body[2..6] are combined four bits apart, so each byte is
                                        // taken as one hex digit of the byte count; e.g. 0,1,0,0,0
                                        // gives 0x1000 = 4096 bytes.
                                        var s = (packet.Body[2] << 16 | packet.Body[3] << 12 | packet.Body[4] << 8 | packet.Body[5] << 4 | packet.Body[6]);// byte ukupna velicina
                                        List<byte> parts = new List<byte>();

                                        // Queue.Dequeue throws when the queue is empty, so a
                                        // request for more bytes than remain raises an exception
                                        // here.
                                        for (int i = 0; i < s; i++)
                                            parts.AddRange(Utils.SplitNibbles(mDataSend.Dequeue()));

                                        // Progress counts source bytes, matching the Maximum set
                                        // to the full queue length when the transfer starts.
                                        pbProgress.Value += s;
                                        // Body[1] is echoed back, and the length sent is the count
                                        // of split parts rather than s.
                                        Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.LcdLogo(Singleton<PcConfig>.Instance.CentralSelected, LcdLogoStatus.DATA, packet.Body[1], parts.Count, parts), 0x3c, 1, Retry, TimeOutCallBack);
                                    }
                                    break;
                            }

                            break;
                    }
                    break;
            }
        }

        private void LoadLogo(LcdLogo logo)
        {
            try
            {
                if (logo != null)
                {
                    // A stored value missing from the list gives IndexOf -1, which leaves the
                    // combo box with no selection.
                    cbGamma.SelectedIndex = mGamma.IndexOf(mGamma.Find(g => g.Value == logo.Gamma));
                    cbScaling.SelectedIndex = mScaling.IndexOf(mScaling.Find(g => g.Value == logo.Scaling));

                    cbColors.IsChecked = logo.Colors;

                    ProcessLogo(logo);
                }
                else
                {
                    // With no logo, the controls return to their defaults and the preview and size
                    // info are cleared.
                    cbColors.IsChecked = false;
                    cbGamma.SelectedIndex = 0;
                    cbScaling.SelectedIndex = 0;

                    imgLogo.Source = null;
                    pnlImageInfo.Children.Clear();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ProcessLogo(LcdLogo logo)
        {
            try
            {
                // Empty image data does nothing, leaving the previous queue and preview in place.
                if (logo.Data.Count > 0)
                {
                    // Gamma, scaling and colour mode are read from the controls, not from the
                    // logo, so the controls must already reflect the logo.
                    double gamma = (cbGamma.SelectedItem as NameValue<double>).Value;
                    double scaling = (cbScaling.SelectedItem as NameValue<double>).Value;
                    bool colors = cbColors.IsChecked.GetValueOrDefault();

                    using (MagickImage image = new MagickImage(logo.Data.ToArray()))
                    {
                        image.ColorType = ColorType.Palette;
                        image.Depth = 8;
                        image.Density = new Density(96);
                        image.ColorSpace = ColorSpace.RGB;
                        image.Settings.Compression = CompressionMethod.NoCompression;
                        // Order matters: the image is stretched to full contrast, gamma-corrected,
                        // resized, reduced to OtherColors colours without dithering, trimmed, and
                        // only then remapped onto the final palette.
                        image.Normalize();
                        image.GammaCorrect(gamma);
                        // Magick resizes to fit within this box while keeping the aspect ratio; at
                        // 50% the box is 300x175.
                        image.Resize(new MagickGeometry() { Width = (uint)(600 * scaling), Height = (uint)(350 * scaling) });
                        // Reducing to OtherColors first keeps the image's own colormap small
                        // enough to share the palette with the fixed LCD colours.
                        image.Quantize(new QuantizeSettings() { Colors = (uint)OtherColors, ColorSpace = ColorSpace.RGB, DitherMethod = DitherMethod.No });
                        image.Trim();
                        image.Remap(GetColorPallet(image, colors));

                        MemoryStream ms = new MemoryStream();

                        image.Write(ms, MagickFormat.Bmp3);
                        // Rewinds the stream so BitmapImage reads from the start; ToArray copies
                        // the whole buffer regardless of position.
                        ms.Seek(0, SeekOrigin.Begin);

                        // The queue holds only the latest conversion, which is what a later START
                        // reports and sends.
                        mDataSend.Clear();

                        foreach (var b in ms.ToArray())
                            mDataSend.Enqueue(b);

                        BitmapImage bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.StreamSource = ms;
                        bitmapImage.EndInit();
                        // Freezing makes the bitmap read-only so it can be shown without further
                        // change tracking.
                        bitmapImage.Freeze();

                        SetImageInfo(bitmapImage);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Retry(List<byte> data)
        {
        }

        /// <summary>
        /// A missing reply ends the session, unlocking the controls and turning the heartbeat back
        /// on.
        /// </summary>
        private void TimeOutCallBack(List<byte> data)
        {
            SetStarted(false);
        }

        private void SetImageInfo(ImageSource source)
        {
            imgLogo.Source = source;

            // Images over 150000 bytes are marked red and cannot be sent, unless developer mode is
            // on.
            bool enabled = mDataSend.Count <= 150000;
            if (Singleton<PcConfig>.Instance.Developer)
                enabled = true;

            pnlImageInfo.Children.Clear();

            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            Label w = new Label();
            w.Content = "Size";
            w.Foreground = new SolidColorBrush(enabled ? Colors.Black : Colors.Red);

            Grid.SetColumn(w, 0);
            Grid.SetRow(w, 0);

            Label z = new Label();
            // Integer division truncates, so 149999 bytes shows as 149 kB.
            z.Content = $"{(mDataSend.Count / 1000)} kB";
            z.Foreground = new SolidColorBrush(enabled ? Colors.Black : Colors.Red);

            Grid.SetColumn(z, 1);
            Grid.SetRow(z, 0);

            grid.Children.Add(w);
            grid.Children.Add(z);

            pnlImageInfo.Children.Add(grid);

            btnApply.IsEnabled = enabled;
        }

        private void SetStarted(bool on)
        {
            // Starting reprocesses the selected logo, so the bytes sent always match the current
            // settings.
            if (on)
            {
                LcdLogo logo = cbLogo.SelectedItem as LcdLogo;
                if (logo != null)
                    ProcessLogo(logo);

                pbProgress.Value = 0;
                pbProgress.Maximum = mDataSend.Count;

                // START carries the LCD address and the total byte count with an empty payload;
                // the device answers with NEXT requests handled in PacketReceived.
                Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.LcdLogo(Singleton<PcConfig>.Instance.CentralSelected, LcdLogoStatus.START, (byte)mLCD.Address, mDataSend.Count, new List<byte>()), TimeOutCallBack);
            }

            Singleton<PcConfig>.Instance.HeartBeat = !on;
            mStarted = on;
            imgRemove.IsEnabled = !on;
            imgAdd.IsEnabled = !on;
            cbLogo.IsEnabled = !on;
            btnApply.IsEnabled = !on;
            cbColors.IsEnabled = !on;
            cbGamma.IsEnabled = !on;
            cbScaling.IsEnabled = !on;
            // Refreshes the title and button texts after the controls are toggled.
            LanguageChanged(this);
        }

        private List<MagickColor> GetColorPallet(MagickImage image, bool image_colors)
        {
            List<MagickColor> result = new List<MagickColor>();

            // The palette begins with every LCD_COLORS value formatted as six hex digits; 0xFF0000
            // becomes "#FF0000".
            foreach (var oc in Enum.GetValues(typeof(LCD_COLORS)))
                result.Add(new MagickColor($"#{((int)oc).ToString("X6")}"));

            if (image_colors)
            {
                // Appends the image's own colormap, which the earlier quantize kept to at most
                // OtherColors entries.
                for (int i = 0; i < image.ColormapSize; i++)
                    result.Add(new MagickColor(image.GetColormapColor(i)));
            }
            else
            {
                int element = 0;
                // Spreads OtherColors steps evenly over packed 0xRRGGBB integers rather than over
                // a per-channel grid; if OtherColors were 240, the step would be 69905 (0x11111),
                // giving 0x000000, 0x011111, 0x022222 and so on.
                int count = (int)(Math.Pow(2, 24) / OtherColors);

                for (int i = 0; i < OtherColors; i++)
                {
                    byte r = (byte)(element >> 16 & 0xff);
                    byte g = (byte)(element >> 8 & 0xff);
                    byte b = (byte)(element & 0xff);

                    result.Add(MagickColor.FromRgb(r, g, b));

                    element += count;
                }
            }

            return result;
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            SetStarted(true);
        }

        private void cbGamma_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LcdLogo logo = cbLogo.SelectedItem as LcdLogo;

            if (logo != null)
            {
                // The choice is stored on the logo in the blob, then the preview and queue are
                // rebuilt.
                logo.Gamma = (cbGamma.SelectedItem as NameValue<double>).Value;
                ProcessLogo(logo);
            }
        }

        private void cbScaling_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LcdLogo logo = cbLogo.SelectedItem as LcdLogo;

            if (logo != null)
            {
                logo.Scaling = (cbScaling.SelectedItem as NameValue<double>).Value;
                ProcessLogo(logo);
            }
        }

        private void cbColors_Checked(object sender, RoutedEventArgs e)
        {
            LcdLogo logo = cbLogo.SelectedItem as LcdLogo;

            if (logo != null)
            {
                logo.Colors = cbColors.IsChecked.GetValueOrDefault();
                ProcessLogo(logo);
            }
        }

        private void cbLogo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, such as an empty list, resets the controls through LoadLogo.
            LoadLogo(cbLogo.SelectedItem as LcdLogo);
        }

        private void imgAdd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = Singleton<PcConfig>.Instance.GetString("select_logo");

            if (ofd.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    // The new logo is named after the file, starts with colour mode off and
                    // default scaling and gamma, and keeps the raw file bytes for later
                    // conversion.
                    mParameter.Blob.Logos.Add(new LcdLogo(Path.GetFileNameWithoutExtension(ofd.FileName), false, mScaling[0].Value, mGamma[0].Value, new List<byte>(File.ReadAllBytes(ofd.FileName))));
                    mParameter.Dirty = true;
                    // Refresh makes the combo box re-read the list it is bound to; selecting the
                    // last entry then shows the logo just added.
                    cbLogo.Items.Refresh();
                    cbLogo.SelectedItem = mParameter.Blob.Logos.LastOrDefault();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void imgRemove_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (cbLogo.SelectedItem != null)
            {
                int index = cbLogo.SelectedIndex;

                mParameter.Blob.Logos.Remove(cbLogo.SelectedItem as LcdLogo);
                mParameter.Dirty = true;
                cbLogo.Items.Refresh();
                // After removal, the entry before the removed one is selected, or the first entry
                // if the first was removed.
                cbLogo.SelectedIndex = index > 0 ? index - 1 : 0;
            }
        }
    }
}
