/*
 * Queries each peripheral slot of the selected central in turn and shows the status and firmware
 * version it reports, in list boxes grouped by peripheral type. The constructor builds one shared
 * AskPeriphery per slot and binds filtered views of that list to the boxes. Refresh queues one
 * request per slot and sends the first. Each reply with group 0x55 and code 0x3E updates the
 * matching slot and, while the button is disabled, sends the next request, so only one request is
 * outstanding at a time. A timeout empties the queue and ends the scan with an error message.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Gui.UserControls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowPeriphery : WindowBase
    {
        #region Constructors

        public WindowPeriphery()
            : base(false, false, false)
        {
            InitializeComponent();
            //
            mAskItems = new Queue<SendValue>();
            // Every list box below shows objects from this list, and replies update those objects
            // in place, so it is filled once here and never rebuilt.
            mItems = new List<AskPeriphery>();
            //
            for (byte i = 1; i <= 16; i++)
            {
                // 86 slots in total. The boxes below select them by ProtocolGroup and
                // ProtocolAddress range. Group 17 holds control, LCD, repeat and EAM panels, kept
                // apart by the offsets 0, 16, 32 and 48 added to the index.
                mItems.Add(new AskPeriphery(i, 16, i)); /// LCD PANEL
            }
            for (byte i = 1; i <= 8; i++)
            {
                mItems.Add(new AskPeriphery(i, 17, i)); /// CONTROL PANEL
            }
            for (byte i = 1; i <= 8; i++)
            {
                mItems.Add(new AskPeriphery(i, 17, (byte)(i + 32))); /// REPEAT PANEL
            }
            for (byte i = 1; i <= 2; i++)
            {
                mItems.Add(new AskPeriphery(i, 17, (byte)(i + 16))); /// LCD PANEL
            }
            for (byte i = 1; i <= 8; i++)
            {
                mItems.Add(new AskPeriphery(i, 19, i)); /// SUPPLY CHECK
            }
            for (byte i = 1; i <= 8; i++)
            {
                mItems.Add(new AskPeriphery(i, 9, i)); /// PRINTER
            }
            for (byte i = 1; i <= 15; i++)
            {
                mItems.Add(new AskPeriphery(i, 20, i)); /// RELAY CARD
            }
            for (byte i = 1; i <= 16; i++)
            {
                mItems.Add(new AskPeriphery(i, 7, i)); /// ZONE DETECTOR
            }
            for (byte i = 1; i <= 2; i++)
            {
                mItems.Add(new AskPeriphery(i, 17, (byte)(i + 48))); /// EAM
            }
            mItems.Add(new AskPeriphery(0, 21, 1)); /// REDUNDANCY

            mItems.Add(new AskPeriphery(0, 23, 1)); /// REDUNDANCY TOKEN
            mItems.Add(new AskPeriphery(0, 22, 1)); /// ESPA
            //
            lbLegControLPanel.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 17 && p.ProtocolAddress > 0 && p.ProtocolAddress <= 8);
            lbLegRepeatPanel.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 17 && p.ProtocolAddress > 32 && p.ProtocolAddress <= 40);
            lbLegLcdPanel.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 17 && p.ProtocolAddress > 16 && p.ProtocolAddress <= 24);
            lbLcdPanel.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 16);
            lbSupplyCheck.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 19);
            lbPrinter.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 9);
            lbRelayCard.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 20);
            lbZone.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 7);
            lbEam.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 17 && p.ProtocolAddress > 48 && p.ProtocolAddress <= 56);
            lbRedundancy.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 21);
            lbRedundancyToken.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 23);
            lbEspa.ItemsSource = mItems.FindAll(p => p.ProtocolGroup == 22);
        }

        #endregion Constructors

        #region Private Fields

        /// <summary>
        /// Requests still to send in the running scan. An empty queue means no scan is in progress,
        /// which btnRefresh_Click checks before it starts another.
        /// </summary>
        private Queue<SendValue> mAskItems;
        private List<AskPeriphery> mItems;

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Connecting enables refresh whether or not requests are still queued, and disconnecting
        /// disables it. An enabled button also stops PacketReceived from sending the next request,
        /// because replies advance the scan only while the button is disabled.
        /// </summary>
        protected override void CentralConnected(object sender, bool e)
        {
            if (e)
            {
                if (mAskItems.Count > 0)
                {
                    btnRefresh.IsEnabled = true;
                }
                else
                {
                    btnRefresh.IsEnabled = e;
                }
            }
            else
            {
                btnRefresh.IsEnabled = false;
            }
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("periphery");
            lblFunction.Content = Singleton<PcConfig>.Instance.GetString("function");
            lblStatus.Content = Singleton<PcConfig>.Instance.GetString("status");
            lblLegenda.Content = Singleton<PcConfig>.Instance.GetString("legenda");
            lblOverview.Content = Singleton<PcConfig>.Instance.GetString("overview");
            //
            lblLegControlPanel.Text = Singleton<PcConfig>.Instance.GetString("control_panel");
            lblLegRepeatPanel.Text = Singleton<PcConfig>.Instance.GetString("repeat_panel");
            lblLegLcdPanel.Text = Singleton<PcConfig>.Instance.GetString("lcd_panel");
            lblLcdPanel.Text = Singleton<PcConfig>.Instance.GetString("lcd_panel_new");
            lblEam.Text = "EAM";
            lblZone.Text = Singleton<PcConfig>.Instance.GetString("zone");
            lblRedundancy.Text = Singleton<PcConfig>.Instance.GetString("redundancy");
            lblRedundancyToken.Text = Singleton<PcConfig>.Instance.GetString("redundancy_token");
            lblSupplyCheck.Text = Singleton<PcConfig>.Instance.GetString("supply");
            lblPrinter.Text = Singleton<PcConfig>.Instance.GetString("printer");
            lblRelayCard.Text = Singleton<PcConfig>.Instance.GetString("relay_card");
            lblEspa.Text = "ESPA";
            //
            btnRefresh.Content = Singleton<PcConfig>.Instance.GetString("refresh");
            lblOk.Content = Singleton<PcConfig>.Instance.GetString("version_ok");
            lblUnknown.Content = Singleton<PcConfig>.Instance.GetString("version_unknown");
            lblUpdateNeeded.Content = Singleton<PcConfig>.Instance.GetString("version_update_needed");
            lblUpdateRecommended.Content = Singleton<PcConfig>.Instance.GetString("version_update_recommended");
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            IoPacket packet = new IoPacket(e.Packet);
            switch (packet.Group)
            {
                case 0x55:
                    switch (packet.Code)
                    {
                        // Periphery reply: the body bytes are group, address, status, major
                        // version and minor version, in that order.
                        case 0x3E:
                            {
                                const int groupByteLength = 1;
                                byte group = packet.Body[0];
                                //
                                const int addressByteLength = 1;
                                byte address = packet.Body[groupByteLength];
                                //
                                const int statusByteLength = 1;
                                PcAskPeripheryStateV3 status = (PcAskPeripheryStateV3)packet.Body[groupByteLength + addressByteLength];
                                //
                                const int majorByteShift = 3; /// group, address, status
                                const int majorByteLength = 1;
                                //
                                const int minorByteShift = majorByteShift + 1; /// group, address, status, major = 3 + 1
                                const int minorByteLength = 1;
                                //
                                AskPeriphery tmPeriphery = mItems.FirstOrDefault(item => item.ProtocolAddress == address && item.ProtocolGroup == group);
                                if (tmPeriphery != null)
                                {
                                    tmPeriphery.Status = status;
                                    tmPeriphery.Scanned = true;
                                    // Joins the two version bytes as text and parses with the
                                    // invariant culture, so the dot is read as the decimal point
                                    // on any locale; major 2 and minor 5 give 2.5.
                                    tmPeriphery.Version = Double.Parse(String.Format("{0}.{1}", packet.Body[majorByteShift], packet.Body[minorByteShift]), CultureInfo.InvariantCulture);
                                }
                                //
                                if (btnRefresh.IsEnabled == false)
                                {
                                    AskNext();
                                }
                            }
                            break;
                    }
                    break;
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Moves the progress bar forward by one before each send, so it reaches mItems.Count (86)
        /// at the last request. With the queue empty the scan is over, and the button comes back
        /// only if the central is still connected.
        /// </summary>
        private void AskNext()
        {
            if (mAskItems.Count > 0)
            {
                pbScanning.Value += 1;
                Singleton<PcConfig>.Instance.Serial.Send(mAskItems.Dequeue(), 10, 1, TimeOutCallBack, DummyCallBack);
            }
            else
            {
                btnRefresh.IsEnabled = Singleton<PcConfig>.Instance.Connected;
            }
        }

        /// <summary>
        /// Passed as the second callback to Send; it does nothing, because replies are handled in
        /// PacketReceived.
        /// </summary>
        private void DummyCallBack(List<Byte> packet) { }

        /// <summary>
        /// The queue is cleared first so that AskNext takes its empty branch, which ends the scan
        /// and restores the button instead of sending more requests. The error box is shown after
        /// that.
        /// </summary>
        private void TimeOutCallBack(List<Byte> packet)
        {
            mAskItems.Clear();
            AskNext();
            //
            _ = MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action_failed"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Does nothing while a scan is still queued. Resets every slot to unscanned, version 0 and
        /// status NONE before queuing one request per slot for the selected central, so old results
        /// do not mix with the new scan.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (mAskItems.Count == 0)
            {
                pbScanning.Value = 0;
                pbScanning.Maximum = mItems.Count;
                //
                foreach (AskPeriphery item in mItems)
                {
                    item.Version = 0;
                    item.Scanned = false;
                    item.Status = PcAskPeripheryStateV3.NONE;
                    //
                    mAskItems.Enqueue(PcConfigV3.AskPeriphery(Singleton<PcConfig>.Instance.CentralSelected, item.ProtocolGroup, item.ProtocolAddress, false));
                }
                // Has to be disabled before AskNext so that each reply in PacketReceived sends the
                // next request.
                btnRefresh.IsEnabled = false;
                AskNext();
            }
        }
        #endregion Private Methods
    }
}
