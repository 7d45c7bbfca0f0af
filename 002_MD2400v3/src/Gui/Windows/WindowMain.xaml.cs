/*
 * Main window of the configuration tool: it wires the shared PcConfig singleton's serial events,
 * license state and dirty/file notifications into the title bar, status labels and toolbar
 * buttons, and hosts a home page and an overview page. A three-second heartbeat timer, also run
 * once from the constructor, checks the FTDI adapter in production mode, opens the configured COM
 * port and polls the selected central. Replies come back through PacketReceived, which fills in
 * the connection details and serial number. Because the timer fires off the UI thread, its UI
 * updates are marshalled through the synchronization context captured at construction.
 */
using FTD2XX_NET;
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Gui.Pages;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
namespace MD2400v3.Gui.Windows
{
    public partial class WindowMain : WindowBase
    {
        #region Local variables
        /// <summary>
        /// Overview page; its two callbacks forward component loads to mHome, so mHome must exist
        /// before any callback fires.
        /// </summary>
        private PageOverview mOverview;
        private PageHome mHome;

        /// <summary>
        /// Fires every 3000 ms on a thread-pool thread, so its handler must not touch controls
        /// directly.
        /// </summary>
        private System.Timers.Timer mHeartbeatTimer;
        /// <summary>
        /// Pairs each tab label with its border and page; SelectContent walks this list to
        /// highlight one tab and show its page.
        /// </summary>
        private List<SelectPanel> mSelectionButtons;
        /// <summary>
        /// Captured in the constructor, which runs on the UI thread; HeartbeatTimer_Elapsed posts
        /// control updates through it.
        /// </summary>
        private SynchronizationContext mContext;
        #endregion
        #region Constructor
        public WindowMain() : base(false, true, false)
        {
            InitializeComponent();
            PcConfig.Instance.Init();
            // One handler serves all four serial events and branches on the event state.
            PcConfig.Instance.Serial.PacketSend += PacketReceived;
            PcConfig.Instance.Serial.PortError += PacketReceived;
            PcConfig.Instance.Serial.CorruptData += PacketReceived;
            PcConfig.Instance.Serial.CrcError += PacketReceived;
            // Hooks the XOR transform below into the serial layer, which calls it with a packet
            // buffer.
            PcConfig.Instance.Serial.EncryptionFunction = EncryptionFunction;
            PcConfig.Instance.DirtyChanged += DirtyChanged;
            PcConfig.Instance.FileChanged += FileChanged;
            PcConfig.Instance.TechnicianChanged += TechnicianChanged;
            PcConfig.Instance.SerialNumberErrorChanged += SerialNumberErrorChanged;
            // Must be read here, on the UI thread; reading it later from a timer thread would give
            // a different context.
            mContext = SynchronizationContext.Current;
            mOverview = new PageOverview(LoadComponent, LoadComponentDocu);
            mHome = new PageHome();
            mSelectionButtons = new List<SelectPanel>();
            mSelectionButtons.Add(new SelectPanel(lblOverview, borderOverview, mOverview));
            mSelectionButtons.Add(new SelectPanel(lblHome, borderHome, mHome));
            // The timer starts before the first manual heartbeat at the end of the constructor, so
            // a tick can overlap with it.
            mHeartbeatTimer = new System.Timers.Timer(3000);
            mHeartbeatTimer.Elapsed += HeartbeatTimer_Elapsed;
            mHeartbeatTimer.Start();
            Closing += MainWindow_Closing;
            // Simulates a click on the home tab so that its page is shown at start-up;
            // mSelectionButtons must already be filled for SelectContent to find it.
            lblHome.RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, Environment.TickCount, MouseButton.Left) { RoutedEvent = UIElement.MouseDownEvent });
            PcConfig.Instance.CheckLicenseGui();
            // Runs after the license check, so HeartBeat and the buttons reflect the license state
            // that was just loaded.
            CheckApplicationEnabled();
            // Runs one heartbeat at once on the UI thread instead of waiting 3 s for the first
            // tick.
            HeartbeatTimer_Elapsed(this, null);
        }
        #endregion
        #region Overrides/Protected methods
        /// <summary>
        /// Updates the connection icon. On connect it asks the selected central for its serial
        /// number; the answer arrives as group 85, code 86 in PacketReceived. On disconnect it
        /// clears the central label.
        /// </summary>
        protected override void CentralConnected(object sender, bool e)
        {
            imgConnected.Source = PcConfig.Instance.GetImage(e ? "connect.png" : "disconnect.png");
            if (!e)
            {
                lblCentralConnected.Content = string.Empty;
            }
            else
            {
                PcConfig.Instance.Serial.Send(PcConfigV3.AskSerialNumber(PcConfig.Instance.CentralSelected, 0, 0, false));
                btnSettings.Style = FindResource("LightGradientButton") as Style;
            }
            CheckControlsEnabled();
        }
        /// <summary>
        /// Rebuilds the localized title and labels; DirtyChanged also calls it, so the "modified"
        /// marker follows the dirty flag.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append($"PC Config v3.3.0");
            sb.Append($" {PcConfig.Instance.DataLicense.UserName} - {PcConfig.Instance.DataLicense.Company} [");
            switch (PcConfig.Instance.DataLicense.Status)
            {
                case LicenseData.LicenseStatus.NONE:
                case LicenseData.LicenseStatus.INVALID_CODE:
                    sb.Append(PcConfig.Instance.GetString("no_license"));
                    break;
                case LicenseData.LicenseStatus.OK:
                    // Whole days left before the license date; TimeSpan.Days truncates, so 10.7
                    // days shows as 10.
                    sb.Append(string.Format(PcConfig.Instance.GetString("licensed_x"), (PcConfig.Instance.DataLicense.UserDateTime - DateTime.Now).Days));
                    break;
                case LicenseData.LicenseStatus.EXPIRED:
                    sb.Append(string.Format(PcConfig.Instance.GetString("expired_x"), Math.Abs((PcConfig.Instance.DataLicense.UserDateTime - DateTime.Now).Days)));
                    if (!PcConfig.Instance.LastUsedExtendedLicenseNotSet)
                    {
                        // A grace period of 5 days runs from LastUsedExtendedLicense and is shown
                        // only while at least one full day remains. For example, last used 2.5
                        // days ago leaves 2.5 days, which shows as 2.
                        if ((PcConfig.Instance.LastUsedExtendedLicense.AddDays(5) - DateTime.Now).Days > 0)
                        {
                            sb.Append($" {string.Format(PcConfig.Instance.GetString("remaining_x"), Math.Abs((PcConfig.Instance.LastUsedExtendedLicense.AddDays(5) - DateTime.Now).Days))}");
                        }
                    }
                    break;
                case LicenseData.LicenseStatus.CHEATING:
                    sb.Append(PcConfig.Instance.GetString("corrupt_license"));
                    if (!PcConfig.Instance.LastUsedExtendedLicenseNotSet)
                    {
                        if ((PcConfig.Instance.LastUsedExtendedLicense.AddDays(5) - DateTime.Now).Days > 0)
                        {
                            sb.Append($" {string.Format(PcConfig.Instance.GetString("remaining_x"), Math.Abs((PcConfig.Instance.LastUsedExtendedLicense.AddDays(5) - DateTime.Now).Days))}");
                        }
                    }
                    break;
            }
            sb.Append($"]");
            if (PcConfig.Instance.Developer) { sb.Append($" [Developer]"); }
            if (PcConfig.Instance.Admin) { sb.Append($" [Admin]"); }
            if (PcConfig.Instance.Production) { sb.Append($" [Production]"); }
            if (PcConfig.Instance.Beta) { sb.Append($" [Beta]"); }
            if (PcConfig.Instance.LicenseTypeInstaller) { sb.Append($" [{PcConfig.Instance.GetString("installer")}]"); }
            if (PcConfig.Instance.LicenseTypeMaintenance) { sb.Append($" [{PcConfig.Instance.GetString("maintenance")}]"); }
            if (PcConfig.Instance.LicenseTypeEndCustomer) { sb.Append($" [{PcConfig.Instance.GetString("end_customer")}]"); }
            // With a limit the text is used/allowed, e.g. 3/5; without one it reads unlimited when
            // the application is enabled and none otherwise.
            sb.Append($" [{PcConfig.Instance.GetString("number_centrals")} : {(PcConfig.Instance.Limit ? $"{PcConfig.Instance.LimitSerials.Count}/{PcConfig.Instance.LimitSerialsCount}" : PcConfig.Instance.ApplicationEnabled ? PcConfig.Instance.GetString("unlimited") : PcConfig.Instance.GetString("none"))}]");
            if (PcConfig.Instance.Parameters.Dirty)
            {
                sb.Append($" ({PcConfig.Instance.GetString("modified")})");
            }
            Title = sb.ToString();
            lblHome.Content = PcConfig.Instance.GetString("main");
            lblOverview.Content = PcConfig.Instance.GetString("overview");
            ttSend.Text = PcConfig.Instance.GetString("send");
            ttReceive.Text = PcConfig.Instance.GetString("receive");
            ttSettings.Text = PcConfig.Instance.GetString("settings");
            sb.Clear();
            // The two timestamps are joined on one line and each is left out when null, so the
            // text can be empty.
            if (PcConfig.Instance.Parameters.LastReceived != null)
            {
                sb.Append($"{PcConfig.Instance.GetString("last_download")} : {PcConfig.Instance.Parameters.LastReceived.Value.ToString("dd/MM/yyyy HH:mm")}  ");
            }
            if (PcConfig.Instance.Parameters.Blob.LastSend != null)
            {
                sb.Append($"{PcConfig.Instance.GetString("last_upload")} : {PcConfig.Instance.Parameters.Blob.LastSend.Value.ToString("dd/MM/yyyy HH:mm")}");
            }
            lblInformation.Text = sb.ToString();
        }
        /// <summary>
        /// The bracketed count comes from SetTechnicianMode, which PacketReceived fills from body
        /// bytes 55 and 56; any other mode value leaves the label unchanged.
        /// </summary>
        protected override void TechnicianChanged(object sender, TechnicianModeV3 mode, int count)
        {
            switch (mode)
            {
                case TechnicianModeV3.TECHNICIAN_MODE_OFF:
                    lblTechnicianMode.Content = string.Empty;
                    break;

                case TechnicianModeV3.TECHNICIAN_MODE_LOCAL:
                    lblTechnicianMode.Content = $"{PcConfig.Instance.GetString("technician_mode")} : {PcConfig.Instance.GetString("local")} [{count}]";
                    break;

                case TechnicianModeV3.TECHNICIAN_MODE_TOKEN:
                    lblTechnicianMode.Content = $"{PcConfig.Instance.GetString("technician_mode")} : {PcConfig.Instance.GetString("global")} [{count}]";
                    break;

                case TechnicianModeV3.TECHNICIAN_MODE_SPRINKLER:
                    lblTechnicianMode.Content = $"{PcConfig.Instance.GetString("technician_mode")} : {PcConfig.Instance.GetString("sprinkler")} [{count}]";
                    break;
            }
        }
        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            // In developer mode, sent and received packets are traced as comma-separated hex
            // bytes.
            if (PcConfig.Instance.Developer)
            {
                if (e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED || e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_SEND)
                {
                    Trace.WriteLine($"{DateTime.Now.ToString()} : {(e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED ? "Rx" : "Tx")} [{BitConverter.ToString(e.Packet.ToArray()).Replace("-", ", ")}]");
                }
            }
            switch (e.State)
            {
                case SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED:
                    IoPacket ioPacket = new IoPacket(e.Packet);
                    switch (ioPacket.Group)
                    {
                        case 85:
                            switch (ioPacket.Code)
                            {
                                case 49:
                                    // Shorter bodies are ignored. The layout read below is: bytes
                                    // 0–31 hold the name, bytes 32–51 the version text, 52–53 two
                                    // version numbers, 54 flags and 55–56 the technician count.
                                    if (ioPacket.Body.Count < 57)
                                    {
                                        break;
                                    }
                                    string name = Encoding.ASCII.GetString(ioPacket.Body.GetRange(0, 32).ToArray()).TrimEnd(ProtocolConstants.TRIMCHARS);
                                    string version = Encoding.ASCII.GetString(ioPacket.Body.GetRange(32, 20).ToArray()).TrimEnd(ProtocolConstants.TRIMCHARS);
                                    // An exactly 57-byte body gives a two-part version; a longer
                                    // one adds byte 57 as a third part, e.g. v3.12.4.
                                    if (ioPacket.Body.Count == 57)
                                    {
                                        PcConfig.Instance.CentralConnectedText = $"{name} - {version} [{ioPacket.Source}] - v{ioPacket.Body[52]}.{ioPacket.Body[53]}";
                                    }
                                    else
                                    {
                                        PcConfig.Instance.CentralConnectedText = $"{name} - {version} [{ioPacket.Source}] - v{ioPacket.Body[52]}.{ioPacket.Body[53]}.{ioPacket.Body[57]}";
                                    }
                                    lblCentralConnected.Content = PcConfig.Instance.CentralConnectedText;
                                    PcConfig.Instance.Connected = true;
                                    // Parsed with the invariant culture so that the decimal point
                                    // works on any locale: bytes 3 and 12 give "3.12", which
                                    // becomes 3.12. Note that 3.2 and 3.20 parse to the same
                                    // value.
                                    PcConfig.Instance.ConnectedVersion = double.Parse($"{ioPacket.Body[52]}.{ioPacket.Body[53]}", CultureInfo.InvariantCulture);
                                    PcConfig.Instance.ConnectedNumber = ioPacket.Source;
                                    PcConfig.Instance.Connected = true;
                                    PcConfig.Instance.SetEncryptionData(name, version);
                                    // The low two bits of Status select the technician mode (0–3),
                                    // and the two body nibbles are merged into its count.
                                    PcConfig.Instance.SetTechnicianMode((TechnicianModeV3)(byte)(ioPacket.Status & 3), Utils.MergeNibbles(ioPacket.Body[55], ioPacket.Body[56]));
                                    PcConfig.Instance.PrinterEnabled = Utils.CheckBit(ioPacket.Body[54], 2);
                                    PcConfig.Instance.PrinterFunction = Utils.CheckBit(ioPacket.Body[54], 3);
                                    break;

                                case 86:
                                    // Expects three zero bytes, then a length byte, then that many
                                    // ASCII characters. With length 8, bytes 4–11 are read, and
                                    // the check rejects bodies that are too short for the declared
                                    // length.
                                    if (ioPacket.Body.Count >= 4 && ioPacket.Body[0] == 0 && ioPacket.Body[1] == 0 && ioPacket.Body[2] == 0 && ioPacket.Body.Count >= 4 + ioPacket.Body[3])
                                    {
                                        PcConfig.Instance.SerialNumber = Encoding.ASCII.GetString(ioPacket.Body.GetRange(4, ioPacket.Body[3]).ToArray()).TrimEnd(ProtocolConstants.TRIMCHARS);
                                    }
                                    break;
                            }
                            break;

                        default:
                            break;
                    }
                    break;

                case SerialProtocolEventArgs.SerialProtocolState.SERIAL_EXCEPTION:
                    if (PcConfig.Instance.Developer)
                    {
                        Trace.WriteLine($"Serial Exception");
                        if (e.Exception != null)
                        {
                            Trace.WriteLine(e.Exception.Message);
                        }
                    }
                    // After a port error the central counts as disconnected, and HeartBeat is set
                    // again so the next tick tries to reach it.
                    PcConfig.Instance.Connected = false;
                    PcConfig.Instance.HeartBeat = true;
                    break;
            }
        }
        #endregion
        #region Local functions
        private void DirtyChanged(object sender, bool e)
        {
            LanguageChanged(sender);
        }
        private void FileChanged(object sender, string e)
        {
            lblFile.Text = e;
        }
        /// <summary>
        /// The heartbeat is paused while a serial-number error is set and resumes when it clears.
        /// </summary>
        private void SerialNumberErrorChanged(object sender, bool e)
        {
            PcConfig.Instance.HeartBeat = !e;
            CheckControlsEnabled();
        }
        /// <summary>
        /// Only ever enables controls; disabling when the application is not enabled is left to
        /// CheckApplicationEnabled. Receive needs a connection and no serial-number error, and
        /// Transmit is also blocked for end-customer licenses.
        /// </summary>
        private void CheckControlsEnabled()
        {
            if (PcConfig.Instance.ApplicationEnabled)
            {
                btnSettings.IsEnabled = true;
                btnReceive.IsEnabled = PcConfig.Instance.Connected && !PcConfig.Instance.SerialNumberError;
                btnTransmit.IsEnabled = PcConfig.Instance.Connected && !PcConfig.Instance.SerialNumberError && !PcConfig.Instance.LicenseTypeEndCustomer;
                lblOverview.IsEnabled = true;
                lblHome.IsEnabled = true;
            }
        }
        /// <summary>
        /// Transforms the buffer in place by XOR-ing every byte from index 6 up to, but not
        /// including, the last two with EncryptionData. For example, a 10-byte buffer changes only
        /// indices 6 and 7. Buffers under 8 bytes, and those with byte 1 equal to 85 and byte 4
        /// equal to 48, are left as they are.
        /// </summary>
        private void EncryptionFunction(List<byte> data)
        {
            if (data.Count >= 8)
            {
                bool encryptionException = false;
                if (data[4] == 48 && data[1] == 85)
                {
                    encryptionException = true;
                }
                if (!encryptionException)
                {
                    for (int i = 0; i < data.Count - 8; i++)
                    {
                        data[i + 6] ^= PcConfig.Instance.EncryptionData;
                    }
                }
            }
        }
        private void LoadComponent(ParameterType type, object parameter)
        {
            mHome.LoadComponent(type, parameter);
        }
        private void LoadComponentDocu(ParameterTypeDocu type)
        {
            mHome.LoadComponentDocu(type);
        }
        /// <summary>
        /// Highlights the matching tab (white background, black text, border raised by half a
        /// pixel) and shows only its page. If content is null, every tab is drawn unselected and
        /// the panel stays empty.
        /// </summary>
        private void SelectContent(Label content)
        {
            pnlContent.Children.Clear();
            foreach (SelectPanel selectPanel in mSelectionButtons)
            {
                selectPanel.Label.Foreground = new SolidColorBrush(selectPanel.Label.Equals(content) ? Colors.Black : Colors.White);
                selectPanel.Border.Background = selectPanel.Label.Equals(content) ? new SolidColorBrush(Colors.White) : Constants.BorderTitleDarkGreenBrush;
                selectPanel.Border.Margin = new Thickness(0, selectPanel.Label.Equals(content) ? -0.5 : 0, 0, 0);
                if (selectPanel.Label.Equals(content))
                {
                    pnlContent.Children.Add(selectPanel.Control);
                }
            }
        }
        /// <summary>
        /// Ties the heartbeat to ApplicationEnabled and disables every control when the application
        /// is off; the home page then applies its own check.
        /// </summary>
        private void CheckApplicationEnabled()
        {
            PcConfig.Instance.HeartBeat = PcConfig.Instance.ApplicationEnabled;
            if (!PcConfig.Instance.ApplicationEnabled)
            {
                btnSettings.IsEnabled = false;
                btnReceive.IsEnabled = false;
                btnTransmit.IsEnabled = false;
                lblOverview.IsEnabled = false;
                lblHome.IsEnabled = false;
            }
            mHome.CheckApplicationEnabled();
        }
        /// <summary>
        /// Callback handed to Serial.Send together with each heartbeat query; when it is invoked it
        /// marks the central as disconnected.
        /// </summary>
        private void TimeoutHeartbeat(List<byte> data)
        {
            PcConfig.Instance.Connected = false;
        }
        /// <summary>
        /// Returns whether the heartbeat may go ahead. Outside production mode it marks the adapter
        /// as programmed and returns true. In production mode it looks for the FTDI device on the
        /// configured COM port and, if it is an X-series part, sets Cbus0 to 0x04 and cycles the
        /// port. Even then it returns false for that call, so polling starts on the next tick.
        /// </summary>
        private bool CheckFTDI()
        {
            bool programmed = false;
            if (!PcConfig.Instance.FTDIProgrammed)
            {
                if (PcConfig.Instance.Production)
                {
                    try
                    {
                        uint ftdiDeviceCount = (uint)0;
                        uint ftdiDevice = (uint)0;
                        FTDI ftdi = new FTDI();
                        FTDI.FT_STATUS ftStatus = ftdi.GetNumberOfDevices(ref ftdiDeviceCount);
                        if (ftStatus == FTDI.FT_STATUS.FT_OK && ftdiDeviceCount > (uint)0)
                        {
                            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];
                            ftStatus = ftdi.GetDeviceList(ftdiDeviceList);
                            if (ftStatus == FTDI.FT_STATUS.FT_OK)
                            {
                                bool comportReached = false;
                                ftdiDevice = (uint)0;
                                string comPort = string.Empty;
                                // Opens devices one by one and closes each one that is not on the
                                // configured port. On a match the loop stops with the device still
                                // open and ftdiDevice pointing at it.
                                while (ftdiDevice < ftdiDeviceCount && !comportReached)
                                {
                                    ftStatus = ftdi.OpenByIndex(ftdiDevice);
                                    if (ftStatus == FTDI.FT_STATUS.FT_OK)
                                    {
                                        ftStatus = ftdi.GetCOMPort(out comPort);
                                        if (ftStatus == FTDI.FT_STATUS.FT_OK && comPort.Equals(PcConfig.Instance.Comport))
                                        {
                                            comportReached = true;
                                        }
                                    }
                                    if (comportReached)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        ftdi.Close();
                                    }
                                    ftdiDevice++;
                                }
                                // ftdiDevice equal to the device count means no device matched, so
                                // nothing is programmed and the check repeats on the next tick.
                                if (ftdiDevice < ftdiDeviceCount)
                                {
                                    if (ftdiDeviceList[ftdiDevice].Type == FTDI.FT_DEVICE.FT_DEVICE_X_SERIES)
                                    {
                                        FTDI.FT_XSERIES_EEPROM_STRUCTURE xEEPROM = new FTDI.FT_XSERIES_EEPROM_STRUCTURE();
                                        ftStatus = ftdi.ReadXSeriesEEPROM(xEEPROM);
                                        if (ftStatus == FTDI.FT_STATUS.FT_OK)
                                        {
                                            // When Cbus0 already holds the value, no write is done
                                            // and the flag is set directly. Otherwise the flag is
                                            // set only if both the write and the port cycle
                                            // succeed.
                                            if (xEEPROM.Cbus0 != 0x04)
                                            {
                                                xEEPROM.Cbus0 = 0x04;
                                                ftStatus = ftdi.WriteXSeriesEEPROM(xEEPROM);
                                                if (ftStatus == FTDI.FT_STATUS.FT_OK)
                                                {
                                                    ftStatus = ftdi.CyclePort();
                                                    if (ftStatus == FTDI.FT_STATUS.FT_OK)
                                                    {
                                                        PcConfig.Instance.FTDIProgrammed = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                PcConfig.Instance.FTDIProgrammed = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Closes the device that was left open on a match.
                        ftdi.Close();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                        Trace.WriteLine(e.StackTrace);
                    }
                }
                else
                {
                    PcConfig.Instance.FTDIProgrammed = true;
                    programmed = true;
                }
            }
            else
            {
                programmed = true;
            }
            return programmed;
        }
        #endregion
        #region Closing
        /// <summary>
        /// Closing is refused without a prompt while the parameter editor is open. If there are
        /// unsaved changes, or no parameter file yet, the user is asked: Yes saves and closes, No
        /// closes without saving, and Cancel keeps the window open.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            if (mHome.ParametersOpen)
            {
                e.Cancel = true;
                return;
            }
            if (PcConfig.Instance.Parameters.Dirty || string.IsNullOrEmpty(PcConfig.Instance.ParameterFile))
            {
                var messageBoxResult = MessageBox.Show(PcConfig.Instance.GetString("warning_changes_not_saved"), PcConfig.Instance.GetString("warning"), MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                switch (messageBoxResult)
                {
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;

                    case MessageBoxResult.Yes:
                        mHome.Save();
                        break;
                }
            }
        }
        #endregion
        #region Heartbeat
        /// <summary>
        /// Runs on a timer thread except for the call from the constructor. The port is opened from
        /// the "comport" user setting, not from PcConfig.Comport, at 1000000 baud, and only if that
        /// port currently exists.
        /// </summary>
        private void HeartbeatTimer_Elapsed(object? sender, ElapsedEventArgs e)
        {
            if (CheckFTDI())
            {
                bool closeSerialDevice = false;
                if (!PcConfig.Instance.Serial.IsOpen)
                {
                    string? comport = Properties.Settings.Default["comport"].ToString();
                    if (!string.IsNullOrEmpty(comport) && SerialProtocol.GetComPorts().Contains(comport))
                    {
                        if (!PcConfig.Instance.Serial.Open(comport, 1000000))
                        {
                            closeSerialDevice = true;
                        }
                    }
                    else
                    {
                        // If the configured port has disappeared while a central was connected,
                        // the loss is reported through the UI-thread block below.
                        if (PcConfig.Instance.Connected)
                        {
                            closeSerialDevice = true;
                        }
                    }
                }
                if (PcConfig.Instance.Serial.IsOpen)
                {
                    // HeartBeat is false while the application is disabled or a serial-number
                    // error is set, so no query is sent in those cases.
                    if (PcConfig.Instance.HeartBeat)
                    {
                        PcConfig.Instance.Serial.Send(PcConfigV3.AskCentralId(PcConfig.Instance.CentralSelected, 3, 3), TimeoutHeartbeat);
                    }
                }
                if (closeSerialDevice)
                {
                    // Posted to the UI thread because the timer thread cannot touch the button
                    // style or other UI state tied to Connected.
                    mContext.Post(o =>
                    {
                        PcConfig.Instance.Connected = false;
                        btnSettings.Style = FindResource("LightGradientErrorButton") as Style;
                    }, null);
                }
            }
        }
        #endregion
        #region Select content
        private void lblOverview_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SelectContent(sender as Label);
        }
        private void lblHome_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SelectContent(sender as Label);
        }
        #endregion
        #region Buttons
        /// <summary>
        /// Opens settings as a modal dialog, then re-runs CheckApplicationEnabled so that the
        /// heartbeat flag and button states follow what ApplicationEnabled now reports.
        /// </summary>
        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            WindowSettings windowSettings = new WindowSettings
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            windowSettings.ShowDialog();
            CheckApplicationEnabled();
        }
        /// <summary>
        /// Sending and receiving are delegated to the home page; this window only controls whether
        /// the buttons are enabled.
        /// </summary>
        private void Transmit_Click(object sender, RoutedEventArgs e)
        {
            mHome.Send();
        }
        private void Receive_Click(object sender, RoutedEventArgs e)
        {
            mHome.Receive();
        }
        #endregion
    }
}
