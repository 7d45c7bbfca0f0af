/*
 * Hosts the main cloud window: it loads the cloud configuration, routes serial protocol events
 * into PacketReceived and keeps buttons in step with connection and parameter state. A two-second
 * heartbeat timer reopens the configured COM port when it is closed and sends a keep-alive packet,
 * whose reply marks the module connected. File commands open and save parameter sets as .ltconnect
 * files; Receive requests the parameter set from the module, and Send checks the set and then
 * opens the upload window. State is shared through the CloudConfig and PcConfig singletons rather
 * than held here.
 */
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows;
using MisaVia;
using MD2400v3.Data.Gui;
using MD2400v3.Utilities;
using Microsoft.Win32;
using System.Threading;
using MisaVia.Protocol;
using System.Windows.Controls;
using MD2400v3.ProgramCloud.Data.Parameters;
using MD2400v3.ProgramCloud.Gui.Pages;

namespace MD2400v3.ProgramCloud.Gui.Windows
{
    /// <summary>
    /// Interaktionslogik für WindowCloudMain.xaml
    /// Interaction logic for WindowCloudMain.xaml
    /// </summary>
    public partial class WindowCloudMain : WindowBaseCloud
    {
        /// <summary>
        /// Elapsed of a System.Timers.Timer fires on a thread-pool thread, so heartbeat_Tick must
        /// not touch controls directly.
        /// </summary>
        private System.Timers.Timer mHeartbeat;
        /// <summary>
        /// Captured in the constructor, on the UI thread, so heartbeat_Tick can post UI changes
        /// back to that thread.
        /// </summary>
        private SynchronizationContext mContext;

        public WindowCloudMain()
        {
            InitializeComponent();
            Singleton<CloudConfig>.Instance.Init();

            // Four serial events all go to one handler, which sorts them by e.State.
            Singleton<CloudConfig>.Instance.Serial.PacketSend += PacketReceived;
            Singleton<CloudConfig>.Instance.Serial.PortError += PacketReceived;
            Singleton<CloudConfig>.Instance.Serial.CorruptData += PacketReceived;
            Singleton<CloudConfig>.Instance.Serial.CrcError += PacketReceived;
            Singleton<CloudConfig>.Instance.ParameterPresent += ParameterPresentChanged;

            // Must be read here on the UI thread; read inside the timer callback it would not
            // belong to the UI thread.
            mContext = SynchronizationContext.Current;
            mHeartbeat = new System.Timers.Timer(2000);
            mHeartbeat.Elapsed += heartbeat_Tick;
            mHeartbeat.Start();

            Closing += WindowCloudMain_Closing;
            // Applies the current parameter state once, so the Save, Send and Settings buttons
            // match it before any change event arrives.
            ParameterPresentChanged(this, Singleton<CloudConfig>.Instance.ParametersPresent);
        }

        protected override void LanguageChanged(object sender)
        {
            Title = "LTConnect";

            lblFileManagement.Content = Singleton<PcConfig>.Instance.GetString("file_management");
            lblModuleManagement.Content = Singleton<PcConfig>.Instance.GetString("module_management");
            lblModuleConfiguration.Content = Singleton<PcConfig>.Instance.GetString("module_configuration");

            ucOpenFile.Text = Singleton<PcConfig>.Instance.GetString("open_file");
            ucSave.Text = Singleton<PcConfig>.Instance.GetString("save_file");
            ucSaveAs.Text = Singleton<PcConfig>.Instance.GetString("save_file_as");

            ucSend.Text = Singleton<PcConfig>.Instance.GetString("send");
            ucReceive.Text = Singleton<PcConfig>.Instance.GetString("receive");

            ucParameters.Text = Singleton<PcConfig>.Instance.GetString("settings");
        }

