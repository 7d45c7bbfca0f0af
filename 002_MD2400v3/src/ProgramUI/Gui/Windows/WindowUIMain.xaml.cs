/*
 * Runs the main window of the UI configuration tool. It subscribes to the shared `UIConfig` serial
 * link's packet and error events and to its parameters-present event. A 2-second timer opens the
 * configured COM port and sends a heartbeat packet. Loaded parameters are shown as one clickable
 * icon per module, and each icon opens a parameter editor. File, send/receive and function
 * controls are enabled from two flags: whether a module is connected and whether parameters are
 * present. Closing the window stops the timer, removes the subscriptions and stops the serial
 * link.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.ProgramUI.Data.Gui;
using MD2400v3.ProgramUI.Data.Parameters;
using MD2400v3.ProgramUI.Gui.UserControls;
using MD2400v3.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.ProgramUI.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowUIMain.xaml
    /// </summary>
    public partial class WindowUIMain : WindowBaseUI
    {
        /// <summary>
        /// `System.Timers.Timer` raises `Elapsed` on a thread-pool thread, so `heartbeat_Tick` does
        /// not run on the UI thread and must not touch controls directly.
        /// </summary>
        private System.Timers.Timer mHeartbeat = null;  

        /// <summary>
        /// Holds the UI thread's synchronization context, so timer code can post control updates
        /// back to the UI thread.
        /// </summary>
        private SynchronizationContext mContext = null;

        public WindowUIMain()
        {
            InitializeComponent();

            // init UIConfig
            Singleton<UIConfig>.Instance.Init();
            // receive UI events
            Singleton<UIConfig>.Instance.Serial.PacketSend += PacketReceived;
            Singleton<UIConfig>.Instance.Serial.PortError += PacketReceived;
            Singleton<UIConfig>.Instance.ParameterPresent += ParameterPresentChanged;

            // Captured here because the constructor runs on the UI thread.
            // `SynchronizationContext.Current` on a timer thread would not marshal to the window.
            mContext = SynchronizationContext.Current;
            // start timer for heart beat
            mHeartbeat = new System.Timers.Timer(2000);
            mHeartbeat.Elapsed += this.heartbeat_Tick;
            mHeartbeat.Start();

            Closing += WindowClosing;

            // Runs the handler once with the current value, so the buttons and module icons match
            // parameters that were already loaded before this window subscribed.
            ParameterPresentChanged(this, Singleton<UIConfig>.Instance.ParametersPresent);
        }

        protected override void LanguageChanged(object sender)
        {
            // Re-reads every caption through `PcConfig.GetString`, so the whole window follows the
            // selected language.
            Title = Singleton<PcConfig>.Instance.GetString("ui_config");
            lblFileManagement.Content = Singleton<PcConfig>.Instance.GetString("file_management");
            lblModuleManagement.Content = Singleton<PcConfig>.Instance.GetString("module_management");
            lblModuleFunctions.Content = Singleton<PcConfig>.Instance.GetString("module_functions");

            // The module subtitle is built from translated strings too, so it has to be rebuilt
            // along with the other captions.
            CheckTitleModule();

            // File section
            ucOpenFile.Text = Singleton<PcConfig>.Instance.GetString("open_file");
            ucSave.Text = Singleton<PcConfig>.Instance.GetString("save_file");
            ucSaveAs.Text = Singleton<PcConfig>.Instance.GetString("save_file_as");

            // Modules section
            ucSend.Text = Singleton<PcConfig>.Instance.GetString("send");
            ucReceive.Text = Singleton<PcConfig>.Instance.GetString("receive");

            // Function section
            ucLogbook.Text = Singleton<PcConfig>.Instance.GetString("logbook");
            ucLogging.Text = Singleton<PcConfig>.Instance.GetString("logging");
            ucUdpTest.Text = Singleton<PcConfig>.Instance.GetString("ui_udp_extern");
            ucUdpTest.TextExtra = Singleton<PcConfig>.Instance.GetString("ui_config_udp_test_tool");
        }

        protected override void ModuleConnected(object sender, bool e)
        {
            // Title
            imgConnected.Source = Singleton<PcConfig>.Instance.GetImage(e ? "connect.png" : "disconnect.png");

            // Sending needs both a connection and loaded parameters. `ParameterPresentChanged`
            // applies the same two-flag rule from the other side, so a change of either flag keeps
            // these buttons consistent.
            ucSend.IsEnabled = e && Singleton<UIConfig>.Instance.ParametersPresent;
            ucReceive.IsEnabled = e;
            ucLogbook.IsEnabled = e;
            ucLogging.IsEnabled = e;

            // settings button
            btnReceive.IsEnabled = e;
            btnTransmit.IsEnabled = e && Singleton<UIConfig>.Instance.ParametersPresent;

            // Only the connected case sets the light style here. The error style is set by
            // `heartbeat_Tick` when it flags a lost link.
            if (e)
            {
                btnSettings.Style = FindResource("LightGradientButton") as Style;
            }
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            if (Singleton<PcConfig>.Instance.Developer)
            {
                // Only packet traffic is traced, and only in developer mode. Each byte is written
                // as hex, separated by commas.
                if (e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED || e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_SEND)
                {
                    // Received packets are logged as "Rx", sent ones as "Tx".
                    Trace.WriteLine(string.Format("{0} : UI {1} [{2}]", DateTime.Now.ToString(), e.State == SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED ? "Rx" : "Tx", BitConverter.ToString(e.Packet.ToArray()).Replace("-", ", ")));
                }
            }

            switch (e.State)
            {
                case SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED:
                    EamPacket packet = new EamPacket(e.Packet);
                    // Only packets with source `0x00` are handled. Any other source is ignored.
                    if (packet.Source == 0x00)
                    {
                        switch (packet.Code)
                        {
                            case 0x00:
                                // For code `0x00` the packet body is decoded as ASCII text and
                                // appended as one logging entry.
                                Singleton<UIConfig>.Instance.AddLogging(new LoggingValue(Encoding.ASCII.GetString(packet.Body.ToArray())));
                                break;

                            case 0x02:
                                switch (packet.SubCode)
                                {
                                    // Code `0x02` with sub-code `0x03` is the only packet that
                                    // sets `Connected` to true. Any other sub-code under `0x02` is
                                    // ignored.
                                    case 0x03:
                                        Singleton<UIConfig>.Instance.Connected = true;
                                        break;
                                }
                                break;
                        }
                    }
                    break;

                case SerialProtocolEventArgs.SerialProtocolState.SERIAL_EXCEPTION:
                    if (Singleton<PcConfig>.Instance.Developer)
                    {
                        Trace.WriteLine("Serial Exception");
                        if (e.Exception != null)
                        {
                            Trace.WriteLine(e.Exception.Message);
                        }
                    }
                    // Any serial exception marks the module as disconnected, whether or not
                    // developer tracing is on.
                    Singleton<UIConfig>.Instance.Connected = false;
                    break;
                default:
                    break;
            }
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // The `UIConfig` singleton outlives this window. Without these unsubscriptions its
            // events would keep the closed window alive and still call handlers that touch its
            // controls.
            mHeartbeat.Stop();
            Singleton<UIConfig>.Instance.Serial.PacketSend -= PacketReceived;
            Singleton<UIConfig>.Instance.Serial.PortError -= PacketReceived;
            Singleton<UIConfig>.Instance.ParameterPresent -= ParameterPresentChanged;
            Singleton<UIConfig>.Instance.Serial.Stop();
        }

        private void ParameterPresentChanged(object sender, bool e)
        {
            // File
            ucSave.IsEnabled = e;
            ucSaveAs.IsEnabled = e;

            // Tech
            ucSend.IsEnabled = e && Singleton<UIConfig>.Instance.Connected;

            // transmit button
            btnTransmit.IsEnabled = e && Singleton<UIConfig>.Instance.Connected;

            CheckTitleModule();

            // The icon panel is rebuilt only when parameters become present.
            if (e)
            {
                LoadParameters();
            }
        }

        public void Receive()
        {
            // Check for parameters
            bool receive = true;
            // A prompt is shown only when parameters are already loaded. Any answer other than Yes
            // cancels the download dialog. With no parameters, the download starts without asking.
            if (Singleton<UIConfig>.Instance.Parameters != null)
            {
                if (MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_receive_parameters"), Singleton<PcConfig>.Instance.GetString("info"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    receive = false;
                }
            }

            if (receive)
            {
                WindowUIDownload download = new WindowUIDownload();
                download.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                download.ShowDialog();
            }
        }

        public void Send()
        {
            // Nothing happens when no parameters are loaded.
            if (Singleton<UIConfig>.Instance.Parameters != null)
            {
                bool send = true;

                // Check for errors and warnings
                List<SendMessage> messages = Singleton<UIConfig>.Instance.Parameters.GetErrorsAndWarnings();
                // If any message is an error, only the errors are shown and the method returns
                // after that dialog, whatever its result, so nothing is uploaded. `LoadModule` is
                // passed to the dialog as a callback taking a module object.
                if (messages.Exists(err => err.Error))
                {
                    WindowSendMessages errorAndWarnings = new WindowSendMessages(messages.FindAll(err => err.Error), LoadModule, true, Singleton<PcConfig>.Instance.GetString("parameters_send_error_module"));
                    errorAndWarnings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    errorAndWarnings.ShowDialog();
                    return;
                }
                else if (messages.Exists(err => !err.Error))
                {
                    WindowSendMessages errorAndWarnings = new WindowSendMessages(messages.FindAll(err => !err.Error), LoadModule, false, Singleton<PcConfig>.Instance.GetString("parameters_send_warning_module"));
                    errorAndWarnings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    if (errorAndWarnings.ShowDialog() != true)
                    {
                        send = false;
                    }
                }

                // Every path that reaches the upload asks one final Yes/No confirmation. Any
                // answer other than Yes stops it.
                if (send && MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_send_parameters"), Singleton<PcConfig>.Instance.GetString("info"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {

                    WindowUIUpload upload = new WindowUIUpload();
                    upload.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    upload.ShowDialog();
                }
            }
        }

        private void CheckTitleModule()
        {
            // Builds the subtitle as the translated `module_configuration` text, followed by `":
            // "` and the program name when parameters exist. For example, a `ProgramRunning` of
            // `X` looks up the key `ui_X`. An empty or null value shows the translated `none`.
            StringBuilder subTitleModule = new StringBuilder();
            subTitleModule.Append(Singleton<PcConfig>.Instance.GetString("module_configuration"));
            if (Singleton<UIConfig>.Instance.ParametersPresent)
            {
                if (string.IsNullOrEmpty(Singleton<UIConfig>.Instance.Parameters.GeneralModule.ProgramRunning))
                {
                    subTitleModule.Append(string.Format(": {0}", Singleton<PcConfig>.Instance.GetString("none")));
                }
                else
                {
                    subTitleModule.Append(string.Format(": {0}", Singleton<PcConfig>.Instance.GetString(string.Format("ui_{0}", Singleton<UIConfig>.Instance.Parameters.GeneralModule.ProgramRunning))));
                }
            }
            lblModuleConfiguration.Content = subTitleModule.ToString();
        }

        private void HeartbeatTimeOut(List<byte> data)
        {
            // Passed to `Serial.Send` as the heartbeat's timeout callback. It marks the module as
            // disconnected.
            Singleton<UIConfig>.Instance.Connected = false;
        }

        private void LoadModule(object sender, object module)
        {
            // `module` is cast to `ParameterUIModule`, so any other object type throws
            // `InvalidCastException`. The editor works on its own copy and changes the shared
            // parameters only on accept.
            var params2 = new WindowUIParameter(Singleton<UIConfig>.Instance.Parameters, (ParameterUIModule)module);
            params2.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            params2.ShowDialog();
        }

        private void LoadParameters()
        {
            // Clears the panel first, so repeated calls never duplicate icons. The general module
            // is always added before the other modules, in list order.
            pnlModules.Children.Clear();

            ucSave.IsEnabled = Singleton<UIConfig>.Instance.Parameters != null;
            ucSaveAs.IsEnabled = Singleton<UIConfig>.Instance.Parameters != null;

            if (Singleton<UIConfig>.Instance.Parameters != null)
            {
                pnlModules.Children.Add(GetIconModule(Singleton<UIConfig>.Instance.Parameters.GeneralModule));
                foreach (var module in Singleton<UIConfig>.Instance.Parameters.Modules)
                {
                    pnlModules.Children.Add(GetIconModule(module));
                }
            }
        }

        private void OpenFile(string path)
        {
            // On success the file path is handed to `SetParameters` along with the loaded object.
            // On failure only an error box is shown and the current parameters stay as they were.
            if (FileUtilities.GetObjectFromFile(path, out ParametersUI parameters))
            {
                Singleton<UIConfig>.Instance.SetParameters(parameters, true, path);
            }
            else
            {
                MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Save()
        {
            if (Singleton<UIConfig>.Instance.Parameters != null)
            {
                // A parameter set without a file name goes through Save As. Otherwise it is
                // written to its stored name, which is left unchanged.
                if (string.IsNullOrEmpty(Singleton<UIConfig>.Instance.Parameters.FileName))
                {
                    SaveAs();
                }
                else
                {
                    SaveParameters(Singleton<UIConfig>.Instance.Parameters.FileName, false);
                }
            }
        }

        private void SaveAs()
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            // Produces a filter of the form `"<translated name> (*.eam)|*.eam"`. Cancelling the
            // dialog saves nothing.
            saveDialog.Filter = string.Format("{0} (*.{1})|*.{1}", Singleton<PcConfig>.Instance.GetString("extension_name_ui"), "eam");
            if (saveDialog.ShowDialog() == true)
            {
                SaveParameters(saveDialog.FileName, true);
            }
        }

        private void SaveParameters(string fileName, bool saveName)
        {
            if (Singleton<UIConfig>.Instance.Parameters != null)
            {
                if (FileUtilities.SaveObjectToFile(fileName, Singleton<UIConfig>.Instance.Parameters))
                {
                    // The new file name is stored only when Save As wrote the file successfully. A
                    // failed write keeps the old name.
                    if (saveName)
                    {
                        Singleton<UIConfig>.Instance.Parameters.FileName = fileName;
                    }
                }
                else
                {
                    MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private UserControlHomeIcon GetIconModule(ParameterUIModule module)
        {
            UserControlHomeIcon icon = new UserControlHomeIcon
            {
                Text = Singleton<PcConfig>.Instance.GetString(string.Format("ui_{0}", module.ModuleName)),
                TextExtra = module.Version,
                Source = Singleton<PcConfig>.Instance.GetImage("parameters.png")
            };

            // The lambda captures this icon's own `module`, so each icon opens the editor for its
            // own module.
            icon.Clicked += (o, a) => LoadModule(this, module);

            return icon;
        }

        private void heartbeat_Tick(object sender, ElapsedEventArgs e)
        {
            // The flag set below triggers the disconnect handling at the end of this method.
            bool alive = false;
            if (!Singleton<UIConfig>.Instance.Serial.IsOpen)
            {
                // Connect to comport
                string comport = Singleton<UIConfig>.Instance.Comport;
                // The port is tried only if one is configured and currently listed by
                // `SerialProtocol.GetComPorts()`. The link runs at 115200 baud.
                if (!string.IsNullOrEmpty(comport) && SerialProtocol.GetComPorts().Contains(comport))
                {
                    // correct com port
                    if (!Singleton<UIConfig>.Instance.Serial.Open(comport, 115200))
                    {
                        // When `Open` returns false, the failed open is flagged.
                        alive = true;
                    }
                }
                else if (Singleton<UIConfig>.Instance.Connected)
                {
                    // no longer connected
                    alive = true;
                }
            }

            // A heartbeat is queued only when the port is open and no packets are pending. This
            // keeps heartbeats from piling up behind unanswered packets.
            if (Singleton<UIConfig>.Instance.Serial.IsOpen && Singleton<UIConfig>.Instance.Serial.PacketCount == 0)
            {
                // send heart beat
                List<byte> data = new List<byte>();
                // The heartbeat body carries the current language culture, split by
                // `Utils.SplitValue`.
                data.AddRange(Utils.SplitValue(Singleton<PcConfig>.Instance.Language.Culture));

                // send package
                Singleton<UIConfig>.Instance.Serial.Send(EamConfig.AskOk(Singleton<UIConfig>.Instance.Packet(), data), HeartbeatTimeOut);
            }

            if (alive)
            {
                // Posted through the captured context so the `Connected` change and the button
                // style update run on the UI thread rather than the timer thread.
                mContext.Post(o =>
                {
                    Singleton<UIConfig>.Instance.Connected = false;
                    btnSettings.Style = FindResource("LightGradientErrorButton") as Style;
                }, null);
            }
        }

        private void OpenFile_Clicked(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Filter = string.Format("{0} (*.{1})|*.{1}", Singleton<PcConfig>.Instance.GetString("extension_name_ui"), "eam");
            if (openDialog.ShowDialog() == true)
            {
                OpenFile(openDialog.FileName);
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

        private void Logbook_Clicked(object sender, EventArgs e)
        {
            WindowUILogbook logbook = new WindowUILogbook();
            logbook.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            logbook.ShowDialog();
        }

        private void Logging_Clicked(object sender, EventArgs e)
        {
            // A new logging window is opened only while `UIConfig.Logging` is false. It is shown
            // modelessly, so the main window stays usable.
            if (!Singleton<UIConfig>.Instance.Logging)
            {
                // start Logging window
                WindowUILogging logging = new WindowUILogging();
                logging.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                logging.Focusable = true;
                logging.Show();
                logging.Activate();
            }
        }

        private void UdpTest_Clicked(object sender, EventArgs e)
        {
            WindowUIUdpTest udpTest = new WindowUIUdpTest();
            udpTest.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            udpTest.ShowDialog();
        }

        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            WindowUISettings settings = new WindowUISettings();
            settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            settings.ShowDialog();
        }

        private void Transmit_Click(object sender, RoutedEventArgs e)
        {
            // The settings-area buttons run the same `Send` and `Receive` paths as the module
            // section tiles.
            Send();
        }

        private void Receive_Click(object sender, RoutedEventArgs e)
        {
            Receive();
        }
    }
}
