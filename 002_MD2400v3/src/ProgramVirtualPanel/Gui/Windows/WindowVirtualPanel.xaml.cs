/*
 * Mirrors a remote central's panel in a WPF window: it shows LED states, a notification text and
 * five event lists, and sends key presses and zone, detector or group state commands back over the
 * serial link. The constructor initialises the shared VirtualPanel singleton, binds its Data to
 * the controls, fills the selector combos and sends the VirtualConsole on command. PacketReceived
 * decodes incoming packets and updates that shared Data, which the bound controls then display,
 * and acknowledges most of them. The central in ConnectedCentral is set by each group 0x10 packet
 * and is the target of every command this window sends, including the VirtualConsole off command
 * sent when the window closes.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.ProgramVirtualPanel.Data;
using MD2400v3.ProgramVirtualPanel.Data.Gui;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.ProgramVirtualPanel.Gui.Windows
{
    /// <summary>
    /// Logica di interazione per WindowVirtualPanel.xaml
    /// </summary>
    public partial class WindowVirtualPanel : MD2400v3.Gui.Windows.WindowBase
    {
        #region Public Constructors

        public WindowVirtualPanel() : base(false, false, true)
        {
            this.InitializeComponent();

            // Init must run before any access to Data below, since every binding and ItemsSource
            // is taken from the Data it prepares.
            Singleton<VirtualPanel>.Instance.Init();

            // Every LED panel shares the same LedState object, so one update of GeneralLed or
            // GeneralSubLed in PacketReceived refreshes all of them through their bindings.
            this.pnlAlarm.DataContext = Singleton<VirtualPanel>.Instance.Data.LedState;
            this.pnlEvacuation.DataContext = Singleton<VirtualPanel>.Instance.Data.LedState;
            this.pnlFault.DataContext = Singleton<VirtualPanel>.Instance.Data.LedState;
            this.pnlInTest.DataContext = Singleton<VirtualPanel>.Instance.Data.LedState;
            this.pnlOutService.DataContext = Singleton<VirtualPanel>.Instance.Data.LedState;
            this.pnlSireneFault.DataContext = Singleton<VirtualPanel>.Instance.Data.LedState;
            this.pnlSireneOutService.DataContext = Singleton<VirtualPanel>.Instance.Data.LedState;
            this.pnlSystemFault.DataContext = Singleton<VirtualPanel>.Instance.Data.LedState;
            this.ucSireneStartStop.DataContext = Singleton<VirtualPanel>.Instance.Data.LedState;
            // The token image binds to Data itself rather than to LedState, because Token is a
            // property of Data.
            this.imgToken.DataContext = Singleton<VirtualPanel>.Instance.Data;

            // The lists stay bound for the life of the window; PacketReceived adds, replaces and
            // removes entries in these same collections instead of assigning new ones.
            this.lbMessageAlarm.ItemsSource = Singleton<VirtualPanel>.Instance.Data.AlarmMessages;
            this.lbMessageFault.ItemsSource = Singleton<VirtualPanel>.Instance.Data.FaultMessages;
            this.lbMessageSystemFault.ItemsSource = Singleton<VirtualPanel>.Instance.Data.SystemFaultMessages;
            this.lbMessageOutService.ItemsSource = Singleton<VirtualPanel>.Instance.Data.OutServiceMessages;
            this.lbMessageInTest.ItemsSource = Singleton<VirtualPanel>.Instance.Data.InTestMessages;

            // Central selector holds 0 to 31, thirty-two values in all.
            for (int i = 0; i < 32; i++)
            {
                this.cbCentral.Items.Add(i);
            }

            // Zone selector holds 0 to 16 inclusive, seventeen values.
            for (int i = 0; i <= 16; i++)
            {
                this.cbZone.Items.Add(i);
            }

            // Detector selector holds 0 to 126 inclusive, one hundred twenty-seven values.
            for (int i = 0; i <= 126; i++)
            {
                this.cbDetector.Items.Add(i);
            }

            // Group selector holds 0 to 64 inclusive, sixty-five values.
            for (int i = 0; i <= 64; i++)
            {
                this.cbGroup.Items.Add(i);
            }

            // Selecting index 0 on each combo ensures the button handlers, which cast SelectedItem
            // to int, find a value from the start.
            this.cbCentral.SelectedIndex = 0;
            this.cbZone.SelectedIndex = 0;
            this.cbDetector.SelectedIndex = 0;
            this.cbGroup.SelectedIndex = 0;

            // Switches the virtual console on at the central stored in ConnectedCentral;
            // WindowVirtualPanel_Closing sends the matching off command to whatever central is
            // stored at closing time.
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.VirtualConsole(Singleton<VirtualPanel>.Instance.ConnectedCentral, true));

            // The handler is attached after the on command so that each opened window pairs one on
            // command with one off command.
            this.Closing += new System.ComponentModel.CancelEventHandler(WindowVirtualPanel_Closing);
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Refreshes every visible caption from the PcConfig string table; the text is looked up by
        /// key each time, so a language switch updates all of them together.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            base.Title = Singleton<PcConfig>.Instance.GetString("virtual_panel");

            this.lblFunction.Content = Singleton<PcConfig>.Instance.GetString("function");
            // The LED header is a fixed literal and does not change with the language.
            this.lblLED.Content = "LED";
            this.lblNotification.Content = Singleton<PcConfig>.Instance.GetString("notification");
            this.lblStatus.Content = Singleton<PcConfig>.Instance.GetString("status");
            this.lblAlarm.Content = Singleton<PcConfig>.Instance.GetString("alarm");
            this.lblFault.Content = Singleton<PcConfig>.Instance.GetString("fault");
            this.lblSystemFault.Content = Singleton<PcConfig>.Instance.GetString("general_fault");
            this.lblOutService.Content = Singleton<PcConfig>.Instance.GetString("out_service");
            this.lblIntest.Content = Singleton<PcConfig>.Instance.GetString("in_test");

            this.lblCentral.Content = Singleton<PcConfig>.Instance.GetString("central");
            this.lblZone.Content = Singleton<PcConfig>.Instance.GetString("zone");
            this.lblDetector.Content = Singleton<PcConfig>.Instance.GetString("detector");
            this.lblGroup.Content = Singleton<PcConfig>.Instance.GetString("group");

            // Silence-in and silence-out share the same main caption and differ only in their
            // extra text, in control versus out control.
            this.ucReset.Text = Singleton<PcConfig>.Instance.GetString("reset");
            this.ucSilenceIn.Text = Singleton<PcConfig>.Instance.GetString("silence");
            this.ucSilenceIn.TextExtra = Singleton<PcConfig>.Instance.GetString("in_control");
            this.ucSilenceOut.Text = Singleton<PcConfig>.Instance.GetString("silence");
            this.ucSilenceOut.TextExtra = Singleton<PcConfig>.Instance.GetString("out_control");
            this.ucEvacDelayed.Text = Singleton<PcConfig>.Instance.GetString("evacuation");
            this.ucSireneOutService.Text = Singleton<PcConfig>.Instance.GetString("sirene");
            this.ucSireneStartStop.Text = Singleton<PcConfig>.Instance.GetString("sirene");

            this.lblImageAlarm.Text = Singleton<PcConfig>.Instance.GetString("alarm");
            this.lblImageEvacuation.Text = Singleton<PcConfig>.Instance.GetString("evacuation");
            this.lblImageFault.Text = Singleton<PcConfig>.Instance.GetString("general_fault");
            this.lblImageSystemFault.Text = Singleton<PcConfig>.Instance.GetString("system_fault");
            this.lblImageSireneFault.Text = Singleton<PcConfig>.Instance.GetString("sirene_fault");
            this.lblImageSireneOutService.Text = Singleton<PcConfig>.Instance.GetString("sirene_out_service");
            this.lblImageOutService.Text = Singleton<PcConfig>.Instance.GetString("out_service");
            this.lblImageInTest.Text = Singleton<PcConfig>.Instance.GetString("in_test");

            this.btnZoneOutService.Content = Singleton<PcConfig>.Instance.GetString("out_service");
            this.btnZoneInService.Content = Singleton<PcConfig>.Instance.GetString("in_service");
            this.btnDetectorOutService.Content = Singleton<PcConfig>.Instance.GetString("out_service");
            this.btnDetectorInService.Content = Singleton<PcConfig>.Instance.GetString("in_service");
            this.btnGroupOutService.Content = Singleton<PcConfig>.Instance.GetString("out_service");
            this.btnGroupInService.Content = Singleton<PcConfig>.Instance.GetString("in_service");

            this.btnZoneInTest.Content = Singleton<PcConfig>.Instance.GetString("in_test");
            this.btnZoneOutTest.Content = Singleton<PcConfig>.Instance.GetString("out_test");
            this.btnDetectorInTest.Content = Singleton<PcConfig>.Instance.GetString("in_test");
            this.btnDetectorOutTest.Content = Singleton<PcConfig>.Instance.GetString("out_test");
            this.btnGroupInTest.Content = Singleton<PcConfig>.Instance.GetString("in_test");
            this.btnGroupOutTest.Content = Singleton<PcConfig>.Instance.GetString("out_test");

            // The no-communication banner is shown in upper case whatever the casing of the
            // translated string.
            this.lblNoCommunication.Content = Singleton<PcConfig>.Instance.GetString("no_communication").ToUpper();
            this.ttToken.Content = Singleton<PcConfig>.Instance.GetString("token");
        }

        /// <summary>
        /// e is true while the central is connected; the banner is hidden then and shown otherwise.
        /// </summary>
        protected override void CentralConnected(object sender, bool e)
        {
            // Hidden rather than Collapsed keeps the banner's layout space, so the rest of the
            // window does not shift when the link state changes.
            this.lblNoCommunication.Visibility = e ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// Decodes one incoming packet by Group and Code; group 0 carries the central clock, group
        /// 0x10 carries panel traffic, and every other group is ignored.
        /// </summary>
        protected override void PacketReceived(object sender, MisaVia.SerialProtocolEventArgs e)
        {
            // list is shared by the 0x20 and 0x21 branches: it stays null unless a reference group
            // byte of 0 to 4 picks one of the five collections.
            ObservableCollection<VirtualEventMessage> list = null;
            int pointer = 0;
            IoPacket packet = new IoPacket(e.Packet);
            // bodyLength is taken once and guards each index read below, since the body length is
            // set by the sender.
            int bodyLength = packet.Body.Count();

            switch (packet.Group)
            {
                case 0:
                    switch (packet.Code)
                    {
                        // Clock packet: six body bytes give year offset, month, day, hour, minute
                        // and second.
                        case 0x10:
                            if (bodyLength >= 6)
                            {
                                // The first byte is added to 2000 to form the year; shorter bodies
                                // leave the stored time untouched, and the stored value is later
                                // stamped on each new event message.
                                Singleton<VirtualPanel>.Instance.Data.DateTimeCentral = new DateTime(2000 + packet.Body[0], packet.Body[1], packet.Body[2], packet.Body[3], packet.Body[4], packet.Body[5]);
                                this.lblDateTime.Text = Singleton<VirtualPanel>.Instance.Data.DateTimeCentral.Value.ToString("dd/MM/yyyy HH:mm");
                            }
                            break;
                    }
                    break;

                // Any group 0x10 packet makes its sender the connected central, so later key and
                // state commands go to the last central that sent panel traffic.
                case 0x10:
                    Singleton<VirtualPanel>.Instance.ConnectedCentral = packet.Source;

                    List<string> messages;

                    switch (packet.Code)
                    {
                        // Codes 0x05, 0x07, 0x11 and 0x14 carry nothing used here and only get an
                        // acknowledgement.
                        case 0x05:
                            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Ack(packet.Source, 0x3F, packet.Code));
                            break;

                        case 0x07:
                            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Ack(packet.Source, 0x3F, packet.Code));
                            break;

                        case 0x12:
                            // The guard requires the token byte to exist: with Body[1] equal to 3,
                            // 2 + 3 must be below bodyLength, so the body needs at least six
                            // bytes.
                            if (bodyLength > 1 && 2 + packet.Body[1] < bodyLength)
                            {
                                // Body[0] selects the central combo and pointer moves to 1, the
                                // length byte of a field that is skipped.
                                this.cbCentral.SelectedItem = (int)packet.Body[pointer++];
                                // pointer jumps over the length byte and the Body[1] bytes it
                                // counts; with Body[1] equal to 3, pointer becomes 1 + 3 + 1 = 5.
                                pointer += packet.Body[pointer] + 1;
                                // Token is true only when the byte after the skipped field equals
                                // 1; MessageClick_MouseDown reads it to decide whether to change
                                // the central selection.
                                Singleton<VirtualPanel>.Instance.Data.Token = packet.Body[pointer] == 0X01;
                                Singleton<PcConfig>.Instance.Serial.Send(Lcd.Ack(packet.Source, 0x3F, packet.Code));
                            }
                            break;

                        case 0x14:
                            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Ack(packet.Source, 0x3F, packet.Code));
                            break;

                        case 0x11:
                            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Ack(packet.Source, 0x3F, packet.Code));
                            break;

                        // Body[0] selects the notification action: 0x02 sets the text, 0x03 clears
                        // it, and an empty body yields 0 through FirstOrDefault, which matches
                        // neither.
                        case 0x10:
                            switch (packet.Body.FirstOrDefault())
                            {
                                case 0x02:
                                    // Body[1] is the text length and the text starts at index 2,
                                    // so a length of 5 needs at least seven body bytes.
                                    if (bodyLength > 1 && 2 + packet.Body[1] <= bodyLength)
                                    {
                                        this.tbNotificationValue.Text = Encoding.ASCII.GetString(packet.Body.ToArray(), 2, packet.Body[1]);
                                    }
                                    break;

                                case 0x03:
                                    this.tbNotificationValue.Text = string.Empty;
                                    break;
                            }

                            // The acknowledgement is sent only when the destination is 0x3F,
                            // though the text is updated whatever the destination.
                            if (packet.Destination == 0x3F)
                            {
                                Singleton<PcConfig>.Instance.Serial.Send(Lcd.Ack(packet.Source, 0x3F, packet.Code));
                            }
                            break;

                        // LED update: at least two body bytes are needed, and nothing is applied
                        // unless the destination is 0x3F.
                        case 0x13:
                            if (packet.Destination == 0x3F && bodyLength > 1)
                            {
                                // Both raw bytes are stored in LedState; the flags read below,
                                // such as EvacuationDelayed and Silence, come from LedState after
                                // these assignments.
                                Singleton<VirtualPanel>.Instance.Data.LedState.GeneralLed = packet.Body[0];
                                Singleton<VirtualPanel>.Instance.Data.LedState.GeneralSubLed = packet.Body[1];

                                // The acknowledgement goes out before the button captions are
                                // refreshed.
                                Singleton<PcConfig>.Instance.Serial.Send(Lcd.Ack(packet.Source, 0x3F, packet.Code));

                                // The evacuation button's extra text shows delayed or direct
                                // according to the new LED state.
                                this.ucEvacDelayed.TextExtra = Singleton<PcConfig>.Instance.GetString(Singleton<VirtualPanel>.Instance.Data.LedState.EvacuationDelayed ? "delayed" : "direct");
                                // The siren start/stop extra text is empty unless
                                // SireneSilenceVisible is set; otherwise it shows stop or start
                                // from SireneSilenceOnOff.
                                this.ucSireneStartStop.TextExtra = Singleton<VirtualPanel>.Instance.Data.LedState.SireneSilenceVisible ? Singleton<PcConfig>.Instance.GetString(Singleton<VirtualPanel>.Instance.Data.LedState.SireneSilenceOnOff ? "stop" : "start") : string.Empty;
                                // The siren service button shows the text for in service when
                                // SireneOutService is set and out service otherwise.
                                this.ucSireneOutService.TextExtra = Singleton<PcConfig>.Instance.GetString(Singleton<VirtualPanel>.Instance.Data.LedState.SireneOutService ? "in_service" : "out_service");
                                // Both silence buttons get the same gold background while Silence
                                // is set, and a transparent one when it is clear.
                                this.ucSilenceIn.TextBackGround = Singleton<VirtualPanel>.Instance.Data.LedState.Silence ? Colors.Gold : Colors.Transparent;
                                this.ucSilenceOut.TextBackGround = Singleton<VirtualPanel>.Instance.Data.LedState.Silence ? Colors.Gold : Colors.Transparent;
                            }
                            break;

                        // Event message: an 11-byte header at indices 0 to 10 is followed by four
                        // length-prefixed ASCII strings.
                        case 0x20:
                            messages = new List<string>();
                            // The first string's length byte sits at index 11, right after the
                            // header.
                            pointer = 11;

                            // Only destinations 0x3F and 0x00 are processed; other packets are
                            // neither stored nor acknowledged.
                            if (packet.Destination == 0x3F || packet.Destination == 0x00)
                            {
                                // Each string is a length byte then that many characters; with a
                                // length of 4 at index 11, the text is bytes 12 to 15 and the next
                                // length byte is at 16. The loop stops early once a length would
                                // run past the body.
                                for (int i = 0; i < 0x04 && pointer < bodyLength && pointer + 1 + packet.Body[pointer] <= bodyLength; i++)
                                {
                                    messages.Add(Encoding.ASCII.GetString(packet.Body.ToArray(), pointer + 1, packet.Body[pointer]));
                                    pointer += packet.Body[pointer] + 1;
                                }

                                // An event with fewer than four complete strings is dropped and no
                                // acknowledgement is sent.
                                if (messages.Count < 0x04)
                                {
                                    break;
                                }

                                // Header bytes go to the constructor in order: single bytes at 0,
                                // 3 and 8 and two-byte values merged from 1-2, 4-5, 6-7 and 9-10,
                                // followed by the four strings and the stored central time, which
                                // is null until a clock packet arrives.
                                VirtualEventMessage message = new VirtualEventMessage
                                                                                (
                                                                                    (byte)packet.Body[0],
                                                                                    Utils.MergeValue
                                                                                        (
                                                                                            (byte)packet.Body[1],
                                                                                            (byte)packet.Body[2]
                                                                                        ),
                                                                                    (byte)packet.Body[3],
                                                                                    Utils.MergeValue
                                                                                        (
                                                                                            (byte)packet.Body[4],
                                                                                            (byte)packet.Body[5]
                                                                                        ),
                                                                                    Utils.MergeValue
                                                                                        (
                                                                                            (byte)packet.Body[6],
                                                                                            (byte)packet.Body[7]
                                                                                        ),
                                                                                    (byte)packet.Body[8],
                                                                                    Utils.MergeValue
                                                                                        (
                                                                                            (byte)packet.Body[9],
                                                                                            (byte)packet.Body[10]
                                                                                        ),
                                                                                    messages[0],
                                                                                    messages[1],
                                                                                    messages[2],
                                                                                    messages[3],
                                                                                    Singleton<VirtualPanel>.Instance.Data.DateTimeCentral
                                                                                );

                                // ReferenceGroup picks the target list: 0 alarm, 1 fault, 2 system
                                // fault, 3 out of service, 4 in test.
                                switch (message.ReferenceGroup)
                                {
                                    case 0:
                                        list = Singleton<VirtualPanel>.Instance.Data.AlarmMessages;
                                        break;

                                    case 1:
                                        list = Singleton<VirtualPanel>.Instance.Data.FaultMessages;
                                        break;

                                    case 2:
                                        list = Singleton<VirtualPanel>.Instance.Data.SystemFaultMessages;
                                        break;

                                    case 3:
                                        list = Singleton<VirtualPanel>.Instance.Data.OutServiceMessages;
                                        break;

                                    case 4:
                                        list = Singleton<VirtualPanel>.Instance.Data.InTestMessages;
                                        break;
                                }

                                // Any other reference group leaves list null, so the message is
                                // dropped without an acknowledgement.
                                if (list == null)
                                {
                                    break;
                                }

                                // Out-of-service and in-test entries are replaced: an earlier
                                // entry with the same Reference is removed and the new one goes to
                                // the end, so the list shows the latest content.
                                if (message.ReferenceGroup == 3 || message.ReferenceGroup == 4)
                                {
                                    list.Remove(list.FirstOrDefault(m => m.Reference == message.Reference));
                                    list.Add(message);
                                }
                                else if (!list.Any(m => m.Reference == message.Reference))
                                {
                                    // For alarm, fault and system fault the first entry with a
                                    // given Reference is kept, and a repeat with the same
                                    // Reference is not added again.
                                    list.Add(message);
                                }

                                // The acknowledgement is sent only after the message has been
                                // stored or found already present.
                                Singleton<PcConfig>.Instance.Serial.Send(Lcd.Ack(packet.Source, 0x3F, packet.Code));
                            }
                            break;

                        // Removal packet: Body[0] selects the list with the same 0 to 4 mapping as
                        // ReferenceGroup, and Body[1] counts the references that follow.
                        case 0x21:
                            switch (packet.Body.FirstOrDefault())
                            {
                                case 0x00:
                                    list = Singleton<VirtualPanel>.Instance.Data.AlarmMessages;
                                    break;

                                case 0x01:
                                    list = Singleton<VirtualPanel>.Instance.Data.FaultMessages;
                                    break;

                                case 0x02:
                                    list = Singleton<VirtualPanel>.Instance.Data.SystemFaultMessages;
                                    break;

                                case 0x03:
                                    list = Singleton<VirtualPanel>.Instance.Data.OutServiceMessages;
                                    break;

                                case 0x04:
                                    list = Singleton<VirtualPanel>.Instance.Data.InTestMessages;
                                    break;
                            }

                            // A single-byte body or an unknown list byte skips removal, but the
                            // acknowledgement below can still be sent.
                            if (list != null && bodyLength > 1)
                            {
                                // References start at index 2, two bytes each; with Body[1] equal
                                // to 2 they are read from bytes 2-3 and 4-5.
                                pointer = 2;

                                // The loop ends after Body[1] references or as soon as a full byte
                                // pair would run past the body, whichever comes first.
                                for (int i = 0; i < packet.Body[1] && pointer + 1 < bodyLength; i++)
                                {
                                    // Each byte pair is merged the same way as the Reference
                                    // fields of 0x20 messages, so the values match entries stored
                                    // from them.
                                    VirtualEventMessage item = list.FirstOrDefault(m => m.Reference == Utils.MergeValue(packet.Body[pointer], packet.Body[pointer + 1]));

                                    // A reference with no stored entry is skipped, not treated as
                                    // an error.
                                    if (item != null)
                                    {
                                        list.Remove(item);
                                    }

                                    pointer += 2;
                                }
                            }

                            // The acknowledgement depends only on the destination being 0x3F, not
                            // on whether anything was removed.
                            if (packet.Destination == 0x3F)
                            {
                                Singleton<PcConfig>.Instance.Serial.Send(Lcd.Ack(packet.Source, 0x3F, packet.Code));
                            }
                            break;

                        // Clears the alarm, fault and system fault lists; out-of-service and
                        // in-test entries are kept, and this code sends no acknowledgement.
                        case 0x22:
                            Singleton<VirtualPanel>.Instance.Data.AlarmMessages.Clear();
                            Singleton<VirtualPanel>.Instance.Data.FaultMessages.Clear();
                            Singleton<VirtualPanel>.Instance.Data.SystemFaultMessages.Clear();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Switches the virtual console off at the current ConnectedCentral, which may differ from
        /// the central that got the on command if panel traffic came from another source meanwhile.
        /// </summary>
        private void WindowVirtualPanel_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.VirtualConsole(Singleton<VirtualPanel>.Instance.ConnectedCentral, false));
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Clicking a message row copies its location into the selectors so the command buttons act
        /// on it; the row's DataContext must be a VirtualEventMessage, otherwise nothing changes.
        /// </summary>
        private void MessageClick_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            VirtualEventMessage message = (sender as StackPanel)?.DataContext as VirtualEventMessage;

            if (message != null)
            {
                // The central selection follows the message only while Token is true, as last set
                // by a 0x12 packet.
                if (Singleton<VirtualPanel>.Instance.Data.Token)
                {
                    this.cbCentral.SelectedItem = message.Central;
                }

                // Zone, detector and group are always copied, so the service and test buttons then
                // target the clicked message.
                this.cbZone.SelectedItem = message.Zone;
                this.cbDetector.SelectedItem = message.Detector;
                this.cbGroup.SelectedItem = message.Group;
            }
        }

        /// <summary>
        /// In the group list the row's Reference, not its Group property, is placed in the group
        /// selector.
        /// </summary>
        private void MessageClickGroup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            VirtualEventMessage message = (sender as StackPanel)?.DataContext as VirtualEventMessage;

            if (message != null)
            {
                this.cbGroup.SelectedItem = message.Reference;
            }
        }

        /// <summary>
        /// Service and test handlers all call Lcd.SetState with the connected central and 0x3F; the
        /// first flag is true for service commands and false for test commands, and the second is
        /// true for in service or in test and false for out service or out test.
        /// </summary>
        private void btnZoneOutService_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_ZONE, true, false, (int)this.cbZone.SelectedItem, 0));
        }

        private void btnZoneInService_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_ZONE, true, true, (int)this.cbZone.SelectedItem, 0));
        }

        private void btnDetectorOutService_Click(object sender, RoutedEventArgs e)
        {
            // Detector commands send the selected zone and detector together; zone and group
            // commands send 0 as the last value.
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_DETECTOR, true, false, (int)this.cbZone.SelectedItem, (int)this.cbDetector.SelectedItem));
        }

        private void btnDetectorInService_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_DETECTOR, true, true, (int)this.cbZone.SelectedItem, (int)this.cbDetector.SelectedItem));
        }

        private void btnGroupOutService_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_GROUP, true, false, (int)this.cbGroup.SelectedItem, 0));
        }

        private void btnGroupInService_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_GROUP, true, true, (int)this.cbGroup.SelectedItem, 0));
        }

        /// <summary>
        /// Test commands use the same target selection as the matching service commands and differ
        /// only in the two flags.
        /// </summary>
        private void btnZoneInTest_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_ZONE, false, true, (int)this.cbZone.SelectedItem, 0));
        }

        private void btnZoneOutTest_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_ZONE, false, false, (int)this.cbZone.SelectedItem, 0));
        }

        private void btnDetectorInTest_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_DETECTOR, false, true, (int)this.cbZone.SelectedItem, (int)this.cbDetector.SelectedItem));
        }

        private void btnDetectorOutTest_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_DETECTOR, false, false, (int)this.cbZone.SelectedItem, (int)this.cbDetector.SelectedItem));
        }

        private void btnGroupInTest_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_GROUP, false, true, (int)this.cbGroup.SelectedItem, 0));
        }

        private void btnGroupOutTest_Click(object sender, RoutedEventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.SetState(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdSetState.SET_STATE_GROUP, false, false, (int)this.cbGroup.SelectedItem, 0));
        }

        /// <summary>
        /// Each key handler sends one key code to the connected central and changes no local state;
        /// the button captions and colours here are changed only by 0x13 packets.
        /// </summary>
        private void ucSilenceIn_Clicked(object sender, EventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Key(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdKey.KEY_SILENCE_IN_CONTROL));
        }

        private void ucSilenceOut_Clicked(object sender, EventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Key(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdKey.KEY_SILENCE_OUT_CONTROL));
        }

        private void ucReset_Clicked(object sender, EventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Key(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdKey.KEY_RESET));
        }

        private void ucEvacDelayed_Clicked(object sender, EventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Key(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdKey.KEY_EVAC_DELAYED));
        }

        private void ucSireneStartStop_Clicked(object sender, EventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Key(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdKey.KEY_SIRENE_START_STOP));
        }

        private void ucSireneOutService_Clicked(object sender, EventArgs e)
        {
            Singleton<PcConfig>.Instance.Serial.Send(Lcd.Key(Singleton<VirtualPanel>.Instance.ConnectedCentral, 0x3F, LcdKey.KEY_SIRENE_OUT_SERVICE));
        }

        #endregion Private Methods
    }
}
