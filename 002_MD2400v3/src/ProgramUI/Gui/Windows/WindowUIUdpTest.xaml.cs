/*
 * A test window that listens for UDP datagrams on a local port, accepts those whose sender address
 * matches the entered IP, acknowledges each one and lists it newest first. It also sends command
 * packets built by Packets.CreatePacketUdpExtern to that IP on the same port. SetOpenClose
 * switches between the open and closed states. The receive chain runs BeginReceive, then CallBack,
 * then BeginReceive again. CallBack runs off the UI thread and reads mConnected, mSocket and
 * mServer, which the UI thread sets. Closing the window while it is open shuts the socket through
 * the same toggle.
 */
using MisaVia.Protocol;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;

using MisaVia;
using MD2400v3.ProgramUI.Data.Parameters;

namespace MD2400v3.ProgramUI.Gui.Windows
{
    public partial class WindowUIUdpTest : WindowBaseUI
    {
        #region Members...
        /// <summary>
        /// Serves both as the local listening port and as the destination port of every outgoing
        /// packet.
        /// </summary>
        private int mPort;
        private bool mConnected;
        /// <summary>
        /// IP address text as typed; incoming datagrams are accepted only when the sender address
        /// text equals it.
        /// </summary>
        private string mServer;
        /// <summary>
        /// Current listening socket; CallBack compares against it so a callback from a replaced
        /// socket does not start a new receive.
        /// </summary>
        private UdpClient mSocket;
        /// <summary>
        /// Bound to lbRx; new packets are inserted at index 0, so the newest appears first.
        /// </summary>
        private ObservableCollection<UdpExternPacket> mList;
        #endregion

        #region Constructors...
        public WindowUIUdpTest() : base()
        {
            InitializeComponent();

            mPort = 0;
            mServer = string.Empty;
            mSocket = null;
            mConnected = false;
            mList = new ObservableCollection<UdpExternPacket>();
            lbRx.ItemsSource = mList;

            // IP and port come from the stored parameters when present; the port is taken from the
            // module named "udp_extern", otherwise the field is left blank.
            if (UIConfig.Instance.ParametersPresent)
            {
                tbIP.Text = UIConfig.Instance.Parameters.GeneralModule.IpAddress;
                var udpExternModule = UIConfig.Instance.Parameters.Modules.FirstOrDefault(m => m.ModuleName == "udp_extern");
                if (udpExternModule != null)
                {
                    tbPoort.Text = (udpExternModule as ParameterUIModuleUdpExtern).Port.ToString();
                }
                else
                {
                    tbPoort.Text = "";
                }
            }
            else
            {
                tbIP.Text = "";
                tbPoort.Text = "";
            }

            // Selection ranges: central 0–31, zone 1–16, group 1–64, detector 1–126. All fit in a
            // byte, so the Convert.ToByte calls in the handlers cannot overflow.
            for (int i=0; i<32; i++)
            {
                cbCentral.Items.Add(i);
            }

            for (int i=1; i<= 16; i++)
            {
                cbZone.Items.Add(i);
            }

            for (int i = 1; i <= 64; i++)
            {
                cbGroup.Items.Add(i);
            }

            for (int i = 1; i <= 126; i++)
            {
                cbDetector.Items.Add(i);
            }

            // Index 0 gives the defaults central 0, zone 1, group 1, detector 1.
            cbCentral.SelectedIndex = 0;
            cbZone.SelectedIndex = 0;
            cbGroup.SelectedIndex = 0;
            cbDetector.SelectedIndex = 0;

            // Starts closed: the function panel is disabled and the address fields are editable.
            SetConnected(false);

            Closing += WindowUIUdpTest_Closing;
        }
        #endregion

        #region Language support...
        protected override void LanguageChanged(object sender)
        {
            Title = string.Format("{0} : {1}", PcConfig.Instance.GetString("ui_udp_extern"), PcConfig.Instance.GetString("ui_config_udp_test_tool"));
        }
        #endregion
        #region Private methods...
        #region Ãngle methods...
        /// <summary>
        /// Closing while open runs the toggle, which closes the socket and clears the open state.
        /// </summary>
        private void WindowUIUdpTest_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (mConnected)
            {
                SetOpenClose();
            }
        }

