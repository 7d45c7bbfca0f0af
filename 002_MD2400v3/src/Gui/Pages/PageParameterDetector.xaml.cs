/*
 * Edits the detectors of a Parameters object. A filter control fills the detector list, and
 * selecting detectors loads their shared values into the property controls, leaving a blank, a -1
 * index or a three-state mark where they differ. Each property handler writes the chosen value to
 * the selected detectors it applies to and sets Dirty, while mLoading keeps these handlers idle as
 * the selection handler fills the controls. A type scan queues one serial request per selected
 * detector and sends them one at a time: each reply in PacketReceived updates a Scanned status and
 * sends the next, until the queue empties or a send times out.
 */
using MisaVia;
using MisaVia.Detector.NVM;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.ContextMenus;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.Pages
{
    public partial class PageParameterDetector : UserControlBase
    {
        /// <summary>
        /// Set true only while lbDetectors_SelectionChanged fills the controls. The CheckedChanged,
        /// TextChanged and DropDownClosed handlers test it, so programmatic status, text and index
        /// changes are not written back into every selected detector.
        /// </summary>
        private bool mLoading;
        /// <summary>
        /// True from the start of a scan until SetScanning(false). It picks the btnScan caption in
        /// LanguageChanged and decides whether btnScan starts or stops a scan. It also decides
        /// whether a send timeout ends the scan, and it keeps btnSpecifyScanned disabled in the
        /// meantime.
        /// </summary>
        private bool mIsScanning;
        /// <summary>
        /// The configuration being edited. Handlers read and write its Detectors, Groups, Levels
        /// and ControlLines directly, and set its Dirty flag after a change.
        /// </summary>
        private Parameters mParameter;
        /// <summary>
        /// Choices for cbControl, taken from GetControlValues without its value-1 entries. A
        /// detector whose Control is 1 therefore has no matching item and shows an empty selection.
        /// </summary>
        private List<NameValue<int>> mControlValues;
        /// <summary>
        /// Pending detector-type requests. SetScanning fills it, AskDetectorType drains it one item
        /// per reply, and stopping a scan clears it, so later replies find it empty.
        /// </summary>
        private Queue<SendValue> mScanning;
        /// <summary>
        /// Popup listing the free addresses for the single selected detector; the value picked in
        /// it comes back through AddresChanged.
        /// </summary>
        private ContextMenuSelection mAddressSelection;

        public PageParameterDetector(Parameters parameters)
            : base()
        {
            // The controls declared in the markup must exist before any of the following steps
            // touch them.
            this.InitializeComponent();
            this.mLoading = false;
            this.mIsScanning = false;
            this.mParameter = parameters;

            // The page keeps its own reference to this list, and cbControl is later bound to that
            // same list, so the removal below shapes what cbControl offers.
            this.mControlValues = this.mParameter.GetControlValues();
            //remove the not control value
            this.mControlValues.RemoveAll(nv => nv.Value == 1);

            // Created empty; SetScanning fills it when a scan starts.
            this.mScanning = new Queue<SendValue>();

            // Changes in the page's validity arrive through CheckValid and enable or disable the
            // editing buttons in UserControlParameterDetector_CheckValid.
            this.CheckValid += UserControlParameterDetector_CheckValid;

            // The filter control gets its source through GetDetectors and is handed
            // CallBackFilter, which rebuilds lbDetectors from a detector list.
            // AddFilterLine(false) then adds the first filter row.
            this.ucFilter.ValuesFunction = GetDetectors;
            this.ucFilter.Parameters = this.mParameter;
            this.ucFilter.CallBack = CallBackFilter;
            this.ucFilter.AddFilterLine(false);

            //Create the context menu
            this.mAddressSelection = new ContextMenuSelection(15, AddresChanged);
            // The menu belongs to the address label, but lblAddressValue_MouseDown opens it
            // explicitly after loading the free addresses for the selected detector.
            this.lblAddressValue.ContextMenu = this.mAddressSelection;

            // Type choices come from the shared type list in PcConfig, so an index found in that
            // list in the selection handler is also a valid index in cbType.
            this.cbType.ItemsSource = Singleton<PcConfig>.Instance.Detectors;
            // ToList copies the references of the shared behaviour entries. The entries found
            // later in PcConfig.Behaviour are therefore the same objects as the items of
            // cbBehaviour, and IndexOf can match them.
            var behaviours = Singleton<PcConfig>.Instance.Behaviour.ToList();
            if (!Singleton<PcConfig>.Instance.Admin) //if not admin remove behaviour 13
            {
                // The page works on its own copy, so the shared list in PcConfig keeps BUTTON_RESET
                // for the other pages. A detector already set to BUTTON_RESET shows no behaviour
                // here for non-admins.
                behaviours.RemoveAll(v => v.Value == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_BUTTON_RESET);
            }
            this.cbBehaviour.ItemsSource = behaviours;
            // Values 0 to 120 are counts of five-minute steps. Item 12 is shown as
            // GetHourMinutesFromMinutes(60), but the step count 12, not the minutes, is what ends
            // up in TemporaryOutOfService.
            for (int i = 0; i <= 120; i++)
            {
                this.cbTimeOutService.Items.Add(new NameValue<int>(i, GeneralUtilities.GetHourMinutesFromMinutes(i * 5), false, true));
            }
            //SireneGroup init
            this.cbSireneGroup.Items.Add(new NameValue<int>(0, "none", true, true));
            // After the value-0 "none" entry, the sirene group choices are the numbers 112 to 126,
            // each shown as its own number.
            for (int i = 112; i < 127; i++)
            {
                this.cbSireneGroup.Items.Add(new NameValue<int>(i, i.ToString(), false));
            }
            //GroupDependant init
            this.cbGroupDependant.Items.Add(new NameValue<int>(0, "none", true, true));
            // Value 0 stands for no dependant group; every group of the configuration follows,
            // under its number and full name.
            foreach (Group group in this.mParameter.Groups)
            {
                this.cbGroupDependant.Items.Add(new NameValue<int>(group.Number, group.FullName, false));
            }
            this.cbGroup.ItemsSource = this.mParameter.Groups;
            this.cbLevel.ItemsSource = this.mParameter.Levels;
            this.cbControl.ItemsSource = this.mControlValues;
            // Only ALARM-type ESPA messages numbered above 1 are offered.
            this.cbEspaNumber.ItemsSource = this.mParameter.GetEspaMessages(m => m.Type == MD2400v3.Data.EspaMessageType.ALARM && m.Number > 1, true);
            // The evacuation intervention items are plain boxed ints 1 to 9, not NameValue
            // entries, which is why its handler casts SelectedItem straight to int.
            for (int i = 1; i < 10; i++)
            {
                this.cbEvacIntervention.Items.Add(i);
            }
            //Check the periphery masks
            this.lblEspaNumber.IsEnabled = this.cbEspaNumber.IsEnabled = this.mParameter.General.CheckPeriphery(22, 1);

            // Each DisplayMemberPath names the property that gives an item its text. NameValue
            // items show Name, groups show FullName and levels show NumberName.
            this.cbTimeOutService.DisplayMemberPath = "Name";
            this.cbControl.DisplayMemberPath = "Name";
            this.cbSireneGroup.DisplayMemberPath = "Name";
            this.cbGroup.DisplayMemberPath = "FullName";
            this.cbLevel.DisplayMemberPath = "NumberName";
            this.cbType.DisplayMemberPath = "Name";
            this.cbScans.DisplayMemberPath = "Name";
            this.cbBehaviour.DisplayMemberPath = "Name";
            this.cbGroupDependant.DisplayMemberPath = "Name";
            this.cbDetectorDependant.DisplayMemberPath = "Name";
            this.cbEspaNumber.DisplayMemberPath = "Name";
            this.cbMode.DisplayMemberPath = "Name";

            //check non legacy properties
            this.cbRWA.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Collapsed : Visibility.Visible;

            //check soteria only properties
            this.cbCustomerCodeDetection.Visibility = Singleton<PcConfig>.Instance.Soteria ? Visibility.Visible : Visibility.Collapsed;

            //check non legacy properties
            this.cbTamper.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Collapsed : Visibility.Visible;
            // Legacy hides RWA, tamper and LED pulsing, while Soteria alone shows customer code
            // and the mode row. The selection handler still sets the state of these controls while
            // they are collapsed.
            this.cbLedPulsing.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Collapsed : Visibility.Visible;

            //check soteria only groups
            this.lblMode.Visibility = Singleton<PcConfig>.Instance.Soteria ? Visibility.Visible : Visibility.Collapsed;
            this.cbMode.Visibility = Singleton<PcConfig>.Instance.Soteria ? Visibility.Visible : Visibility.Collapsed;

            // Runs the selection handler once, so the buttons and property controls start out
            // matching whatever lbDetectors holds selected at this point.
            this.lbDetectors_SelectionChanged(this, null);
        }

        /// <summary>
        /// Reloads every caption and tooltip from the PcConfig string table. SetScanning calls it
        /// after a scan starts or stops, because btnScan's caption depends on mIsScanning: "stop"
        /// while scanning, "ask_detector_type" otherwise.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            this.lblSelection.Content = Singleton<PcConfig>.Instance.GetString("selection");
            this.lblFilter.Content = Singleton<PcConfig>.Instance.GetString("filter");
            this.btnDetectorName.Content = Singleton<PcConfig>.Instance.GetString("change_names");
            this.btnAddText.Text = Singleton<PcConfig>.Instance.GetString("add");
            this.ttAddDetector.Content = Singleton<PcConfig>.Instance.GetString("add_detector_tt");
            this.btnRemoveText.Text = Singleton<PcConfig>.Instance.GetString("remove");
            this.ttRemoveDetector.Content = Singleton<PcConfig>.Instance.GetString("remove_detector_tt");
            this.btnScan.Content = Singleton<PcConfig>.Instance.GetString(this.mIsScanning ? "stop" : "ask_detector_type");
            this.ttScanDetector.Content = Singleton<PcConfig>.Instance.GetString("ask_detector_type_tt");
            this.btnSelectAll.Content = Singleton<PcConfig>.Instance.GetString("select_all");
            this.ttSelectAll.Content = Singleton<PcConfig>.Instance.GetString("detector_select_all_tt");

            this.btnSpecifyScanned.Content = Singleton<PcConfig>.Instance.GetString("specify_scanned_type");
            this.ttSpecifyScanned.Content = Singleton<PcConfig>.Instance.GetString("specify_scanned_type_tt");

            this.lblProperties.Content = Singleton<PcConfig>.Instance.GetString("properties");
            this.cbActive.Text = Singleton<PcConfig>.Instance.GetString("active");
            this.cbActive.ToolTipText = Singleton<PcConfig>.Instance.GetString("detector_active_tt");
            this.cbNoGeneralAlarm.Text = Singleton<PcConfig>.Instance.GetString("no_general_alarm");
            this.cbNoGeneralAlarm.ToolTipText = Singleton<PcConfig>.Instance.GetString("no_general_alarm_tt");
            this.cbLedPulsing.Text = Singleton<PcConfig>.Instance.GetString("led_pulsing");
            this.cbLedPulsing.ToolTipText = Singleton<PcConfig>.Instance.GetString("detector_led_pulsing_tt");
            this.cbLedActivation.Text = Singleton<PcConfig>.Instance.GetString("led_activation");
            this.cbLedActivation.ToolTipText = Singleton<PcConfig>.Instance.GetString("detector_led_activation_tt");
            this.cbWireless.Text = Singleton<PcConfig>.Instance.GetString("wireless");
            this.cbWireless.ToolTipText = Singleton<PcConfig>.Instance.GetString("detector_wireless_tt");
            this.cbTamper.Text = Singleton<PcConfig>.Instance.GetString("tamper");
            this.cbTamper.ToolTipText = Singleton<PcConfig>.Instance.GetString("detector_tamper_tt");
            // The I.S. and RWA captions are fixed strings; only their tooltips come from the
            // string table.
            this.cbIS.Text = "I.S.";
            this.cbIS.ToolTipText = Singleton<PcConfig>.Instance.GetString("detector_is_tt");
            this.cbRWA.Text = "RWA";
            this.cbRWA.ToolTipText = Singleton<PcConfig>.Instance.GetString("detector_rwa_tt");
            this.cbAlarm2.Text = Singleton<PcConfig>.Instance.GetString("alarm_2");
            this.cbAlarm2.ToolTipText = Singleton<PcConfig>.Instance.GetString("detector_alarm_2_tt");
            this.cbSilenceInControl.Text = Singleton<PcConfig>.Instance.GetString("silence_in_control");
            this.cbCustomerCodeDetection.Text = Singleton<PcConfig>.Instance.GetString("customer_code");
            this.lblName.Content = Singleton<PcConfig>.Instance.GetString("name");
            this.ttDetectorName.Content = Singleton<PcConfig>.Instance.GetString("detector_name_tt");
            this.ttDetectorNameFault.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");
            this.lblAddress.Content = Singleton<PcConfig>.Instance.GetString("address");
            this.lblGroup.Content = Singleton<PcConfig>.Instance.GetString("group");
            this.ttGroup.Content = Singleton<PcConfig>.Instance.GetString("detector_group_tt");
            this.lblLevel.Content = Singleton<PcConfig>.Instance.GetString("level");
            this.ttLevel.Content = Singleton<PcConfig>.Instance.GetString("detector_level_tt");
            this.lblType.Content = Singleton<PcConfig>.Instance.GetString("type");
            this.ttType.Content = Singleton<PcConfig>.Instance.GetString("detector_type_tt");
            this.lblBehaviour.Content = Singleton<PcConfig>.Instance.GetString("behaviour");
            this.ttBehaviour.Content = Singleton<PcConfig>.Instance.GetString("detector_behaviour_tt");
            this.lblControl.Content = Singleton<PcConfig>.Instance.GetString("control");
            this.ttControl.Content = Singleton<PcConfig>.Instance.GetString("detector_control_tt");
            this.lblGroupDependant.Content = Singleton<PcConfig>.Instance.GetString("group_dependant");
            this.ttGroupDependant.Content = Singleton<PcConfig>.Instance.GetString("detector_group_dependant_tt");
            this.lblDetectorDependant.Content = Singleton<PcConfig>.Instance.GetString("detector_dependant");
            this.ttDetectorDependant.Content = Singleton<PcConfig>.Instance.GetString("detector_dependant_tt");
            this.lblScans.Content = Singleton<PcConfig>.Instance.GetString("scans");
            this.ttScans.Content = Singleton<PcConfig>.Instance.GetString("detector_scans_tt");
            this.lblEvacIntervention.Content = Singleton<PcConfig>.Instance.GetString("evacuation_intervention");
            this.ttEvacIntervantion.Content = Singleton<PcConfig>.Instance.GetString("detector_evacuation_intervention_tt");
            this.lblSireneGroup.Content = Singleton<PcConfig>.Instance.GetString("sirene_group");
            this.ttSireneGroup.Content = Singleton<PcConfig>.Instance.GetString("detector_sirene_group_tt");
            this.lblTimeOutService.Content = Singleton<PcConfig>.Instance.GetString("time_out_service");
            this.ttTimeOutService.Content = Singleton<PcConfig>.Instance.GetString("detector_time_out_service_tt");
            this.lblMode.Content = Singleton<PcConfig>.Instance.GetString("mode");
            this.ttMode.Content = Singleton<PcConfig>.Instance.GetString("detector_mode_tt");
            this.lblEspaNumber.Content = Singleton<PcConfig>.Instance.GetString("espa_number_alarm");
            this.ttEspaNumber.Content = Singleton<PcConfig>.Instance.GetString("espa_number_tt");
        }

        /// <summary>
        /// e is the connection state. Here btnScan needs both a selection and a live connection, so
        /// losing the link disables it; lbDetectors_SelectionChanged enables it on selection alone.
        /// </summary>
        protected override void CentralConnected(object sender, bool e)
        {
            this.btnScan.IsEnabled = this.lbDetectors.SelectedItems.Count > 0 && e;
        }

        /// <summary>
        /// Replies are parsed as IoPacket. Only group 0x55 with code 0x3C is handled, and every
        /// other packet is ignored.
        /// </summary>
        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            IoPacket packet = new IoPacket(e.Packet);
            switch (packet.Group)
            {
                case 0x55: //Detector
                    switch (packet.Code)
                    {
                        case 0x3C: //Detector Type Request
                            // Body[0] is compared with Zone, and Body[1] and Body[2] are merged
                            // into the Address. A reply for a detector no longer in the
                            // configuration changes nothing but still advances the scan below.
                            Detector detector = this.mParameter.Detectors.Find(d => d.Address == Utils.MergeValue(packet.Body[1], packet.Body[2]) && d.Zone == packet.Body[0]);
                            if (detector != null)
                            {
                                // Body bytes 3 to 6 are merged nibble by nibble into the reported
                                // type code. A merged value of 0x7F7F marks the detector ABSENT;
                                // any other value is looked up among the known types.
                                if (Utils.MergeNibblesToShort(packet.Body[3], packet.Body[4], packet.Body[5], packet.Body[6]) != 0x7F7F)
                                {
                                    List<MisaVia.Detector.DetectorType> type = Singleton<PcConfig>.Instance.GetDetectorType(Utils.MergeNibblesToShort(packet.Body[3], packet.Body[4], packet.Body[5], packet.Body[6]), false);
                                    // One reported code can match several known types. If the
                                    // configured type is among them, the detector keeps it and is
                                    // marked OK. Otherwise it takes the first candidate and is
                                    // marked MULTI when there was more than one, which lets the
                                    // scanned icon and btnSpecifyScanned open
                                    // WindowSelectDetectorType. If ChangeDetectorType returns
                                    // false, Scanned is left as it was.
                                    if (type.Exists(dt => dt.ApolloFullCode == detector.Type.ApolloFullCode))
                                    {
                                        detector.Scanned = ScannedStatus.OK;
                                    }
                                    else
                                    {
                                        if (mParameter.ChangeDetectorType(detector, type[0], false))
                                        {
                                            detector.Scanned = type.Count > 1 ? ScannedStatus.MULTI : ScannedStatus.OK;
                                        }
                                    }
                                }
                                else
                                {
                                    detector.Scanned = ScannedStatus.ABSENT;
                                }
                            }
                            // The list is redrawn, and so are the property controls when something
                            // is selected, because a type change alters which options the selected
                            // detectors offer.
                            this.lbDetectors.Items.Refresh();
                            if (this.lbDetectors.SelectedItems.Count > 0)
                            {
                                this.lbDetectors_SelectionChanged(null, null);
                            }
                            // The progress bar counts replies against the number of queued
                            // requests. Sending the next request only here keeps a single request
                            // outstanding at a time.
                            this.pbScanning.Value++;
                            this.AskDetectorType();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Selects, and scrolls to, the configured detector with the same zone and address as the
        /// given one, which may be a different instance. When none matches, the selection is left
        /// unchanged.
        /// </summary>
        public void LoadDetectorExtern(Detector detector)
        {
            var d = mParameter.Detectors.FirstOrDefault(m => m.Address == detector.Address && m.Zone == detector.Zone);
            // The is object test is a null check: with no matching detector, FirstOrDefault
            // returns null.
            if (d is object)
            {
                lbDetectors.SelectedItem = d;
                lbDetectors.ScrollIntoView(d);
            }
        }

        /// <summary>
        /// Called by the address context menu with the chosen address. lblAddressValue_MouseDown
        /// opens that menu only when exactly one detector is selected, which makes SelectedItems[0]
        /// the detector being moved.
        /// </summary>
        private void AddresChanged(int value)
        {
            Detector detector = this.lbDetectors.SelectedItems[0] as Detector;
            bool change = true;
            // Control lines keyed by the old zone and address would otherwise point at the old
            // address. Yes moves them to the new address and No deletes them. Cancel, or closing
            // the box, leaves the detector and its lines unchanged.
            if (this.mParameter.ControlLines.Exists(dl => dl.Zone == detector.Zone && dl.Address == detector.Address))
            {
                switch (MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("warning_detector_x_address_control"), detector.ZoneNumberName), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNoCancel, MessageBoxImage.Warning))
                {
                    case MessageBoxResult.Yes: //move with control
                        // Only the Address of the matching lines changes; their Zone stays, since
                        // a detector moves within its own zone.
                        this.mParameter.ControlLines.FindAll(dl => dl.Zone == detector.Zone && dl.Address == detector.Address).ForEach(d => d.Address = value);
                        break;
                    case MessageBoxResult.No: //move and delete control
                        this.mParameter.ControlLines.RemoveAll(dl => dl.Zone == detector.Zone && dl.Address == detector.Address);
                        break;
                    default:
                        change = false;
                        break;
                }
            }
            if (change)
            {
                detector.Address = value;
                this.mParameter.Dirty = true;
                this.lblAddressValue.Content = value;
                // The list is sorted by zone and then address again, so the moved detector takes
                // its new place. Clearing first keeps sort descriptions from piling up with each
                // move.
                this.lbDetectors.Items.SortDescriptions.Clear();
                this.lbDetectors.Items.SortDescriptions.Add(new SortDescription("Zone", ListSortDirection.Ascending));
                this.lbDetectors.Items.SortDescriptions.Add(new SortDescription("Address", ListSortDirection.Ascending));
                this.lbDetectors.Items.Refresh();
            }
        }

        /// <summary>
        /// Sends the next queued request, with TimeoutCallBack as its timeout handler. An empty
        /// queue, whether every detector has answered or the scan was stopped, ends the scan
        /// through SetScanning(false).
        /// </summary>
        private void AskDetectorType()
        {
            if (this.mScanning.Count > 0)
            {
                Singleton<PcConfig>.Instance.Serial.Send(this.mScanning.Dequeue(), TimeoutCallBack);
            }
            else
            {
                this.CheckMultiScan();
                SetScanning(false);
            }
        }

        /// <summary>
        /// btnSpecifyScanned applies one type choice to all selected detectors. It is enabled only
        /// outside a scan, with at least one detector selected, each of them MULTI and all sharing
        /// the first one's ApolloCode. Two MULTI detectors with equal ApolloCode enable it; adding
        /// an OK detector disables it.
        /// </summary>
        private void CheckSpecifyScannedEnable(List<Detector> selectedDetectors)
        {
            this.btnSpecifyScanned.IsEnabled = !this.mIsScanning && selectedDetectors.Count > 0 && selectedDetectors.Count(d => d.Scanned == ScannedStatus.MULTI) == selectedDetectors.Count && !selectedDetectors.Any(d => d.Type.ApolloCode != selectedDetectors[0].Type.ApolloCode);
        }

        private void CheckMultiScan()
        {
        }

        /// <summary>
        /// Replaces the list contents with the detectors passed in; btnSelectAll is enabled only
        /// when there is at least one.
        /// </summary>
        private void CallBackFilter(List<Detector> detectors)
        {
            this.lbDetectors.Items.Clear();
            foreach (Detector detector in detectors)
            {
                this.lbDetectors.Items.Add(detector);
            }
            this.btnSelectAll.IsEnabled = detectors.Count > 0;
        }

        /// <summary>
        /// Returns a new list holding the same Detector objects. Changes to the list itself don't
        /// reach mParameter.Detectors, but edits to a detector do.
        /// </summary>
        private List<Detector> GetDetectors()
        {
            List<Detector> detectors = new List<Detector>();
            foreach (Detector detector in this.mParameter.Detectors)
            {
                detectors.Add(detector);
            }
            return detectors;
        }

        /// <summary>
        /// Starting needs a selection and a connection; without them nothing happens and change
        /// stays false. When the state does change, the filter, the list, add and remove are locked
        /// for the scan's duration and the captions are reloaded.
        /// </summary>
        private void SetScanning(bool on)
        {
            bool change = false;
            if (on)
            {
                if (this.lbDetectors.SelectedItems.Count > 0 && Singleton<PcConfig>.Instance.Connected)

                {
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        // One request is queued per selected detector, addressed to the selected
                        // central, with the detector's zone cast to a byte. The queue's count then
                        // sets the progress bar maximum: five selected detectors give a maximum of
                        // 5.
                        this.mScanning.Enqueue(PcConfigV3.AskDetectorType(Singleton<PcConfig>.Instance.CentralSelected, (byte)detector.Zone, detector.Address));
                    }
                    this.pbScanning.Value = 0;
                    this.pbScanning.Maximum = this.mScanning.Count;
                    // The first request goes out before mIsScanning is set; every later one is
                    // sent from PacketReceived as replies arrive.
                    this.AskDetectorType();
                    change = true;
                    this.mIsScanning = true;
                }
            }
            else
            {
                // With the queue cleared, a reply that still arrives finds nothing to send and
                // ends the scan again through AskDetectorType.
                this.mScanning.Clear();
                change = true;
                this.mIsScanning = false;
            }
            if (change)
            {
                this.ucFilter.IsEnabled = !on;
                this.lbDetectors.IsEnabled = !on;
                this.btnAdd.IsEnabled = !on;
                this.btnRemove.IsEnabled = !on;
                // mIsScanning is already updated at this point, so LanguageChanged picks the
                // matching btnScan caption.
                LanguageChanged(this);
            }
        }

        /// <summary>
        /// Called when a request gets no answer in time. It ends a running scan and drops the
        /// requests still queued.
        /// </summary>
        private void TimeoutCallBack(List<byte> data)
        {
            if (mIsScanning)
            {
                SetScanning(false);
            }
        }

        /// <summary>
        /// ShowDialog blocks until the names window closes, so the filter control is called only
        /// after the names have been edited.
        /// </summary>
        private void btnDetectorName_Click(object sender, RoutedEventArgs e)
        {
            List<Detector> detectors = lbDetectors.SelectedItems.Cast<Detector>().ToList();
            WindowDetectorNames windowDetectorNames = new WindowDetectorNames(detectors, this.mParameter);
            windowDetectorNames.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            windowDetectorNames.ShowDialog();
            this.ucFilter.CallBackChanged();
        }

        /// <summary>
        /// e is the page's validity. While it is false, filtering, adding, removing and scanning
        /// are disabled. The list and select-all stay enabled whenever
        /// CheckControlInvalid(lbDetectors) returns true, and otherwise follow e.
        /// </summary>
        private void UserControlParameterDetector_CheckValid(object sender, bool e)
        {
            this.ucFilter.IsEnabled = this.btnAdd.IsEnabled = this.btnRemove.IsEnabled = this.btnScan.IsEnabled = e;
            this.btnSelectAll.IsEnabled = this.CheckControlInvalid(this.lbDetectors) ? true : e;
            this.lbDetectors.IsEnabled = this.CheckControlInvalid(this.lbDetectors) ? true : e;
        }

        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            // The same button starts and stops a scan, depending on mIsScanning.
            this.SetScanning(!this.mIsScanning);
        }

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            this.lbDetectors.SelectAll();
        }

        /// <summary>
        /// The add window receives mParameter itself. After the dialog closes,
        /// ucFilter.CallBackChanged is called for the list.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            WindowAddDetector windowAddDetector = new WindowAddDetector(this.mParameter);
            windowAddDetector.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            windowAddDetector.ShowDialog();
            this.ucFilter.CallBackChanged();
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Only a true result from RemoveDetectors refreshes the list and marks the
            // configuration dirty.
            if (this.mParameter.RemoveDetectors(this.lbDetectors.SelectedItems.Cast<Detector>().ToList()))
            {
                this.ucFilter.CallBackChanged();
                CheckMultiScan();
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// The candidate types come from the first selected detector's ApolloFullCode, and all
        /// selected detectors are handed to the window. The button state is checked again
        /// afterwards, because the Scanned status may have changed in the window.
        /// </summary>
        private void btnSpecifyScanned_Click(object sender, RoutedEventArgs e)
        {
            if (this.lbDetectors.SelectedItems.Count > 0)
            {
                Detector detector = this.lbDetectors.SelectedItems[0] as Detector;
                WindowSelectDetectorType windowSelectDetector = new WindowSelectDetectorType(this.mParameter, Singleton<PcConfig>.Instance.GetDetectorType(detector.Type.ApolloFullCode, false), this.lbDetectors.SelectedItems.Cast<Detector>().ToList());
                windowSelectDetector.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                windowSelectDetector.ShowDialog();
                this.lbDetectors.Items.Refresh();
                this.CheckSpecifyScannedEnable(this.lbDetectors.SelectedItems.Cast<Detector>().ToList());
            }
        }

        /// <summary>
        /// Handles clicks on an Image inside a list row, whose DataContext is that row's detector.
        /// A MULTI detector opens the type choice for itself alone; other statuses ignore the
        /// click.
        /// </summary>
        private void DetectorScanned_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Detector detector = (sender as Image).DataContext as Detector;
            if (detector.Scanned == ScannedStatus.MULTI)
            {
                WindowSelectDetectorType windowSelectDetector = new WindowSelectDetectorType(this.mParameter, Singleton<PcConfig>.Instance.GetDetectorType(detector.Type.ApolloFullCode, false), new List<Detector> { detector });
                windowSelectDetector.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                windowSelectDetector.ShowDialog();
                this.CheckMultiScan();
                this.lbDetectors.Items.Refresh();
            }
        }

        /// <summary>
        /// Loads the controls from the selection. Boolean options use a three-state rule: OFF when
        /// no selected detector has the flag, ON when all have it, THREE when they differ. Three
        /// detectors of which two are active give THREE, and an empty selection gives OFF. Lists
        /// and text show the common value, or -1 or an empty string when values differ or nothing
        /// is selected.
        /// </summary>
        private void lbDetectors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<Detector> selectedDetectors = lbDetectors.SelectedItems.Cast<Detector>().ToList();
            this.btnScan.IsEnabled = selectedDetectors.Count > 0;
            this.btnRemove.IsEnabled = selectedDetectors.Count > 0;
            this.btnDetectorName.IsEnabled = selectedDetectors.Count > 0;

            // Until mLoading is reset, setting Status, Text or SelectedIndex fires the change
            // handlers, which must not write back into the detectors.
            this.mLoading = true;
            //active
            this.cbActive.IsEnabled = selectedDetectors.Count > 0;
            if (!selectedDetectors.Exists(d => d.Active))
            {
                this.cbActive.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbActive.Status = selectedDetectors.Exists(d => !d.Active) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            //LED Pulsing
            this.cbLedPulsing.IsEnabled = selectedDetectors.Exists(d => d.Type.NVM is object);
            // LED pulsing and tamper live in the type's NVM block, so only detectors with NVM
            // enable them and count toward their state. One NVM detector with FlashingLED set plus
            // one detector without NVM gives ON.
            if (!selectedDetectors.Exists(d => d.Type.NVM is object && d.Type.NVM.FlashingLED))
            {
                this.cbLedPulsing.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbLedPulsing.Status = selectedDetectors.Exists(d => d.Type.NVM is object && !d.Type.NVM.FlashingLED) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            //LED Activation
            this.cbLedActivation.IsEnabled = selectedDetectors.Exists(d => d.Type.Led);
            // Enabling depends on the type's LED support, but the status reads each detector's own
            // Led flag, so a detector whose type lacks LED still counts toward the state.
            if (!selectedDetectors.Exists(d => d.Led))
            {
                this.cbLedActivation.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbLedActivation.Status = selectedDetectors.Exists(d => !d.Led) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            //Wireless
            this.cbWireless.IsEnabled = selectedDetectors.Exists(d => d.Type.Wireless);
            if (!selectedDetectors.Exists(d => d.Wireless))
            {
                this.cbWireless.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbWireless.Status = selectedDetectors.Exists(d => !d.Wireless) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            //Tamper
            this.cbTamper.IsEnabled = selectedDetectors.Exists(d => d.Type.NVM is object);
            if (!selectedDetectors.Exists(d => d.Type.NVM is object && d.Type.NVM.Tamper))
            {
                this.cbTamper.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbTamper.Status = selectedDetectors.Exists(d => d.Type.NVM is object && !d.Type.NVM.Tamper) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            //Customer code
            this.cbCustomerCodeDetection.IsEnabled = selectedDetectors.Exists(d => d.Type.NVM is object && d.Type.CustomerCodeCheck);
            // Customer code is enabled only for NVM types that support the check, while the status
            // is read from the flag stored on each detector.
            if (!selectedDetectors.Exists(d => d.CustomerCodeCheck))
            {
                this.cbCustomerCodeDetection.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbCustomerCodeDetection.Status = selectedDetectors.Exists(d => !d.CustomerCodeCheck) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            //No general alarm
            this.cbNoGeneralAlarm.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => mParameter.CanHaveNonStandardBehaviour(d.Type));
            // The enable test above already requires a type that allows non-standard behaviour;
            // the status still counts every selected detector.
            if (!selectedDetectors.Exists(d => d.NoGeneralAlarm))
            {
                this.cbNoGeneralAlarm.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbNoGeneralAlarm.Status = selectedDetectors.Exists(d => !d.NoGeneralAlarm) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            //Intrinsically Safe (IS)
            this.cbIS.IsEnabled = selectedDetectors.Exists(d => d.Type.IS);
            if (!selectedDetectors.Exists(d => d.IS))
            {
                this.cbIS.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbIS.Status = selectedDetectors.Exists(d => !d.IS) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            //Read when acknouledge (RWA)
            this.cbRWA.IsEnabled = selectedDetectors.Count > 0;
            if (!selectedDetectors.Exists(d => d.RWA))
            {
                this.cbRWA.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            else
            {
                this.cbRWA.Status = selectedDetectors.Exists(d => !d.RWA) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
            }

            //Alarm 2 (standard behaviour)
            this.cbAlarm2.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => d.Behaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_STANDARD && mParameter.CanHaveNonStandardBehaviour(d.Type));
            // Alarm 2 is offered only when some selected detector has STANDARD behaviour and a
            // type allowing non-standard behaviour. While disabled it shows OFF, whatever the
            // detectors store.
            if (this.cbAlarm2.IsEnabled)
            {
                if (!selectedDetectors.Exists(d => d.Alarm2))
                {
                    this.cbAlarm2.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
                }
                else
                {
                    this.cbAlarm2.Status = selectedDetectors.Exists(d => !d.Alarm2) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
                }
            }
            else
            {
                this.cbAlarm2.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }
            //behaviour 12 (Silence In Control)
            this.cbSilenceInControl.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => d.Behaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_BUTTON_SILENCE && mParameter.CanHaveNonStandardBehaviour(d.Type));
            // Silence in control is kept in the same Alarm2 field but is offered for
            // BUTTON_SILENCE detectors, so the two boxes read one field and are told apart by
            // behaviour.
            if (this.cbSilenceInControl.IsEnabled)
            {
                if (!selectedDetectors.Exists(d => d.Alarm2))
                {
                    this.cbSilenceInControl.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
                }
                else
                {
                    this.cbSilenceInControl.Status = selectedDetectors.Exists(d => !d.Alarm2) ? UserControlCustomCheckBox.ThreeStateStatus.THREE : UserControlCustomCheckBox.ThreeStateStatus.ON;
                }
            }
            else
            {
                this.cbSilenceInControl.Status = UserControlCustomCheckBox.ThreeStateStatus.OFF;
            }

            //name
            this.tbName.IsEnabled = selectedDetectors.Count > 0;
            // The name is shown only when every selected detector has the same one. Setting Text
            // fires tbName_TextChanged, which does nothing while mLoading is set.
            this.tbName.Text = selectedDetectors.Any(d => d.Name != selectedDetectors[0].Name) || selectedDetectors.Count == 0 ? string.Empty : selectedDetectors[0].Name;

            //Address
            this.lblAddressValue.Content = selectedDetectors.Count == 1 ? selectedDetectors[0].Address.ToString() : string.Empty;
            // The address, and with it the address menu, is available only for a single detector,
            // since one address cannot be given to several.
            this.lblAddressValue.Visibility = selectedDetectors.Count == 1 ? Visibility.Visible : Visibility.Collapsed;

            //type
            this.cbType.IsEnabled = selectedDetectors.Count > 0;
            // Types are compared by TypeCode, and the index is looked up in PcConfig.Detectors,
            // the list cbType is bound to.
            this.cbType.SelectedIndex = selectedDetectors.Any(d => d.Type.TypeCode != selectedDetectors[0].Type.TypeCode) || selectedDetectors.Count == 0 ? -1 : Singleton<PcConfig>.Instance.Detectors.IndexOf(Singleton<PcConfig>.Instance.Detectors.Find(dt => dt.TypeCode == selectedDetectors[0].Type.TypeCode));

            //control
            this.cbControl.IsEnabled = selectedDetectors.Count > 0;
            // A Control value with no entry in mControlValues, such as 1, makes FirstOrDefault
            // return null and IndexOf return -1, so the box shows empty.
            this.cbControl.SelectedIndex = selectedDetectors.Any(d => d.Control != selectedDetectors[0].Control) || selectedDetectors.Count == 0 ? -1 : this.cbControl.Items.IndexOf(this.mControlValues.FirstOrDefault(v => v.Value == selectedDetectors[0].Control));

            //group
            this.cbGroup.IsEnabled = selectedDetectors.Count > 0;
            this.cbGroup.SelectedIndex = selectedDetectors.Any(d => d.Group != selectedDetectors[0].Group) || selectedDetectors.Count == 0 ? -1 : this.cbGroup.Items.IndexOf(this.mParameter.Groups.Find(g => g.Number == selectedDetectors[0].Group));

            //level
            this.cbLevel.IsEnabled = selectedDetectors.Count > 0;
            this.cbLevel.SelectedIndex = selectedDetectors.Any(d => d.Level != selectedDetectors[0].Level) || selectedDetectors.Count == 0 ? -1 : this.cbLevel.Items.IndexOf(this.mParameter.Levels.Find(lvl => lvl.Number == selectedDetectors[0].Level));

            //behaviour
            this.cbBehaviour.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => mParameter.CanHaveNonStandardBehaviour(d.Type));
            this.cbBehaviour.SelectedIndex = selectedDetectors.Any(d => d.Behaviour != selectedDetectors[0].Behaviour) || selectedDetectors.Count == 0 ? -1 : this.cbBehaviour.Items.IndexOf(Singleton<PcConfig>.Instance.Behaviour.FirstOrDefault(b => b.Value == selectedDetectors[0].Behaviour));

            //group dependant
            var g_Items = this.cbGroupDependant.Items.Cast<NameValue<int>>().ToList();
            // Group dependency is offered when some selected detector has a type allowing
            // non-standard behaviour and a behaviour allowing a dependant group. The index is
            // found by value, so a stored 0 selects "none".
            this.cbGroupDependant.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => mParameter.CanHaveNonStandardBehaviour(d.Type) && mParameter.CanHaveGroupDependancy(d.Behaviour));
            this.cbGroupDependant.SelectedIndex = selectedDetectors.Any(d => d.Groupdependant != selectedDetectors[0].Groupdependant) || selectedDetectors.Count == 0 ? -1 : g_Items.FindIndex(dg => dg.Value == selectedDetectors[0].Groupdependant);

            //detector dependant
            List<NameValue<Detector>> dd_Items = new List<NameValue<Detector>>
            {
                new NameValue<Detector>(new Detector(0, 0, true), "none", true, true)
            };
            // The dependant list is rebuilt on every selection change and leaves out the selected
            // detectors, so no detector can be offered as its own dependant. Entry 0 is a
            // placeholder "none" detector.
            foreach (Detector detector in this.mParameter.Detectors.FindAll(d => !selectedDetectors.Contains(d)))
            {
                dd_Items.Add(new NameValue<Detector>(detector, detector.ZoneNumberName, false));
            }
            this.cbDetectorDependant.ItemsSource = dd_Items;
            this.cbDetectorDependant.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => mParameter.CanHaveNonStandardBehaviour(d.Type) && mParameter.CanHaveDetectorDependancy(d.Behaviour));
            // Differing zones or addresses give -1, and a dependant zone of 0 selects "none".
            // Otherwise the entry with the matching zone and address is chosen, or -1 when that
            // detector is itself part of the selection.
            this.cbDetectorDependant.SelectedIndex = selectedDetectors.Any(d => d.DetectordependantZone != selectedDetectors[0].DetectordependantZone || (d.DetectordependantDetector != selectedDetectors[0].DetectordependantDetector)) || selectedDetectors.Count == 0 ? -1 : selectedDetectors[0].DetectordependantZone == 0 ? 0 : dd_Items.FindIndex(d => d.Value.Zone == selectedDetectors[0].DetectordependantZone && d.Value.Address == selectedDetectors[0].DetectordependantDetector);

            //TimeOutService
            this.cbTimeOutService.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => d.Behaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_ALARM_GROUP_TEMP_OUT_SERVICE);
            // Enabled only when some detector has the temporary-out-of-service behaviour. The
            // index is found by value, and that value is the five-minute step count stored in
            // TemporaryOutOfService.
            this.cbTimeOutService.SelectedIndex = selectedDetectors.Any(d => d.TemporaryOutOfService != selectedDetectors[0].TemporaryOutOfService) || selectedDetectors.Count == 0 ? -1 : this.cbTimeOutService.Items.IndexOf(new NameValue<int>(selectedDetectors[0].TemporaryOutOfService));

            //Scans
            this.cbScans.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => mParameter.CanHaveNonStandardBehaviour(d.Type));
            // The scan counts 1 to 9 are rebuilt each time. The type's default is marked only when
            // all selected types share one: a default of 3 turns item 3 into "3 [default]", with
            // the translated word. With nothing selected, the box stays empty.
            this.cbScans.Items.Clear();
            if (selectedDetectors.Count > 0)
            {
                bool diffScans = selectedDetectors.Any(d => d.Type.DefaultScanning != selectedDetectors[0].Type.DefaultScanning);
                for (int i = 1; i <= 9; i++)
                {
                    this.cbScans.Items.Add(new NameValue<int>(i, string.Format("{0}{1}", i, diffScans ? string.Empty : i == selectedDetectors[0].Type.DefaultScanning ? string.Format(" [{0}]", Singleton<PcConfig>.Instance.GetString("default")) : string.Empty), false));
                }
                this.cbScans.SelectedIndex = selectedDetectors.Any(d => d.Scans != selectedDetectors[0].Scans) || selectedDetectors.Count == 0 ? -1 : this.cbScans.Items.IndexOf(new NameValue<int>(selectedDetectors[0].Scans));
            }

            //Evacuation Intervention
            this.cbEvacIntervention.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => mParameter.CanHaveNonStandardBehaviour(d.Type) && mParameter.CanHaveEvacIntervention(d.Behaviour));
            // The items are boxed ints, so IndexOf with the stored number finds the matching entry
            // directly.
            this.cbEvacIntervention.SelectedIndex = selectedDetectors.Any(d => d.EvacuationIntervention != selectedDetectors[0].EvacuationIntervention) || selectedDetectors.Count == 0 ? -1 : this.cbEvacIntervention.Items.IndexOf(selectedDetectors[0].EvacuationIntervention);

            //Sirene
            this.cbSireneGroup.IsEnabled = selectedDetectors.Exists(d => d.Type.SireneGroup);
            // Only detectors whose type has a sirene group take part in the common-value check.
            // Others in the selection are ignored, and when there are none the index is -1.
            List<Detector> sireneDetectors = selectedDetectors.FindAll(d => d.Type.SireneGroup);
            this.cbSireneGroup.SelectedIndex = sireneDetectors.Any(d => d.SireneGroup != sireneDetectors[0].SireneGroup) || sireneDetectors.Count == 0 ? -1 : this.cbSireneGroup.Items.IndexOf(new NameValue<int>(sireneDetectors[0].SireneGroup));

            //Mode
            List<Detector> coreDetectors = selectedDetectors.FindAll(d => d.Type.NVM is object);
            // Mode belongs to the NVM block and its choices to one type, so the box is enabled
            // only when all NVM detectors in the selection share an ApolloFullCode. Its items are
            // that type's Soteria modes, with the NVM default marked "<default>".
            this.cbMode.IsEnabled = coreDetectors.Count > 0 && !coreDetectors.Any(d => d.Type.ApolloFullCode != coreDetectors[0].Type.ApolloFullCode);
            this.cbMode.Items.Clear();
            if (coreDetectors.Count > 0 && !coreDetectors.Any(d => d.Type.ApolloFullCode != coreDetectors[0].Type.ApolloFullCode))
            {
                foreach (SoteriaMode soteriaMode in coreDetectors[0].Type.SoteriaModes)
                {
                    this.cbMode.Items.Add(new NameValue<int>(soteriaMode.Value, string.Format("{0}{1}", soteriaMode.Value, soteriaMode.Value == coreDetectors[0].Type.NVM.ModeDefault ? string.Format(" <{0}>", Singleton<PcConfig>.Instance.GetString("default")) : string.Empty), false));
                }
                this.cbMode.SelectedIndex = coreDetectors.Any(d => d.Type.NVM.Mode != coreDetectors[0].Type.NVM.Mode) ? -1 : this.cbMode.Items.IndexOf(new NameValue<int>(coreDetectors[0].Type.NVM.Mode));
            }

            //Espa number alarm
            if (this.lblEspaNumber.IsEnabled)
            {
                // lblEspaNumber.IsEnabled holds the CheckPeriphery result set in the constructor.
                // When that check failed, cbEspaNumber stays disabled and its index is never set
                // here.
                this.cbEspaNumber.IsEnabled = selectedDetectors.Count > 0 && selectedDetectors.Exists(d => mParameter.CanHaveNonStandardBehaviour(d.Type));
                this.cbEspaNumber.SelectedIndex = selectedDetectors.Any(d => d.EspaMessageNumber != selectedDetectors[0].EspaMessageNumber) || selectedDetectors.Count == 0 ? -1 : this.cbEspaNumber.Items.IndexOf(new NameValue<int>(selectedDetectors[0].EspaMessageNumber));
            }

            this.mLoading = false;

            // Runs after mLoading is cleared; besides the selection, the result depends on the
            // scanning state and on each detector's Scanned status.
            this.CheckSpecifyScannedEnable(selectedDetectors);
        }

        /// <summary>
        /// Each CheckedChanged handler follows one pattern: it skips while loading, writes
        /// IsChecked into the selected detectors it applies to, and sets Dirty. This one writes to
        /// every selected detector and refreshes the list rows.
        /// </summary>
        private void cbActive_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    detector.Active = cbActive.IsChecked;
                }
                this.lbDetectors.Items.Refresh();
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// The value is written into the type's NVM block, so detectors without NVM are skipped.
        /// </summary>
        private void cbLedPulsing_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    if (detector.Type.NVM is object)
                        detector.Type.NVM.FlashingLED = cbLedPulsing.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Detectors whose type lacks LED support keep their current flag.
        /// </summary>
        private void cbLedActivation_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    if (detector.Type.Led)
                        detector.Led = cbLedActivation.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Only detectors whose type is wireless-capable are changed.
        /// </summary>
        private void cbWireless_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    if (detector.Type.Wireless)
                        detector.Wireless = cbWireless.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        private void cbTamper_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    if (detector.Type.NVM is object)
                        detector.Type.NVM.Tamper = cbTamper.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Only detectors with an NVM block get the value, although it is stored on the detector
        /// itself.
        /// </summary>
        private void cbCustomerCodeDetection_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    if (detector.Type.NVM is object)
                        detector.CustomerCodeCheck = cbCustomerCodeDetection.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        private void cbIS_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    if (detector.Type.IS)
                        detector.IS = cbIS.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// RWA goes to every selected detector, since any selection enables the box.
        /// </summary>
        private void cbRWA_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    detector.RWA = cbRWA.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Detectors whose type allows only standard behaviour keep their flag.
        /// </summary>
        private void cbNoGeneralAlarm_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    if (mParameter.CanHaveNonStandardBehaviour(detector.Type))
                        detector.NoGeneralAlarm = cbNoGeneralAlarm.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Only detectors whose current behaviour allows the Alarm 2 property are changed.
        /// </summary>
        private void cbAlarm2_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    if (mParameter.CanHaveAlarm2Property(detector.Behaviour))
                        detector.Alarm2 = cbAlarm2.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Writes the shared Alarm2 field, but only on detectors with BUTTON_SILENCE behaviour.
        /// </summary>
        private void cbSilenceInControl_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!this.mLoading)
            {
                foreach (Detector detector in this.lbDetectors.SelectedItems)
                {
                    if (detector.Behaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_BUTTON_SILENCE)
                        detector.Alarm2 = cbSilenceInControl.IsChecked;
                }
                this.mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// The trimmed text is validated. Invalid text switches tbName to the error template, shows
        /// imgName, reports the failure through SetValidation and is not stored. Valid text is
        /// written, trimmed, to every selected detector, so typing into a multi-selection renames
        /// all of them.
        /// </summary>
        private void tbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!mLoading)
            {
                bool valid = ValidationUtilities.ValidateText(this.tbName.Text.TrimEnd(), false);
                this.tbName.Template = this.FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
                this.imgName.Visibility = valid ? Visibility.Hidden : Visibility.Visible;
                this.SetValidation(tbName, valid);
                if (valid)
                {
                    foreach (Detector detector in lbDetectors.SelectedItems)
                    {
                        detector.Name = this.tbName.Text.TrimEnd();
                    }
                    this.mParameter.Dirty = true;
                    this.lbDetectors.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// Lists the addresses 1 to 126 that FreeValidAddress accepts in the detector's zone for
        /// its Soteria flag, then opens the menu. Marking the event handled keeps the click from
        /// going further.
        /// </summary>
        private void lblAddressValue_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.lbDetectors.SelectedItems.Count == 1)
            {
                Detector detector = this.lbDetectors.SelectedItems[0] as Detector;
                Zone zone = this.mParameter.Zones.Find(z => z.Address == detector.Zone);
                List<int> values = new List<int>();
                for (int i = 1; i <= 126; i++)
                {
                    if (this.mParameter.FreeValidAddress(zone.Address, i, detector.Type.Soteria))
                    {
                        values.Add(i);
                    }
                }
                this.mAddressSelection.LoadValues(values);
                this.mAddressSelection.IsOpen = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The colour change on hover shows that the address label can be clicked.
        /// </summary>
        private void lblAddressValue_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = Data.Constants.StandardDarkGreenBrush;
        }

        private void lblAddressValue_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
        }

        /// <summary>
        /// Applies the chosen type to each selected detector, resetting Scanned to NOT whenever
        /// ChangeDetectorType returns true. The def flag starts false and turns true once a
        /// detector's Scans, read after its own change, equals the new type's default; every later
        /// detector then receives true. Scans of 2, 3, 3 with a default of 3 pass false, false,
        /// true.
        /// </summary>
        private void cbType_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbType.SelectedItem != null)
                {
                    bool def = false;
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        if (this.mParameter.ChangeDetectorType(detector, this.cbType.SelectedItem as MisaVia.Detector.DetectorType, def))
                        {
                            detector.Scanned = ScannedStatus.NOT;
                        }
                        if (detector.Scans == (this.cbType.SelectedItem as MisaVia.Detector.DetectorType).DefaultScanning)
                        {
                            def = true;
                        }
                    }
                    this.mParameter.Dirty = true;
                    this.lbDetectors.Items.Refresh();
                    // The controls are reloaded, because a new type changes which options are
                    // available.
                    this.lbDetectors_SelectionChanged(this, null);
                    CheckMultiScan();
                }
            }
        }

        /// <summary>
        /// DropDownClosed also fires when nothing is picked. A null SelectedItem, such as a mixed
        /// selection left at -1, changes nothing.
        /// </summary>
        private void cbControl_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbControl.SelectedItem != null)
                {
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        detector.Control = (this.cbControl.SelectedItem as NameValue<int>).Value;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Rejected when a selected detector's behaviour forbids depending on its own group and its
        /// dependant group equals the new group. The box is then cleared and no detector changes;
        /// otherwise ChangeGroup moves all selected detectors together.
        /// </summary>
        private void cbGroup_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbGroup.SelectedItem is Group)
                {
                    int newGroup = (this.cbGroup.SelectedItem as Group).Number;
                    List<Detector> modDetectors = this.lbDetectors.SelectedItems.Cast<Detector>().ToList();
                    //check group dependant
                    if (modDetectors.Exists(d => mParameter.CanNotHaveSameDependancyGroup(d.Behaviour) && d.Groupdependant == newGroup))
                    {
                        MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_detector_group_dependant"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                        this.cbGroup.SelectedIndex = -1;
                        return;
                    }    //change group
                    this.mParameter.ChangeGroup(modDetectors, newGroup);
                    this.mParameter.Dirty = true;
                }
            }
        }

        private void cbLevel_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbLevel.SelectedItem != null)
                {
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        detector.Level = (this.cbLevel.SelectedItem as DetectorLevel).Number;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Refused outright when the new behaviour forbids a same-group dependency and fewer than
        /// two groups exist, or when a selected detector already depends on its own group; the
        /// controls are then reloaded. Otherwise each detector's related settings are reset to fit
        /// the new behaviour.
        /// </summary>
        private void cbBehaviour_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbBehaviour.SelectedItem != null)
                {
                    DetectorBehaviourV3 newBehaviour = (this.cbBehaviour.SelectedItem as NameValue<DetectorBehaviourV3>).Value;
                    List<Detector> modDetectors = this.lbDetectors.SelectedItems.Cast<Detector>().ToList();
                    //check group dependant
                    if (mParameter.CanNotHaveSameDependancyGroup(newBehaviour) && mParameter.Groups.Count < 2) //check if the detector is not possible to have group dependant but there is less than 2groups
                    {
                        MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_detector_behaviour_groups"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                        this.lbDetectors_SelectionChanged(this, null);
                        return;
                    }
                    else if (mParameter.CanNotHaveSameDependancyGroup(newBehaviour))
                    {
                        if (modDetectors.Exists(d => d.Groupdependant == d.Group))
                        {
                            MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_detector_group_dependant"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                            this.lbDetectors_SelectionChanged(this, null);
                            return;
                        }
                    }
                    foreach (Detector detector in modDetectors)
                    {
                        //change temp out of service
                        if (newBehaviour != DetectorBehaviourV3.DETECTOR_BEHAVIOUR_ALARM_GROUP_TEMP_OUT_SERVICE)
                        {
                            // Any behaviour other than temporary out of service drops the stored
                            // time.
                            detector.TemporaryOutOfService = 0;
                            this.mParameter.Dirty = true;
                        }
                        //change alarm 2
                        if (!mParameter.CanHaveAlarm2Property(newBehaviour) || (detector.Alarm2 && detector.Behaviour != newBehaviour))
                        {
                            // The test above reads the old behaviour, which is only overwritten
                            // further down. Alarm2 is cleared when the new behaviour cannot carry
                            // it or actually differs: a STANDARD detector with Alarm2 that
                            // switches to BUTTON_SILENCE loses it, while reselecting its current
                            // behaviour keeps it.
                            detector.Alarm2 = false;
                            this.mParameter.Dirty = true;
                        }
                        //change behaviour
                        if (mParameter.CanHaveNonStandardBehaviour(detector.Type) || newBehaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_STANDARD)
                        {
                            // A type without non-standard behaviour accepts only STANDARD.
                            detector.Behaviour = newBehaviour;
                            this.mParameter.Dirty = true;
                        }
                        //change group dependant
                        if (!mParameter.CanHaveGroupDependancy(newBehaviour))
                        {
                            detector.Groupdependant = 0;
                            this.mParameter.Dirty = true;
                        }
                        //change detector dependant
                        if (!mParameter.CanHaveDetectorDependancy(newBehaviour))
                        {
                            // Both halves of the detector dependency are cleared together,
                            // matching a stored zone of 0 that the selection handler shows as
                            // "none".
                            detector.DetectordependantDetector = 0;
                            detector.DetectordependantZone = 0;
                            this.mParameter.Dirty = true;
                        }
                    }
                    //refresh
                    this.lbDetectors_SelectionChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Rejected when a selected detector whose behaviour forbids a same-group dependency
        /// belongs to the chosen group. The 0 of "none" passes unless such a detector is in group
        /// 0.
        /// </summary>
        private void cbGroupDependant_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbGroupDependant.SelectedItem is NameValue<int>)
                {
                    int groupDependant = (this.cbGroupDependant.SelectedItem as NameValue<int>).Value;
                    List<Detector> modDetectors = this.lbDetectors.SelectedItems.Cast<Detector>().ToList();
                    //check group dependant
                    if (modDetectors.Exists(d => mParameter.CanNotHaveSameDependancyGroup(d.Behaviour) && d.Group == groupDependant))
                    {
                        MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_detector_group_dependant"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                        this.cbGroupDependant.SelectedIndex = -1;
                        return;
                    }
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        detector.Groupdependant = groupDependant;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// The chosen entry wraps a Detector, whose Zone and Address are copied; the "none"
        /// placeholder writes its own zone and address.
        /// </summary>
        private void cbDetectorDependant_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbDetectorDependant.SelectedItem != null)
                {
                    Detector dependantDetector = (this.cbDetectorDependant.SelectedItem as NameValue<Detector>).Value;
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        detector.DetectordependantZone = dependantDetector.Zone;
                        detector.DetectordependantDetector = dependantDetector.Address;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Stores the five-minute step count, not minutes.
        /// </summary>
        private void cbTimeOutService_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbTimeOutService.SelectedItem != null)
                {
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        detector.TemporaryOutOfService = (this.cbTimeOutService.SelectedItem as NameValue<int>).Value;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }

        private void cbScans_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbScans.SelectedItem != null)
                {
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        detector.Scans = (this.cbScans.SelectedItem as NameValue<int>).Value;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }

        private void cbEvacIntervention_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbEvacIntervention.SelectedItem != null)
                {
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        // The items are boxed ints, so the cast unboxes the chosen number.
                        detector.EvacuationIntervention = (int)this.cbEvacIntervention.SelectedItem;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// Decides whether the new sirene group may be applied. If some detector in a selected
        /// detector's zone has the new group number as its address, an error is shown and nothing
        /// changes. If no unselected detector shares a current zone and group pair while a
        /// sirene-group control line of this central targets that pair, the user is asked: Yes
        /// deletes those lines and applies the change, No leaves everything as it was.
        /// </summary>
        private void cbSireneGroup_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbSireneGroup.SelectedItem != null)
                {
                    bool valid = false;
                    bool sameZone = false;
                    bool controlModule = false;
                    int newGroup = (this.cbSireneGroup.SelectedItem as NameValue<int>).Value;
                    //check sirene group
                    List<Detector> modDetectors = this.lbDetectors.SelectedItems.Cast<Detector>().ToList();
                    //Gets all the current values for the selected detectors
                    List<Tuple<int, int>> currentSireneGroups = new List<Tuple<int, int>>();
                    foreach (Detector detector in modDetectors)
                    {
                        // Distinct pairs of zone and nonzero group. Two selected detectors in zone
                        // 2 with group 112 plus one in zone 3 with group 112 give (2,112) and
                        // (3,112).
                        if (detector.SireneGroup != 0 && !currentSireneGroups.Exists(t => t.Item1 == detector.Zone && t.Item2 == detector.SireneGroup))
                        {
                            currentSireneGroups.Add(new Tuple<int, int>(detector.Zone, detector.SireneGroup));
                        }
                    }
                    //Checks if a detector has the same address and the detector is also selected
                    if (mParameter.Detectors.Exists(d => d.Address == newGroup && modDetectors.Select(a => a.Zone).Distinct().Contains(d.Zone)))
                    {
                        sameZone = true;
                        valid = true;
                    }
                    //Cheks all the detectors selection that is not selected and older value, if the group is being used it do not validate
                    if (!mParameter.Detectors.Exists(d => currentSireneGroups.Exists(sg => sg.Item1 == d.Zone && sg.Item2 == d.SireneGroup) && !modDetectors.Contains(d)) &&
                        mParameter.ControlLines.Exists(cl => cl.Central == mParameter.Token.CentralNumber && cl.Module == ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP && currentSireneGroups.Exists(sg => sg.Item1 == cl.Zone && sg.Item2 == cl.Address)))
                    {
                        // Set when no detector outside the selection keeps one of the current
                        // pairs while a sirene-group control line of this central still targets
                        // it.
                        controlModule = true;
                        valid = true;
                    }
                    //If sameZone a Messagebox error pops
                    if (sameZone)
                    {
                        MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_detector_sirenegroup_address"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else if (controlModule && MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_detector_sirenegroup_controls"), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        valid = false;
                        mParameter.ControlLines.RemoveAll(cl => cl.Central == mParameter.Token.CentralNumber && cl.Module == ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP && currentSireneGroups.Exists(sg => sg.Item1 == cl.Zone && sg.Item2 == cl.Address));
                    }
                    // Here a true valid means the change is abandoned, and the box returns to the
                    // selection's common group, or to -1 when the groups differ.
                    if (valid)
                    {
                        this.cbSireneGroup.SelectedIndex = modDetectors.Any(d => d.SireneGroup != modDetectors[0].SireneGroup) || modDetectors.Count == 0 ? -1 : this.cbSireneGroup.Items.IndexOf(new NameValue<int>(modDetectors[0].SireneGroup));
                        return;
                    }
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        detector.SireneGroup = (this.cbSireneGroup.SelectedItem as NameValue<int>).Value;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// The mode is stored in the type's NVM block, so detectors without NVM are skipped.
        /// </summary>
        private void cbMode_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbMode.SelectedItem != null)
                {
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        if (detector.Type.NVM is object)
                            detector.Type.NVM.Mode = (this.cbMode.SelectedItem as NameValue<int>).Value;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }

        /// <summary>
        /// The chosen ESPA message number goes to every selected detector.
        /// </summary>
        private void cbEspaNumber_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.mLoading)
            {
                if (this.cbEspaNumber.SelectedItem != null)
                {
                    foreach (Detector detector in this.lbDetectors.SelectedItems)
                    {
                        detector.EspaMessageNumber = (this.cbEspaNumber.SelectedItem as NameValue<int>).Value;
                    }
                    this.mParameter.Dirty = true;
                }
            }
        }
    }
}
