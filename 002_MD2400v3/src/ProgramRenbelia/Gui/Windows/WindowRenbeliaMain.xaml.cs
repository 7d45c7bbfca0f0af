/*
 * Main window for the module tool. It connects the window to the shared RenbeliaConfig singleton:
 * the four serial events feed one packet handler, and the parameter-present event drives which
 * controls are enabled. A 3-second heartbeat timer opens the configured COM port when it is closed
 * and polls the device. Replies in packet group 0x55 set the connection state and address, confirm
 * a parameter send, or load downloaded parameters. Send and Receive check the parameters and ask
 * the user before sending a request to the connected address. FileChamber_Clicked exports the
 * loaded central's detectors as a semicolon-separated CSV file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using MisaVia;
using MD2400v3.Data.Gui;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.ProgramRenbelia.Data.Parameters;
using MD2400v3.ProgramRenbelia.Gui.Pages;

namespace MD2400v3.ProgramRenbelia.Gui.Windows
{
    /// <summary>
    /// Logica di interazione per WindowRenbeliaMain.xaml
    /// </summary>
    public partial class WindowRenbeliaMain : WindowBaseRenbelia
    {
        /// <summary>
        /// Raises Elapsed on a thread-pool thread, not the UI thread, so the tick handler posts its
        /// UI changes through mContext.
        /// </summary>
        private System.Timers.Timer mHeartbeat;
        /// <summary>
        /// Taken in the constructor so that the heartbeat can run control and style changes on the
        /// thread that built the window.
        /// </summary>
        private System.Threading.SynchronizationContext mContext;
        public WindowRenbeliaMain()
        {
            InitializeComponent();

            // The config is initialised before its Serial object's events are subscribed below.
            Singleton<RenbeliaConfig>.Instance.Init();
            // All four serial events go to the same handler, which branches on e.State, so a new
            // event kind only needs a new case there.
            Singleton<RenbeliaConfig>.Instance.Serial.PacketSend += PacketReceived;
            Singleton<RenbeliaConfig>.Instance.Serial.PortError += PacketReceived;
            Singleton<RenbeliaConfig>.Instance.Serial.CorruptData += PacketReceived;
            Singleton<RenbeliaConfig>.Instance.Serial.CrcError += PacketReceived;
            Singleton<RenbeliaConfig>.Instance.ParameterPresent += ParameterPresentChanged;

            // When the window is built on a WPF UI thread, this is that thread's dispatcher
            // context.
            mContext = System.Threading.SynchronizationContext.Current;
            // The interval is 3000 ms, so the first port-open attempt and poll happen 3 seconds
            // after the window is built, not at once.
            mHeartbeat = new Timer(3000);
            mHeartbeat.Elapsed += heartbeat_Tick;
            mHeartbeat.Start();

            Closing += WindowClosing;
            // Applies the current parameter state once, because the event only updates the
            // controls when it is raised later.
            ParameterPresentChanged(this, Singleton<RenbeliaConfig>.Instance.ParametersPresent);
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("renbelia");
            lblFileManagement.Content = Singleton<PcConfig>.Instance.GetString("file_management");
            lblModuleManagement.Content = Singleton<PcConfig>.Instance.GetString("module_management");
            lblModuleConfiguration.Content = Singleton<PcConfig>.Instance.GetString("module_configuration");

            ucChamber.Text = Singleton<PcConfig>.Instance.GetString("file_chamber");
            ucSend.Text = Singleton<PcConfig>.Instance.GetString("send");
            ucReceive.Text = Singleton<PcConfig>.Instance.GetString("receive");
            ucParameters.Text = Singleton<PcConfig>.Instance.GetString("settings");
        }

        /// <summary>
        /// e is the connection state. The send controls also need parameters to be present, which
        /// matches the rule in ParameterPresentChanged. The settings button gets its normal style
        /// back only on connect; the error style comes from the heartbeat.
        /// </summary>
        protected override void ModuleConnected(object sender, bool e)
        {
            imgConnected.Source = Singleton<PcConfig>.Instance.GetImage(e ? "connect.png" : "disconnect.png");

            ucSend.IsEnabled = e && Singleton<RenbeliaConfig>.Instance.ParametersPresent;
            ucReceive.IsEnabled = e;

            btnReceive.IsEnabled = e;
            btnTransmit.IsEnabled = (e && Singleton<RenbeliaConfig>.Instance.ParametersPresent);

            if (e)
                btnSettings.Style = FindResource("LightGradientButton") as Style;
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            // In developer mode the raw bytes are traced as hex pairs; for example, the bytes 0x55
            // 0x01 print as "55, 01".
            if (Singleton<PcConfig>.Instance.Developer)
                if (e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED || e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_SEND)
                    System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString()} : RENBELIA {(e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED ? "Rx" : "Tx")} [{BitConverter.ToString(e.Packet.ToArray()).Replace("-", ", ")}]");

            switch (e.State)
            {
                case SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED:
                    // Parses the raw byte list into Group, Code and Body, which the nested
                    // switches below use to pick an action.
                    MisaVia.Protocol.IoPacket packet = new MisaVia.Protocol.IoPacket(e.Packet);
                    switch (packet.Group)
                    {
                        // Only group 0x55 is acted on; packets in any other group fall through
                        // with no effect.
                        case 0x55:
                            switch (packet.Code)
                            {
                                // A code 0x01 reply whose first body byte is 0x2A shows the
                                // "parameters_send" message to the user.
                                case 0x01:
                                    if (packet.Body[0] == 0x2A)
                                        MessageBox.Show(Singleton<PcConfig>.Instance.GetString("parameters_send"), Singleton<PcConfig>.Instance.GetString("info"), MessageBoxButton.OK, MessageBoxImage.Information);
                                    break;
                                case 0x31:
                                    // The body is indexed up to position 53, so this reply needs
                                    // at least 54 body bytes.
                                    if (packet.Body[53] == 0x02)
                                    {
                                        // The stored address is the target of later AskRenbelia
                                        // and SendRenbelia requests in Receive and Send.
                                        Singleton<RenbeliaConfig>.Instance.ConnectedAddress = packet.Body[20];
                                        Singleton<RenbeliaConfig>.Instance.Connected = true;
                                    }
                                    break;
                                case 0x2A:
                                    // This is the reply to the request made in Receive: the body
                                    // is parsed into a new parameter set and stored in the config.
                                    Singleton<RenbeliaConfig>.Instance.SetParameters(new ParametersRenbelia(packet.Body));
                                    MessageBox.Show(Singleton<PcConfig>.Instance.GetString("parameter_download_succeed"), Singleton<PcConfig>.Instance.GetString("info"), MessageBoxButton.OK, MessageBoxImage.Information);
                                    break;
                            }
                            break;
                    }
                    break;
                // A serial exception marks the module as disconnected. The heartbeat then sees
                // whether the port is still open and reopens it when it is closed and still
                // listed.
                case SerialProtocolEventArgs.SerialProtocolState.SERIAL_EXCEPTION:
                    if (Singleton<PcConfig>.Instance.Developer)
                    {
                        System.Diagnostics.Trace.WriteLine("Serial Exception");
                        if (!(e.Exception is null))
                            System.Diagnostics.Trace.WriteLine(e.Exception.Message);
                    }
                    Singleton<RenbeliaConfig>.Instance.Connected = false;
                    break;
            }
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // The timer is stopped before the port, so no later tick reopens the port that Stop
            // closes.
            mHeartbeat.Stop();
            // Unsubscribing stops the long-lived singleton from calling into this window after it
            // has closed.
            Singleton<RenbeliaConfig>.Instance.Serial.PacketSend -= PacketReceived;
            Singleton<RenbeliaConfig>.Instance.Serial.PortError -= PacketReceived;
            Singleton<RenbeliaConfig>.Instance.Serial.CorruptData -= PacketReceived;
            Singleton<RenbeliaConfig>.Instance.Serial.CrcError -= PacketReceived;
            Singleton<RenbeliaConfig>.Instance.ParameterPresent -= ParameterPresentChanged;
            Singleton<RenbeliaConfig>.Instance.Serial.Stop();
        }

        /// <summary>
        /// Sending needs both parameters and a connection. Editing parameters (ucParameters) needs
        /// only the parameters, so it stays available offline.
        /// </summary>
        private void ParameterPresentChanged(object sender, bool e)
        {
            ucSend.IsEnabled = e && Singleton<RenbeliaConfig>.Instance.Connected;
            btnTransmit.IsEnabled = e && Singleton<RenbeliaConfig>.Instance.Connected;

            ucParameters.IsEnabled = e;
        }

        /// <summary>
        /// If parameters are already loaded, the user must answer Yes before they can be
        /// overwritten. The reply arrives later as code 0x2A in PacketReceived. If there is no
        /// reply, TimeOutCallBack shows an error.
        /// </summary>
        public void Receive()
        {
            bool send = true;
            if (Singleton<RenbeliaConfig>.Instance.Parameters != null)
            {
                if (MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_receive_parameters"), Singleton<PcConfig>.Instance.GetString("info"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    send = false;
            }

            if (send)
                Singleton<RenbeliaConfig>.Instance.Serial.Send(
                    MisaVia.Protocol.PcConfigV2.AskRenbelia(Singleton<RenbeliaConfig>.Instance.ConnectedAddress),
                               TimeOutCallBack);
        }

        /// <summary>
        /// Does nothing when no parameters are loaded. Blocking errors stop the send. Warnings can
        /// be accepted or refused, and a final Yes/No confirmation is still required.
        /// </summary>
        public void Send()
        {
            if (Singleton<RenbeliaConfig>.Instance.Parameters != null)
            {
                bool send = true;
                var errors = Singleton<RenbeliaConfig>.Instance.Parameters.CheckErrors();

                // If any entry is an error, only the errors are listed, and the method returns so
                // nothing is sent.
                if (errors.Exists(err => err.Error == true))
                {
                    WindowSendMessages msgWin = new WindowSendMessages(errors.FindAll(err => err.Error == true),
                                                                       LoadModule,
                                                                       true, Singleton<PcConfig>.Instance.GetString("parameters_send_error_module"));

                    msgWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    msgWin.ShowDialog();
                    return;
                }
                else if (errors.Exists(err => err.Error == false))
                {
                    WindowSendMessages msgWin = new WindowSendMessages(errors.FindAll(err => err.Error == false),
                                                                       LoadModule,
                                                                       false,
                                                                       Singleton<PcConfig>.Instance.GetString("parameters_send_warning_module"));

                    msgWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    if (msgWin.ShowDialog() != true)
                        send = false;
                }

                if (send)
                {
                    if (MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_send_parameters"), Singleton<PcConfig>.Instance.GetString("info"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        Singleton<RenbeliaConfig>.Instance.Serial.Send(
                            MisaVia.Protocol.PcConfigV2.SendRenbelia(Singleton<RenbeliaConfig>.Instance.ConnectedAddress, Singleton<RenbeliaConfig>.Instance.Parameters.Packet()),
                                                           TimeOutCallBack);
                }
            }
        }

        /// <summary>
        /// Used only for the heartbeat poll: a missing reply marks the module as disconnected, with
        /// no message box.
        /// </summary>
        private void HeartbeatTimeOut(System.Collections.Generic.List<byte> data)
        {
            Singleton<RenbeliaConfig>.Instance.Connected = false;
        }

        /// <summary>
        /// Used for requests the user starts, so a missing reply is reported as an error dialog.
        /// </summary>
        private void TimeOutCallBack(System.Collections.Generic.List<byte> data)
        {
            MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void LoadModule(object sender, object module)
        {

        }

        #region Timer

        /// <summary>
        /// Runs on a pool thread every 3 s. If the port is closed and the configured name is listed
        /// by the system, it opens at 9600 baud, and a failed open is an error. If the name is
        /// empty or unlisted, it is an error only while marked connected. For example, with Comport
        /// "COM3" unplugged and Connected true, error becomes true.
        /// </summary>
        private void heartbeat_Tick(object sender, ElapsedEventArgs e)
        {
            bool error = false;

            if (!Singleton<RenbeliaConfig>.Instance.Serial.IsOpen)
            {
                string port = Singleton<RenbeliaConfig>.Instance.Comport;

                // Checking the system port list first avoids an open attempt on a port that is not
                // present.
                if (!string.IsNullOrEmpty(port) && SerialProtocol.GetComPorts().Contains(port))
                {
                    if (!Singleton<RenbeliaConfig>.Instance.Serial.Open(port, 9600))
                        error = true;
                }
                else
                {
                    if (Singleton<RenbeliaConfig>.Instance.Connected)
                        error = true;
                }
            }

            // A poll is sent only while PacketCount is zero, so ticks do not queue a new request
            // while one is already counted.
            if (Singleton<RenbeliaConfig>.Instance.Serial.IsOpen)
                if (Singleton<RenbeliaConfig>.Instance.Serial.PacketCount == 0)
                    Singleton<RenbeliaConfig>.Instance.Serial.Send(MisaVia.Protocol.PcConfigV2.AskCentralId(0), HeartbeatTimeOut);

            // FindResource and Style changes need the UI thread, so this work is posted to the
            // captured context rather than run on the timer thread.
            if (error)
                mContext.Post((o) =>
                {
                    Singleton<RenbeliaConfig>.Instance.Connected = false;
                    btnSettings.Style = FindResource("LightGradientErrorButton") as Style;
                }, null);
        }

        #endregion

        #region Events

        /// <summary>
        /// Exports only when the loaded central parameters are not the default set; otherwise the
        /// user is told to open a parameter file. The file has a header row, then one row per
        /// detector, then fixed code rows and remarks.
        /// </summary>
        private void FileChamber_Clicked(object sender, EventArgs e)
        {
            if (!Singleton<PcConfig>.Instance.Parameters.Default)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.DefaultExt = ".csv";
                dlg.AddExtension = true;
                dlg.Filter = "CSV (.csv)|*.csv";

                if (dlg.ShowDialog() == true)
                {
                    try
                    {
                        // OpenFile creates or truncates the chosen file. Encoding.UTF8 writes a
                        // byte-order mark first.
                        using (StreamWriter sw = new StreamWriter(dlg.OpenFile(), Encoding.UTF8))
                        {
                            //header zone nome, rivelatore nome, gruppo nome;;
                            sw.WriteLine(String.Format("SIA_CODE;{0};{1};{2};{3};{4};{5};{6};",
                                                      Singleton<PcConfig>.Instance.GetString("central"),                            //Colonna A
                                                      Singleton<PcConfig>.Instance.GetString("zone"),                               //Colonna B
                                                      $"{Singleton<PcConfig>.Instance.GetString("zone")}:{Singleton<PcConfig>.Instance.GetString("name")}",          //Colonna C
                                                      Singleton<PcConfig>.Instance.GetString("detector"),                           //Colonna D
                                                      $"{Singleton<PcConfig>.Instance.GetString("detector")}:{Singleton<PcConfig>.Instance.GetString("name")}",      //Colonna E
                                                      Singleton<PcConfig>.Instance.GetString("group"),                              //Colonna F
                                                      $"{Singleton<PcConfig>.Instance.GetString("group")}:{Singleton<PcConfig>.Instance.GetString("name")}"));          //Colonna G

                            foreach (var detector in Singleton<PcConfig>.Instance.Parameters.Detectors)
                            {
                                string zoneName = string.Empty;
                                string groupName = string.Empty;

                                // A zone or group with no match gives null, which String.Format
                                // writes as an empty field.
                                zoneName = Singleton<PcConfig>.Instance.Parameters.Zones.FirstOrDefault(z => z.Address == detector.Zone)?.Name;
                                groupName = Singleton<PcConfig>.Instance.Parameters.Groups.FirstOrDefault(g => g.Number == detector.Group)?.Name;

                                // The code is the central number with two digits, an underscore,
                                // and ((zone − 1) × 512) + address with four digits. For example,
                                // central 3, zone 2, address 5 gives 512 + 5 = 517, written
                                // "03_0517".
                                sw.WriteLine(String.Format("{0:00}_{1:0000};{2};{3};{4};{5};{6};{7};{8};",
                                    Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber,
                                                          ((detector.Zone - 1) * 512) + detector.Address,
                                                          Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber,
                                                          detector.Zone,
                                                          zoneName,
                                                          detector.Address,
                                                          detector.Name,
                                                          detector.Group,
                                                          groupName));   //formattazione: ZZ_nnnn CodiceCentrale CodiceZona NomeZona CodiceDiRilevamento NomeDellelemento CodiGruppo NomeGruppo
                            }
                            // After the detector rows come a blank row, a second header, fixed
                            // codes 9999, 9998 and FT0000, and then the remarks lines.
                            sw.WriteLine(";;;;;;;;");                                                                       //Codici panic riga vuota
                            sw.WriteLine($"SIA_CODE;{Singleton<PcConfig>.Instance.GetString("type")};");                   //formattazione: "SIA_CODE", "tipo";
                            sw.WriteLine($"{Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber:00}_9999;{Singleton<PcConfig>.Instance.GetString("reset")};"); //formattazione: nn_codice; tipo;
                            sw.WriteLine($"{Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber:00}_9998;{Singleton<PcConfig>.Instance.GetString("renbelia_evacuation")};");      //formattazione: nn_codice; tipo;
                            sw.WriteLine($"{Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber:00}_FT0000;{Singleton<PcConfig>.Instance.GetString("general_fault")};");      //formattazione: nn_codice; tipo;
                            sw.WriteLine(";;;;;;;;");                                                                       //riga vuota
                            sw.WriteLine($"{Singleton<PcConfig>.Instance.GetString("remarks")};");                         //scritta remarks
                            sw.WriteLine($"{Singleton<PcConfig>.Instance.GetString("renbelia_remark")};");                   //commento sulla centrale

                            sw.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while opening or writing the file is shown to the user as a
                        // message, and the window stays usable.
                        MessageBox.Show(ex.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else
                MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_parameters_opened"), Singleton<PcConfig>.Instance.GetString("info"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void Send_Clicked(object sender, EventArgs e)
        {
            Send();
        }

        private void Receive_Clicked(object sender, EventArgs e)
        {
            Receive();
        }

        /// <summary>
        /// Opened only when the button is enabled, which ParameterPresentChanged ties to parameters
        /// being present. The editor stores its result in the config only when it is accepted.
        /// </summary>
        private void Parameters_Clicked(object sender, EventArgs e)
        {
            WindowRenbeliaParameters win = new WindowRenbeliaParameters(Singleton<RenbeliaConfig>.Instance.Parameters);
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
        }

        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            WindowRenbeliaSettings win = new WindowRenbeliaSettings();
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
        }

        /// <summary>
        /// The transmit button and the send user control both lead to the same Send logic, as do
        /// the two receive controls.
        /// </summary>
        private void Transmit_Click(object sender, RoutedEventArgs e)
        {
            Send();
        }

        private void Receive_Click(object sender, RoutedEventArgs e)
        {
            Receive();
        }

        #endregion
    }
}