        /// <summary>
        /// Asynchronous callback
        /// </summary>
        private void CallBack(IAsyncResult result)
        {
            // Runs on a worker thread for each completed receive. Once mConnected is false, no
            // further receive is started and the chain ends.
            try
            {
                if (mConnected)
                {
                    var client = result.AsyncState as UdpClient;
                    // Placeholder that EndReceive replaces with the sender's address and port.
                    IPEndPoint endPoint = new IPEndPoint(0, 0);

                    if ((client != null) && client.Equals(this.mSocket))
                    {
                        // Store callback data
                        var message = client.EndReceive(result, ref endPoint);
                        // Compares address text, so the sender must format exactly as the typed
                        // IP. A differently written form of the same address does not match, and
                        // the datagram is dropped.
                        if (string.Equals(endPoint.Address.ToString(), mServer))
                        {
                            try
                            {
                                // The acknowledgement is sent before the packet is listed. SendAck
                                // reads bytes 1 and 15, so a datagram shorter than 16 bytes throws
                                // here. The inner catch reports it, and the packet is not listed.
                                SendAck(message.ToList<byte>());
                                // The bound collection must be changed on the UI thread, so the
                                // insert is marshalled through the Dispatcher.
                                Dispatcher.Invoke(() =>
                                {
                                    mList.Insert(0, new UdpExternPacket(message));
                                });
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }

                        // Each BeginReceive yields one datagram, so listening continues only
                        // because of this call. It is also reached after a dropped or failed
                        // packet. An exception thrown by EndReceive skips it and ends the chain.
                        client.BeginReceive(new AsyncCallback(CallBack), client);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Closes the socket but keeps the reference; SetOpenClose replaces it on the next open.
        /// </summary>
        private void CloseSocket()
        {
            if (mSocket != null)
            {
                mSocket.Close();
            }
        }

        /// <summary>
        /// Each packet goes out from a new short-lived UdpClient to mServer:mPort, not from the
        /// listening socket.
        /// </summary>
        private void Send(List<byte> packet)
        {
            using (var client = new UdpClient())
            {
                var message = new IPEndPoint(IPAddress.Parse(mServer), mPort);
                client.Send(packet.ToArray(), packet.Count, message);
            }
        }

        /// <summary>
        /// The reply uses 1 as the sixth argument and copies bytes 1 and 15 of the received
        /// datagram into the seventh and ninth arguments.
        /// </summary>
        private void SendAck(List<byte> recv)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, (byte)1, recv[1], 0, recv[15], 0, 0, 0, new List<byte>()));
        }

        /// <summary>
        /// The single place where the UI follows mConnected: functions are usable only while open,
        /// and IP and port are locked while open.
        /// </summary>
        private void SetConnected(bool on)
        {
            mConnected = on;
            btnOpenClose.Content = (mConnected) ? "Close" : "Open";
            pnlFunctions.IsEnabled = (mConnected);
            tbIP.IsEnabled = !mConnected;
            tbPoort.IsEnabled = !mConnected;
        }
        #endregion

        #region Event handlers...
        /// <summary>
        /// Toggles the state. The existing socket is always closed first, so opening never leaves a
        /// second listener bound.
        /// </summary>
        private void SetOpenClose()
        {
            try
            {
                CloseSocket();
                if (!mConnected)
                {
                    var port = 0;
                    // Opening requires a numeric port and an IP that ValidationUtilities accepts;
                    // otherwise the state stays closed.
                    if (Int32.TryParse(tbPoort.Text, out port) && ValidationUtilities.ValidateIp(tbIP.Text))
                    {
                        // Cleared first so that, if binding fails (for example, the port is in
                        // use), mSocket does not keep the old, already closed socket.
                        mSocket = null;
                        mSocket = new UdpClient(port);
                        mSocket.BeginReceive(new AsyncCallback(CallBack), mSocket);

                        // Port and server are stored only after the receive has started. The catch
                        // below resets to closed if anything throws.
                        mPort = port;
                        mServer = tbIP.Text;
                        SetConnected(true);
                    }
                    else
                    {
                        MessageBox.Show("IP adress or port invalid!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    SetConnected(false);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                SetConnected(false);
            }
        }

        private void btnOpenClose_Click(object sender, RoutedEventArgs e)
        {
            SetOpenClose();
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            mList.Clear();
        }

        /// <summary>
        /// Command 27 with every target field zero and no payload.
        /// </summary>
        private void btnStartup_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 27, 0, 0, 0, 0, 0, 0, new List<byte>()));
        }

        /// <summary>
        /// Command 33 with the selected central and zone.
        /// </summary>
        private void btnAskZone_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 33, 0, 0, Convert.ToByte(cbCentral.SelectedItem), Convert.ToByte(cbZone.SelectedItem), 0, 0, new List<byte>()));
        }

        /// <summary>
        /// Command 35 with the selected central and zone. The next handler differs only in passing
        /// 1 instead of 0 as the seventh argument.
        /// </summary>
        private void btnAskDetectorAnalogLevel_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 35, 0, 0, Convert.ToByte(cbCentral.SelectedItem), Convert.ToByte(cbZone.SelectedItem), 0, 0, new List<byte>()));
        }

        private void btnAskDetectorStatusGroup_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 35, 1, 0, Convert.ToByte(cbCentral.SelectedItem), Convert.ToByte(cbZone.SelectedItem), 0, 0, new List<byte>()));
        }

        /// <summary>
        /// The command 23 handlers send a one-byte payload (0–3). The detector variants fill the
        /// zone and detector fields.
        /// </summary>
        private void btnSetStateDetectorOutService_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, Convert.ToByte(cbZone.SelectedItem), Convert.ToByte(cbDetector.SelectedItem), 0, new List<byte>() { 1 }));
        }

        private void btnSetStateDetectorInService_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, Convert.ToByte(cbZone.SelectedItem), Convert.ToByte(cbDetector.SelectedItem), 0, new List<byte>() { 0 }));
        }

        private void btnSetStateDetectorInTest_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, Convert.ToByte(cbZone.SelectedItem), Convert.ToByte(cbDetector.SelectedItem), 0, new List<byte>() { 2 }));
        }

        private void btnSetStateDetectorOutTest_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, Convert.ToByte(cbZone.SelectedItem), Convert.ToByte(cbDetector.SelectedItem), 0, new List<byte>() { 3 }));
        }

        /// <summary>
        /// Same command 23 as above, with only the zone field set and the detector field zero.
        /// </summary>
        private void btnSetStateZoneOutService_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, Convert.ToByte(cbZone.SelectedItem), 0, 0, new List<byte>() { 1 }));
        }

        private void btnSetStateZoneInService_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, Convert.ToByte(cbZone.SelectedItem), 0, 0, new List<byte>() { 0 }));
        }

        private void btnSetStateZoneInTest_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, Convert.ToByte(cbZone.SelectedItem), 0, 0, new List<byte>() { 2 }));
        }

        private void btnSetStateZoneOutTest_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, Convert.ToByte(cbZone.SelectedItem), 0, 0, new List<byte>() { 3 }));
        }

        /// <summary>
        /// Command 23 with only the group field set; the zone and detector fields are zero.
        /// </summary>
        private void btnSetStateGroupOutService_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, 0, 0, Convert.ToByte(cbGroup.SelectedItem), new List<byte>() { 1 }));
        }

        private void btnSetStateGroupInService_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, 0, 0, Convert.ToByte(cbGroup.SelectedItem), new List<byte>() { 0 }));
        }

        private void btnSetStateGroupInTest_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, 0, 0, Convert.ToByte(cbGroup.SelectedItem), new List<byte>() { 2 }));
        }

        private void btnSetStateGroupOutTest_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 23, 0, 0, 0, 0, 0, Convert.ToByte(cbGroup.SelectedItem), new List<byte>() { 3 }));
        }

        /// <summary>
        /// The command 37 handlers differ only in the seventh argument: 0 here, 1 and 2 below.
        /// </summary>
        private void btnSilenceOutControl_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 37, 0, 0, 0, 0, 0, 0, new List<byte>()));
        }

        private void btnSilenceInControl_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 37, 1, 0, 0, 0, 0, 0, new List<byte>()));
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 37, 2, 0, 0, 0, 0, 0, new List<byte>()));
        }

        /// <summary>
        /// Command 39 with the selected zone and detector and no payload.
        /// </summary>
        private void btnTestAlarm_Click(object sender, RoutedEventArgs e)
        {
            Send(Packets.CreatePacketUdpExtern(0, 0, 0, 0, 0, 39, 0, 0, 0, Convert.ToByte(cbZone.SelectedItem), Convert.ToByte(cbDetector.SelectedItem), 0, new List<byte>()));
        }
        #endregion
        #endregion
    }
}