        protected override void ModuleConnected(object sender, bool e)
        {
            // Send and Transmit need both a connection and loaded parameters;
            // ParameterPresentChanged applies the same rule from the other side, so either event
            // order ends in the same button state.
            imgConnected.Source = Singleton<PcConfig>.Instance.GetImage(e ? "connect.png" : "disconnect.png");
            ucSend.IsEnabled = e && Singleton<CloudConfig>.Instance.ParametersPresent;
            ucReceive.IsEnabled = e;
            btnReceive.IsEnabled = e;
            btnTransmit.IsEnabled = e && Singleton<CloudConfig>.Instance.ParametersPresent;

            // Resets the Settings button from the error style that heartbeat_Tick sets when the
            // port fails.
            if (e) btnSettings.Style = FindResource("LightGradientButton") as Style;
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            // In developer mode, sent and received packets are traced as hex bytes, for example
            // "01, 08, 00".
            if (Singleton<PcConfig>.Instance.Developer)
            {
                if (e.State== SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED || e.State== SerialProtocolEventArgs.SerialProtocolState.PACKET_SEND)
                {
                    Trace.WriteLine($"{DateTime.Now.ToString()} : Cloud {(e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED ? "Rx" : "Tx")} [{BitConverter.ToString(e.Packet.ToArray()).Replace("-", ", ") }]");
                }
            }

            // Only received packets and serial exceptions change state; other states, such as a
            // sent packet, are only traced.
            switch (e.State)
            {
                case SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED:
                    {
                        EamPacket packet = new EamPacket(e.Packet);

                        // Packets whose Source is not 0x01 are ignored.
                        if (packet.Source != 0x01)
                        {
                            break;
                        }
                        
                        switch (packet.Code)
                        {
                            // Code 0x02 with subcode 0x03 is the reply to the heartbeat packet and
                            // marks the module as connected.
                            case 0x02:
                                if (packet.SubCode == 0x03)
                                {
                                    Singleton<CloudConfig>.Instance.Connected = true;
                                }
                                break;

                            // Code 0x08 carries the module's parameter set, requested by Receive;
                            // the body is parsed into a ParametersCloud and replaces the current
                            // set with no file name.
                            case 0x08:
                                Singleton<CloudConfig>.Instance.SetParameters(new ParametersCloud(packet.Body), false, "");
                                MessageBox.Show(Singleton<PcConfig>.Instance.GetString("parameter_download_succeed"), Singleton<PcConfig>.Instance.GetString("info"),
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                                break;
                        }
                        break;
                    }
                case SerialProtocolEventArgs.SerialProtocolState.SERIAL_EXCEPTION:
                    if (Singleton<PcConfig>.Instance.Developer)
                    {
                        Trace.WriteLine("Serial Exception");
                        if (e.Exception != null)
                        {
                            Trace.WriteLine(e.Exception.Message);
                        }
                    }
                    // Any serial exception drops the connection flag; the next heartbeat tick
                    // tries to reopen the port.
                    Singleton<CloudConfig>.Instance.Connected = false;
                    break;
            }
        }

        /// <summary>
        /// Nach Schließen entsprechende event deregistrieren
        /// 
        /// Deregister event after window is closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowCloudMain_Closing(object sender, CancelEventArgs e)
        {
            // Stops the heartbeat before closing the port, so a late tick does not try to reopen
            // it.
            mHeartbeat.Stop();
            Singleton<CloudConfig>.Instance.Serial.PortError -= PacketReceived;
            Singleton<CloudConfig>.Instance.ParameterPresent -= ParameterPresentChanged;
            Singleton<CloudConfig>.Instance.Serial.Stop();
        }

        private void heartbeat_Tick(object sender, EventArgs e)
        {
            // Set when a reopen attempt fails, or when the port has gone away while the module
            // still counted as connected.
            bool error = false;
            if (!Singleton<CloudConfig>.Instance.Serial.IsOpen)
            {
                string comport = Singleton<CloudConfig>.Instance.Comport;
                // Opens only a port that is configured and currently listed by the system; a port
                // missing from the list is not tried.
                if (comport != null && !string.IsNullOrEmpty(comport) && SerialProtocol.GetComPorts().Contains(comport))
                {
                    if (!Singleton<CloudConfig>.Instance.Serial.Open(comport, 115200))
                    {
                        error = true;
                    }
                }
                else if (Singleton<CloudConfig>.Instance.Connected)
                {
                    error = true;
                }
            }
            // Sends a keep-alive packet only while the open port reports a PacketCount of zero, so
            // heartbeats do not pile up behind pending sends.
            if (Singleton<CloudConfig>.Instance.Serial.IsOpen && Singleton<CloudConfig>.Instance.Serial.PacketCount == 0)
            {
                List<byte> langd = new List<byte>();
                // The language culture, split into bytes, is sent as the packet body.
                langd.AddRange(Utils.SplitValue(Singleton<PcConfig>.Instance.Language.Culture));

                // The list { 0x02 } and HeartbeatTimeOut travel with the packet; 0x02 matches the
                // reply code that PacketReceived handles, and HeartbeatTimeOut clears the
                // connection flag.
                Singleton<CloudConfig>.Instance.Serial.Send(new SendValue(
                    Packets.CreateEamPacketUnlimited(Singleton<CloudConfig>.Instance.Packet(), 0x01, 0x00, 0x00, 0x00, 0x03, 0x00, 0x00, 0x00, 0x00, 0, 0, langd), 
                    new List<byte>() { 0x02 }), HeartbeatTimeOut);
            }

            if (error)
            {
                // Runs on the UI thread through the captured context, because the error style is a
                // control change.
                mContext.Post(o => {
                    Singleton<CloudConfig>.Instance.Connected = false;
                    btnSettings.Style = FindResource("LightGradientErrorButton") as Style;
                    }, null);
            }
        }

        /// <summary>
        /// Timeout CallBack anzegen
        /// 
        /// Shows timeout callback
        /// </summary>
        /// <param name="data"></param>
        private void TimeOutCallBack(List<byte> data)
        {
            // Handed to Send by Receive as its callback, so the user sees a generic error when the
            // parameter request fails.
            MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"),
                                                Singleton<PcConfig>.Instance.GetString("error"),
                                                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void HeartbeatTimeOut(List<byte> data)
        {
            Singleton<CloudConfig>.Instance.Connected = false;
        }

        private void LoadModule(object sender, object module)
        {

        }

        private void ParameterPresentChanged(object sender, bool e)
        {
            ucSave.IsEnabled = e;
            ucSaveAs.IsEnabled = e;
            // Send and Transmit also need a connection; see ModuleConnected for the matching rule.
            ucSend.IsEnabled = e && Singleton<CloudConfig>.Instance.Connected;
            btnTransmit.IsEnabled = e && Singleton<CloudConfig>.Instance.Connected;
            ucParameters.IsEnabled = e;
        }

        private void OpenFile(string path)
        {
            // On success the set is stored together with its path; a file that cannot be read
            // leaves the current parameters untouched and shows an error.
            if (FileUtilities.GetObjectFromFile(path, out ParametersCloud parameter))
            {
                Singleton<CloudConfig>.Instance.SetParameters(parameter, true, path);
                return;
            }
            MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"),
                    Singleton<PcConfig>.Instance.GetString("error"),
                    MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void Save()
        {
            if (Singleton<CloudConfig>.Instance.ParametersPresent)
            {
                // A set with no file name, such as one received from the module or edited in
                // WindowCloudParameters, goes through Save As so the user picks a path.
                if (String.IsNullOrEmpty(Singleton<CloudConfig>.Instance.Parameters.FileName))
                {
                    SaveAs();
                    return;
                }
                SaveParameters(Singleton<CloudConfig>.Instance.Parameters.FileName, false);
            }
        }

        private void SaveAs()
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            // Builds a filter such as "<localized name> (*.ltconnect)|*.ltconnect".
            saveFileDialog.Filter =string.Format("{0} (*.{1})|*.{1}", Singleton<PcConfig>.Instance.GetString("extension_name_cloud"), "ltconnect");
            if (saveFileDialog.ShowDialog() == true)
            {
                // saveName is true here so the chosen path becomes the set's FileName, and later
                // plain saves write to it.
                SaveParameters(saveFileDialog.FileName, true);
            }
        }

        private void SaveParameters(string fileName, bool saveName)
        {
            if (Singleton<CloudConfig>.Instance.ParametersPresent)
            {
                if (FileUtilities.SaveObjectToFile(fileName, Singleton<CloudConfig>.Instance.Parameters))
                {
                    if (saveName)
                    {
                        Singleton<CloudConfig>.Instance.Parameters.FileName = fileName;
                    }
                }
                else
                {
                    MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"),
                        Singleton<PcConfig>.Instance.GetString("error"),
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void Receive()
        {
            bool dialogResult = true;
            // Asks before overwriting a parameter set already loaded; with none loaded the request
            // is sent at once.
            if (Singleton<CloudConfig>.Instance.Parameters != null)
            {
                var messageResult = MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_receive_parameters"), Singleton<PcConfig>.Instance.GetString("info"),
                                MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (messageResult != MessageBoxResult.Yes)
                {
                    dialogResult = false;
                }
            }
            if (dialogResult)
            {
                // The request packet uses 0x07 where the heartbeat uses 0x03; the reply expected
                // under { 0x02, 0x08 } is the code 0x08 packet handled in PacketReceived.
                Singleton<CloudConfig>.Instance.Serial.Send(new SendValue(Packets.CreateEamPacketUnlimited(Singleton<CloudConfig>.Instance.Packet(), 0x01, 0x00, 0x00, 0x00, 0x07, 0x00, 0x00, 0x00, 0x00, 0, 0, new List<byte>()),
                                                        new List<byte>() { 0x02, 0x08 }), TimeOutCallBack);
            }
        }

        private void Send()
        {
            if (Singleton<CloudConfig>.Instance.Parameters != null)
            {
                bool dialogResult = true;

                var errorCheck = Singleton<CloudConfig>.Instance.Parameters.CheckErrors();



                // Any error blocks sending: the error dialog is shown and the method returns
                // whatever its result.
                if (errorCheck.Exists(err => err.Error))
                {
                    WindowSendMessages window = new WindowSendMessages(errorCheck.FindAll(err => err.Error), LoadModule, true, 
                        Singleton<PcConfig>.Instance.GetString("parameters_send_error_module"));
                    window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    window.ShowDialog();
                    return;
                }
                // Warnings alone let the user continue, but only if the warning dialog returns
                // true.
                if (errorCheck.Exists(err => !err.Error))
                {
                    WindowSendMessages window = new WindowSendMessages(errorCheck.FindAll(err => !err.Error), LoadModule, false, 
                        Singleton<PcConfig>.Instance.GetString("parameters_send_warning_module"));
                    window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    if (!(window.ShowDialog() == true))
                    {
                        dialogResult = false;
                    }
                }
                if (dialogResult)
                {
                    // Sending still needs a final Yes; the upload window opens only after that.
                    var messageResult = MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_send_parameters"), Singleton<PcConfig>.Instance.GetString("info"),
                                MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (messageResult == MessageBoxResult.Yes)
                    {
                        WindowCloudUpload window = new WindowCloudUpload();
                        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        window.ShowDialog();
                    }
                }
            }
        }

        private void OpenFile_Clicked(object sender, EventArgs e)
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // Uses the same .ltconnect filter as SaveAs.
            openFileDialog.Filter = string.Format("{0} (*.{1})|*.{1}", Singleton<PcConfig>.Instance.GetString("extension_name_cloud"), "ltconnect");
            if (openFileDialog.ShowDialog() == true)
            {
                OpenFile(openFileDialog.FileName);
            }
        }

        private void Save_Clicked(object sender, EventArgs e)
        {
            Save();
        }

        private void SaveAs_Clicked(object sender, EventArgs e)
        {
            SaveAs();
        }

        private void Send_Clicked(object sender, EventArgs e)
        {
            Send();
        }

        private void Receive_Clicked(object sender, EventArgs e)
        {
            Receive();
        }

        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            WindowCloudSettings window = new WindowCloudSettings();
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowDialog();
        }

        private void Transmit_Click(object sender, RoutedEventArgs e)
        {
            // The Transmit and Receive buttons run the same paths as the Send and Receive
            // commands.
            Send();
        }

        private void Receive_Click(object sender, RoutedEventArgs e)
        {
            Receive();
        }

        private void Parameters_Clicked(object sender, EventArgs e)
        {
            // Edits happen on a copy inside that window; the result is written back only when the
            // user accepts.
            WindowCloudParameters window = new WindowCloudParameters(Singleton<CloudConfig>.Instance.Parameters);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowDialog();
        }
    }
}
