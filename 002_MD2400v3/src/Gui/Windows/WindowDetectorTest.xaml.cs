/*
 * Runs a detector test on the selected central over the serial protocol and tracks which detectors
 * have been triggered. Starting queues zone status requests and a start packet in
 * mCentralCommunication. A 50 ms timer sends that queue one entry at a time on the UI thread while
 * the serial link is idle, and stopping queues the matching stop packet. Incoming packets drive
 * the rest: alarm reports set each detector's level and move it from the not-tested list to the
 * tested list, status reports mark detectors out of service or in alarm, and analog replies feed a
 * chain of live value requests refilled every 10 seconds. Results are laid out as printable pages,
 * or saved as CSV if building or printing throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Timers;
using System.Threading;
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.Convertor;
using System.Windows.Markup;
using Microsoft.Win32;
using System.IO;
using Timer = System.Timers.Timer;

namespace MD2400v3.Gui.Windows;

/// <summary>
/// Interaction logic for WindowDetectorTest.xaml
/// </summary>
public partial class WindowDetectorTest : WindowBase
{
    #region Fields

    /// <summary>
    /// True from the moment a start is requested until a stop is requested or the start times out.
    /// It locks the selection controls, blocks closing, and gates analog polling and the handling
    /// of zone status lists and analog replies.
    /// </summary>
    private bool mStarted;
    /// <summary>
    /// Set once results are printed and reset on each new start. While it is false and tested
    /// results exist, closing or restarting offers to export first.
    /// </summary>
    private bool mSaved;
    /// <summary>
    /// Counter handed out to detectors in the order they first report a fault, fire or maximum
    /// level. It is reset to 0 on start, so the first such detector gets 1.
    /// </summary>
    private int mOrderNumber;
    /// <summary>
    /// Outgoing queue drained by the 50 ms communication timer. Each entry is a packet plus the
    /// extra value passed with it to Send. A non-empty queue keeps the start/stop button disabled.
    /// </summary>
    private List<Tuple<SendValue, int>> mCentralCommunication;
    /// <summary>
    /// One entry per zone or group offered for selection. Its Selected and Value fields decide
    /// which detectors a start includes.
    /// </summary>
    private ObservableCollection<DetectorTestValue> mSettings;
    /// <summary>
    /// Detectors included in the running test that have not yet completed a trigger. During a run,
    /// entries only ever move from here to mResultTested.
    /// </summary>
    private SortableObservableCollection<DetectorTestResult> mResultNotTested;
    /// <summary>
    /// Detectors that completed a trigger followed by a return to best level, in OrderNumber order.
    /// </summary>
    private SortableObservableCollection<DetectorTestResult> mResultTested;
    private DetectorTestControls mControls;
    /// <summary>
    /// Guards mAskAnalog while it is filled, cleared and dequeued.
    /// </summary>
    private Mutex mMutex;
    /// <summary>
    /// UI context captured on the thread that builds the window. Both timer handlers post their
    /// work to it because System.Timers.Timer raises Elapsed on a pool thread, and the handlers
    /// touch controls and bound collections.
    /// </summary>
    private SynchronizationContext mContext;
    /// <summary>
    /// 10-second timer that refills the analog request queue while the analog option is on.
    /// </summary>
    private Timer mTimer;
    /// <summary>
    /// 50 ms timer that sends queued central packets. It stops itself when the queue is empty and
    /// is restarted by each start or stop.
    /// </summary>
    private Timer mTimerCommunication;
    /// <summary>
    /// Pending live analog requests, one per selected detector. They are sent one at a time, each
    /// reply to CODE_AN_VAL releasing the next.
    /// </summary>
    private Queue<SendValue> mAskAnalog;

    #endregion

    #region Properties

    public WindowDetectorTest() : base(false, false, true)
    {
        InitializeComponent();

        mStarted = false;
        mSaved = false;
        mOrderNumber = 0;
        mCentralCommunication = new List<Tuple<SendValue, int>>();
        mAskAnalog = new Queue<SendValue>();
        mSettings = new ObservableCollection<DetectorTestValue>();
        mResultNotTested = new SortableObservableCollection<DetectorTestResult>();
        mResultTested = new SortableObservableCollection<DetectorTestResult>();
        mControls = new DetectorTestControls();
        // Must be read here on the UI thread; a null context here would make the timer handlers
        // fail when they call Post.
        mContext = SynchronizationContext.Current;
        mMutex = new Mutex();

        mTimer = new Timer();
        mTimer.Interval = 10000.0;
        mTimer.Elapsed += MTimer_Elapsed;

        mTimerCommunication = new Timer();
        mTimerCommunication.Interval = 50.0;
        mTimerCommunication.Elapsed += MTimerCommunication_Elapsed;

        // ucFilter takes its candidate list from GetDetectors. CallBackFilter receives a list of
        // detectors and hides every not-tested detector outside it. Two filter lines are added to
        // start with.
        ucFilter.ValuesFunction = GetDetectors;
        ucFilter.Parameters = PcConfig.Instance.Parameters;
        ucFilter.CallBack = CallBackFilter;
        ucFilter.AddFilterLine(false);
        ucFilter.AddFilterLine(false);

        // Same wiring for the tested list through ucFilter2, GetDetectorsTested and
        // CallBackFilterTested.
        ucFilter2.ValuesFunction = GetDetectorsTested;
        ucFilter2.Parameters = PcConfig.Instance.Parameters;
        ucFilter2.CallBack = CallBackFilterTested;
        ucFilter2.AddFilterLine(false);
        ucFilter2.AddFilterLine(false);

        cbSelection.DisplayMemberPath = "Name";
        cbSelection.Items.Add(new NameValue<DetectortestSelectionV3>(DetectortestSelectionV3.ZONE, "zone"));
        cbSelection.Items.Add(new NameValue<DetectortestSelectionV3>(DetectortestSelectionV3.GROUP, "group"));
        // Index 0 makes zone the default selection mode.
        cbSelection.SelectedIndex = 0;

        lbNotTested.ItemsSource = this.mResultNotTested;
        lbTested.ItemsSource = this.mResultTested;
        lbItems.ItemsSource = this.mSettings;

        // The closing handler can cancel the close while a test runs or while tested results are
        // unsaved.
        this.Closing += WindowDetectorTest_Closing;
    }

    #endregion

    #region Methodes (override)

    protected override void CentralConnected(object sender, bool e)
    {
    }

    protected override void LanguageChanged(object sender)
    {
        Title = PcConfig.Instance.GetString("detectortest");

        lblSelection.Content = PcConfig.Instance.GetString("selection");
        lblFunction.Content = PcConfig.Instance.GetString("function");
        btnControls.Content = PcConfig.Instance.GetString("control");
        ttControls.Content = PcConfig.Instance.GetString("control_detectortest_tt");
        // The caption follows mStarted, which is why SetDetectorTestGui calls this method after
        // every change of state.
        btnStartStop.Content = PcConfig.Instance.GetString(mStarted ? "stop" : "start");
        ttStartStop.Content = PcConfig.Instance.GetString("start_stop_detectortest_tt");
        cbAskAnalog.Content = PcConfig.Instance.GetString("analog_value");
        // The first format value, 20, matches the selection limit enforced in CheckAnalogEnabled.
        ttAskAnalog.Content = String.Format(PcConfig.Instance.GetString("analog_value_detectortest_x_y_tt"), 20, 10);
        lblAskAnalogInfo.Content = " (Max. 20)";
        lblBtnExportTxt.Text = PcConfig.Instance.GetString("export");
        ttExport.Content = PcConfig.Instance.GetString("export_tt");
        lblDetectorsNotTested.Content = PcConfig.Instance.GetString("detectors_not_tested");
        lblDetectorsTested.Content = PcConfig.Instance.GetString("detectors_tested");
        lblFilter.Content = PcConfig.Instance.GetString("filter");
        lblFilter2.Content = PcConfig.Instance.GetString("filter");
    }

    /// <summary>
    /// Only the PC config group is handled, and within it five codes. Alarm reports, console
    /// messages and analog replies are acknowledged to the sender before they are processed; the
    /// status and zone result codes are not.
    /// </summary>
    protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
    {
        var packet = new IoPacket(e.Packet);
        DetectorTestResult? result = null;

        switch (packet.Group)
        {
            #region Service

            case (byte)ProtocolGroup.GROUP_PC_CONFIG:
                switch (packet.Code)
                {
                    #region *** DetectortestStartStopV3

                    // The central reports a test status. If this window does not already consider
                    // a test started, it marks it started, refreshes the controls, and then goes
                    // through the stop path of SetDetectorTest. That path does nothing when no
                    // zone or group is checked.
                    case (byte)PcConfigV3Code.CODE_DET_TEST_STATUS:
                        if (mStarted) break;
                        mStarted = true;
                        SetDetectorTestGui();
                        SetDetectorTest(false);
                        break;

                    #endregion

                    #region *** DetectortestAnalogValuesV3

                    // Alarm test report layout: Body[0] is the zone, Body[1] and Body[2] are the
                    // address merged by Utils.MergeValue, Body[3] is the analog value, Body[4] is
                    // the level, and an optional Body[5] is the stop-alarm flag. The detector is
                    // looked up in the not-tested list first, then in the tested list. An unknown
                    // detector is ignored after the ack.
                    case (byte)PcConfigV3Code.CODE_ALARM_DET_TEST:
                        PcConfig.Instance.Serial.Send(PcConfigV3.Ack(packet.Source, packet.Destination, packet.Code));
                        result = mResultNotTested.FirstOrDefault(v => v.Detector.Zone == packet.Body[0] && v.Detector.Address == Utils.MergeValue(packet.Body[1], packet.Body[2]));
                        if (result == null)
                        {
                            result = mResultTested.FirstOrDefault(v => v.Detector.Zone == packet.Body[0] && v.Detector.Address == Utils.MergeValue(packet.Body[1], packet.Body[2]));
                        }
                        if (result == null) break;
                        // int.MaxValue and null are the "not asked" markers set when the analog
                        // option is turned off or a detector is deselected. Only detectors
                        // currently showing live values get these fields updated from the report.
                        if (result.AnalogAskValue != int.MaxValue) result.AnalogAskValue = packet.Body[3];
                        if (result.AnalogAskLevel != null) result.AnalogAskLevel = (AnalogLevelV3)packet.Body[4];

                        // This switch runs before result.Level is overwritten below, so Level
                        // still holds the previous report here.
                        switch ((AnalogLevelV3)packet.Body[4])
                        {
                            // A return to best level completes the test only for a not-tested
                            // detector whose PreviousLevels already holds a fault, fire or maximum
                            // level. For example, fire and then best moves it to the tested list,
                            // while best without an earlier trigger leaves it in place.
                            // ucFilter2.CallBackChanged is called after the move.
                            case AnalogLevelV3.CHECK_BEST_LEVEL:
                                {
                                    if (mResultNotTested.Contains(result) && result.Level != null)
                                    {
                                        if (result.PreviousLevels.Exists(lvl => lvl == AnalogLevelV3.CHECK_FAULT || lvl == AnalogLevelV3.CHECK_FIRE_ACTIVE || lvl == AnalogLevelV3.CHECK_MAX_LEVEL))
                                        {
                                            mResultTested.Add(result);
                                            mResultNotTested.Remove(result);
                                            ucFilter2.CallBackChanged();
                                        }
                                    }
                                    break;
                                }
                            case AnalogLevelV3.CHECK_FAULT:
                            case AnalogLevelV3.CHECK_FIRE_ACTIVE:
                            case AnalogLevelV3.CHECK_MAX_LEVEL:
                                {
                                    // The first trigger fixes the detector's order number and
                                    // later triggers keep it. For example, with mOrderNumber at 2,
                                    // the next newly triggered detector gets 3. Any configured
                                    // control for its group and type is then activated.
                                    if (result.OrderNumber == int.MaxValue) result.OrderNumber = ++mOrderNumber;
                                    DoDetectorControl(Utils.MergeValue(packet.Body[1], packet.Body[2]), packet.Body[0]);
                                    break;
                                }
                        }
                        // Values above CHECK_MAX_LEVEL are not stored as Level and do not cause a
                        // re-sort; they still reach the analog fields above.
                        if (packet.Body[4] <= (byte)AnalogLevelV3.CHECK_MAX_LEVEL)
                        {
                            result.Level = (AnalogLevelV3)packet.Body[4];

                            // The list box selections are copied before sorting and added back
                            // afterwards, so selected detectors, which drive analog requests, stay
                            // selected after both collections are reordered by OrderNumber.
                            // Detectors whose OrderNumber is still int.MaxValue sort last.
                            List<object> itemsNotTested = [];
                            itemsNotTested.AddRange(lbNotTested.SelectedItems.Cast<object>().ToList());
                            mResultNotTested.Sort(x => x.OrderNumber, ListSortDirection.Ascending);
                            foreach (var item in itemsNotTested) lbNotTested.SelectedItems.Add(item);

                            itemsNotTested.Clear();
                            itemsNotTested.AddRange(lbTested.SelectedItems.Cast<object>().ToList());
                            mResultTested.Sort(x => x.OrderNumber, ListSortDirection.Ascending);
                            foreach (var item in itemsNotTested) lbTested.SelectedItems.Add(item);
                        }

                        // A sixth body byte carries the stop-alarm flag, and any non-zero value
                        // gives true. When stopping, SetDetectorTest treats a tested detector with
                        // this flag as unfinished.
                        if (packet.Body.Count == 6)
                        {
                            result.StopAlarm = Convert.ToBoolean(packet.Body[5]);
                        }
                        break;

                    #endregion
                    #region *** DetectortestMessageV3

                    // Console message layout: Body[0] is the run flag, Body[1] the row, Body[2]
                    // the column, Body[3] the selection mode and Body[4] a count, followed by that
                    // many two-byte zone or group numbers. With a count of 2, the values come from
                    // Body[5..6] and Body[7..8].
                    case (byte)PcConfigV3Code.CODE_DET_TEST_MESSAGE:
                        {
                            PcConfig.Instance.Serial.Send(PcConfigV3.Ack(packet.Source, packet.Destination, packet.Code));
                            bool run = Convert.ToBoolean(packet.Body[0]);

                            byte row = packet.Body[1], column = packet.Body[2];
                            DetectortestSelectionV3 selection = (DetectortestSelectionV3)packet.Body[3];
                            List<int> zones_groups = [];
                            for (int i = 0; i < packet.Body[4]; i++)
                            {
                                zones_groups.Add(Utils.MergeValue(packet.Body[5 + i * 2], packet.Body[6 + i * 2]));
                            }

                            if (run)
                            {
                                switch (row)
                                {
                                    // The user is asked whether to stop. Yes queues a stop packet.
                                    // No still runs the stop path locally but sends nothing.
                                    // Body[2] fills the first placeholder and the listed zones or
                                    // groups fill the second.
                                    case (byte)DetectorTestConsoleMessageV3.UNREST_IN_AREA:
                                        if (MessageBox.Show(String.Format(PcConfig.Instance.GetString("stop_detectortest_lcd_x_y"), packet.Body[2], GetDetectorTestValue(selection, zones_groups)), PcConfig.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                                        {
                                            SetDetectorTest(false);
                                        }
                                        else SetDetectorTest(false, false);
                                        break;
                                    case (byte)DetectorTestConsoleMessageV3.UNREST_IN_AREA_2:
                                        if (MessageBox.Show(String.Format(PcConfig.Instance.GetString("stop_detectortest_console_x_y"), packet.Body[2], GetDetectorTestValue(selection, zones_groups)), PcConfig.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                                        {
                                            SetDetectorTest(false);
                                        }
                                        else SetDetectorTest(false, false);
                                        break;
                                }
                            }

                            break;
                        }

                    #endregion
                    #region *** AllDetectorsTestResultsV3

                    // Status list for one zone: Body[0] is the zone, Body[1..2] the entry count,
                    // then three bytes per entry: two address bytes and a flag byte with bit 0 for
                    // out of service and bit 1 for in alarm. Entry i = 1 reads Body[6], Body[7]
                    // and Body[8]. Only not-tested detectors are updated, and these flags decide
                    // which report section they land in.
                    case (byte)PcConfigV3Code.CODE_ALL_DET_TEST_RESULTS:
                        {
                            if (!mStarted) break;
                            for (int i = 0; i < Utils.MergeValue(packet.Body[1], packet.Body[2]); i++)
                            {
                                result = mResultNotTested.FirstOrDefault(d => d.Detector.Address == Utils.MergeValue(packet.Body[3 + i * 3], packet.Body[4 + i * 3]) && d.Detector.Zone == packet.Body[0]);
                                if (result != null)
                                {
                                    result.OutService = Utils.CheckBit(packet.Body[5 + i * 3], 0);
                                    result.InAlarm = Utils.CheckBit(packet.Body[5 + i * 3], 1);
                                }
                            }
                            break;
                        }

                    #endregion
                    #region *** Reply: AskDetector*

                    // Analog reply for a range of addresses: Body[0..1] is the first address,
                    // Body[2..3] the last address (inclusive), Body[4] the zone, then three bytes
                    // per address starting at Body[5]. The value is the first byte and the level
                    // is the low three bits of the second.
                    case (byte)PcConfigV3Code.CODE_AN_VAL:
                        {
                            int block = 0;
                            PcConfig.Instance.Serial.Send(PcConfigV3.Ack(packet.Source, packet.Destination, packet.Code));
                            if (mStarted)
                            {
                                for (int detector = Utils.MergeValue(packet.Body[0], packet.Body[1]); detector <= Utils.MergeValue(packet.Body[2], packet.Body[3]); detector++)
                                {
                                    result = mResultNotTested.FirstOrDefault(d => d.Detector.Address == detector && d.Detector.Zone == packet.Body[4]);
                                    if (result == null)
                                    {
                                        result = mResultTested.FirstOrDefault(d => d.Detector.Address == detector && d.Detector.Zone == packet.Body[4]);
                                    }
                                    if (result != null)
                                    {
                                        // Only detectors still selected in either list get values,
                                        // so replies arriving after deselection are dropped.
                                        if (lbNotTested.SelectedItems.Cast<DetectorTestResult>().ToList().Contains(result) || lbTested.SelectedItems.Cast<DetectorTestResult>().ToList().Contains(result))
                                        {
                                            int analogValue = packet.Body[5 + block * 3];
                                            AnalogLevelV3 analogLevel = (AnalogLevelV3)(packet.Body[6 + block * 3] & 0x07);
                                            result.AnalogAskValue = analogValue;
                                            result.AnalogAskLevel = analogLevel;
                                        }
                                    }
                                    // block advances for every address in the range, found or not,
                                    // so the byte offsets stay aligned. For a range of 10 to 12,
                                    // the values are read at Body[5], Body[8] and Body[11].
                                    block++;
                                }
                            }
                            // Each reply releases the next queued analog request, so requests go
                            // out one after another, each following the previous reply.
                            AskNextAnalog();
                            break;
                        }

                    #endregion
                }
                break;

            #endregion
        }
    }

    #endregion

    #region Methodes (own)

    /// <summary>
    /// Runs every 10 s while analog polling is on. It posts to the UI thread because the refill
    /// reads the list boxes' selections.
    /// </summary>
    private void MTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
        mContext.Post((object? o) =>
        {
            FillAskDetectorAnalog();
        }, null);
    }

    /// <summary>
    /// Nothing is sent while the serial layer still has packets pending. On each idle tick the
    /// start/stop button is re-evaluated. When connected, the head of the queue is sent with its
    /// own extra value and removed. When disconnected, TimeOutCallBack runs at once and clears the
    /// queue. With the queue empty, the timer stops itself.
    /// </summary>
    private void MTimerCommunication_Elapsed(object sender, ElapsedEventArgs e)
    {
        mContext.Post((object? o) =>
        {
            if (PcConfig.Instance.Serial.PacketCount == 0)
            {
                CheckStartStopEnabled();
                if (mCentralCommunication.Count > 0)
                {
                    if (PcConfig.Instance.Connected)
                    {
                        var item = mCentralCommunication[0];
                        PcConfig.Instance.Serial.Send(item.Item1, 5, item.Item2, TimeOutCallBack, RetryCallBack);
                        mCentralCommunication.RemoveAt(0);
                    }
                    else TimeOutCallBack([]);
                }
                else mTimerCommunication.Stop();
            }
        }, null);
    }

    /// <summary>
    /// Closing is refused outright while a test runs. Otherwise, with unsaved tested results,
    /// Cancel keeps the window open, Yes opens the export dialog before closing, and No closes
    /// without exporting.
    /// </summary>
    private void WindowDetectorTest_Closing(object? sender, CancelEventArgs e)
    {
        if (mStarted)
        {
            MessageBox.Show(PcConfig.Instance.GetString("error_detectortest_busy"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            e.Cancel = true;
            return;
        }
        if (mResultTested.Count > 0 && !mSaved)
        {
            MessageBoxResult answer = MessageBox.Show(PcConfig.Instance.GetString("warning_detectortest_report"), PcConfig.Instance.GetString("warning"), MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            if (answer == MessageBoxResult.Cancel)
            {
                e.Cancel = true;
            }
            else if (answer == MessageBoxResult.Yes)
            {
                SaveResults();
            }
            // The communication timer is stopped only on this path, and only when the close goes
            // ahead.
            if (!e.Cancel) mTimerCommunication.Stop();
        }
    }

    /// <summary>
    /// Sends at most one queued analog request, with TimeOutCallBackAnalog and RetryCallBack as
    /// callbacks. An empty queue ends the chain until FillAskDetectorAnalog refills it.
    /// </summary>
    private void AskNextAnalog()
    {
        mMutex.WaitOne();
        if (mAskAnalog.Count > 0)
        {
            PcConfig.Instance.Serial.Send(mAskAnalog.Dequeue(), 3, 1, TimeOutCallBackAnalog, RetryCallBack);
        }
        mMutex.ReleaseMutex();
    }

    /// <summary>
    /// Sets Visible on every not-tested detector: true only when it appears in the list passed by
    /// the filter control.
    /// </summary>
    private void CallBackFilter(List<DetectorTestResult> detectors)
    {
        foreach (DetectorTestResult result in mResultNotTested)
        {
            result.Visible = detectors.Contains(result);
        }
    }
    private void CallBackFilterTested(List<DetectorTestResult> detectors)
    {
        foreach (DetectorTestResult result in mResultTested)
        {
            result.Visible = detectors.Contains(result);
        }
    }

    /// <summary>
    /// Enabled only with at least one zone or group checked and no queued central packets, so a
    /// second start or stop cannot be issued while one is still being sent.
    /// </summary>
    private void CheckStartStopEnabled()
    {
        btnStartStop.IsEnabled = mSettings.Count(v => v.Selected) > 0 && mCentralCommunication.Count == 0;
    }

    /// <summary>
    /// Re-evaluated only when no analog requests are queued. The option stays usable while a test
    /// runs and at most 20 detectors are selected across both lists; for example, 15 plus 6 gives
    /// 21, which disables and unchecks it.
    /// </summary>
    private void CheckAnalogEnabled()
    {
        if (mAskAnalog.Count == 0)
        {
            int amount = lbNotTested.SelectedItems.Count + lbTested.SelectedItems.Count;
            cbAskAnalog.IsEnabled = amount <= 20 && mStarted;
            if (!mStarted || amount > 20) cbAskAnalog.IsChecked = false;
        }
    }

    /// <summary>
    /// Looks the detector up in the configuration by address and zone. Controls fire only when both
    /// its group entry and its type entry in mControls are enabled, and then the group's selected
    /// lines are passed to SetActive. A missing detector, group or type entry does nothing.
    /// </summary>
    private void DoDetectorControl(int detector, int zone)
    {
        Detector? dPar = PcConfig.Instance.Parameters.Detectors.FirstOrDefault(d => d.Address == detector && d.Zone == zone);
        if (dPar != null)
        {
            var group = mControls.Groups.FirstOrDefault(g => g.Group.Number == dPar.Group);
            if (group != null && group.Enable)
            {
                var type = mControls.Types.FirstOrDefault(c => c.DetectorType == dPar.Type.Image);
                if (type != null && type.Enable)
                {
                    mControls.SetActive(true, group.Lines.FindAll(l => l.Selected));
                }
            }
        }
    }

    /// <summary>
    /// Builds one live analog request per detector selected in either list, but only when the queue
    /// is empty and a test runs, so a running chain is not duplicated. Reply codes are replaced
    /// with CODE_AN_VAL alone, the code whose handler continues the chain. The mutex is released
    /// before AskNextAnalog, which takes it itself.
    /// </summary>
    private void FillAskDetectorAnalog()
    {
        mMutex.WaitOne();
        if (mAskAnalog.Count == 0 && mStarted)
        {
            List<DetectorTestResult> items = [];
            items.AddRange(lbNotTested.SelectedItems.Cast<DetectorTestResult>().ToList());
            items.AddRange(lbTested.SelectedItems.Cast<DetectorTestResult>().ToList());

            foreach (DetectorTestResult result in items)
            {
                SendValue packet = PcConfigV3.AskAnalogLive(PcConfig.Instance.CentralSelected, (byte)result.Detector.Zone, (byte)result.Detector.Address);
                packet.ReplyCodes.Clear();
                packet.ReplyCodes.Add((byte)PcConfigV3Code.CODE_AN_VAL);
                mAskAnalog.Enqueue(packet);
            }
        }
        mMutex.ReleaseMutex();
        AskNextAnalog();
    }

    private void RetryCallBack(List<byte> packet)
    {
    }

    /// <summary>
    /// Appends printable rows for collection to elements in the chosen grouping. Zone and group
    /// modes add an underlined heading per distinct zone or group, in ascending order, followed by
    /// its detectors. A zone or group absent from the configuration is skipped together with its
    /// detectors. Headings get height_title so the page splitter counts their height.
    /// </summary>
    private void SaveResultCollection(List<FrameworkElement> elements, List<DetectorTestResult> collection, GroupingDetectorTest grouping, int height_line, int height_title, bool timestamp, bool show_order = false)
    {
        switch (grouping)
        {
            case GroupingDetectorTest.NONE:
                {
                    foreach (DetectorTestResult result in collection)
                    {
                        elements.Add(GetPrintResult(result, height_line, timestamp, show_order));
                    }

                    break;
                }
            case GroupingDetectorTest.ZONE:
                {
                    List<int> zones = [.. collection.Select(rt => rt.Detector.Zone).Distinct()];
                    foreach (int zone in zones.OrderBy(z => z))
                    {
                        Zone? z_par = PcConfig.Instance.Parameters.Zones.FirstOrDefault(z => z.Address == zone);
                        if (z_par == null) continue;
                        TextBlock zone_name = new()
                        {
                            Text = z_par.NumberName,
                            Height = height_title,
                            TextDecorations = TextDecorations.Underline,
                            FontSize = 15.0,
                        };
                        elements.Add(zone_name);
                        foreach (DetectorTestResult result in collection.Where(rt => rt.Detector.Zone == zone))
                        {
                            elements.Add(GetPrintResult(result, height_line, timestamp, show_order));
                        }
                    }

                    break;
                }
            case GroupingDetectorTest.GROUP:
                {
                    List<int> groups = [.. collection.Select(rt => rt.Detector.Group).Distinct()];
                    foreach (int group in groups.OrderBy(g => g))
                    {
                        Group? g_par = PcConfig.Instance.Parameters.Groups.FirstOrDefault(g => g.Number == group);
                        if (g_par == null) continue;
                        TextBlock group_name = new()
                        {
                            Text = g_par.FullName,
                            Height = height_title,
                            TextDecorations = TextDecorations.Underline,
                            FontSize = 15,
                        };
                        elements.Add(group_name);
                        foreach (DetectorTestResult result in collection.Where(rt => rt.Detector.Group == group))
                        {
                            elements.Add(GetPrintResult(result, height_line, timestamp, show_order));
                        }
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Print callback for the export dialog. It works on copies of both lists, so sorting here does
    /// not reorder the live list boxes. SEQUENCE sorts only the tested copy by OrderNumber.
    /// ZONE_ADDRESS sorts both copies by zone and then address, and is the only mode that prints
    /// order numbers.
    /// </summary>
    private void SaveResultFunction(bool timestamp, SelectionDetectorTest selection, GroupingDetectorTest grouping, SortingDetectorTest sorting)
    {
        try
        {
            List<UIElement> pages = [];
            List<FrameworkElement> items = [];

            List<DetectorTestResult> tested = [.. mResultTested];
            List<DetectorTestResult> notTested = [.. mResultNotTested];

            bool showTested = selection == SelectionDetectorTest.COMPLETE || selection == SelectionDetectorTest.TESTED;
            bool showNotTested = selection == SelectionDetectorTest.COMPLETE || selection == SelectionDetectorTest.UNTESTED;
            bool showOrder = sorting == SortingDetectorTest.ZONE_ADDRESS;

            const int HEIGHT = 40;
            const int HEIGHTLINE = 25;

            switch (sorting)
            {
                case SortingDetectorTest.SEQUENCE:
                    tested.Sort((x, y) => x.OrderNumber.CompareTo(y.OrderNumber));
                    break;
                case SortingDetectorTest.ZONE_ADDRESS:
                    tested.Sort((x, y) =>
                    {
                        int c = x.Detector.Zone.CompareTo(y.Detector.Zone);
                        if (c == 0) return x.Detector.Address.CompareTo(y.Detector.Address);
                        return c;
                    });
                    notTested.Sort((x, y) =>
                    {
                        int c = x.Detector.Zone.CompareTo(y.Detector.Zone);
                        if (c == 0) return x.Detector.Address.CompareTo(y.Detector.Address);
                        return c;
                    });
                    break;
            }

            if (showTested)
            {
                // Heading counts are tested over total; for example, 7 tested out of 10 included
                // detectors prints [7/10].
                TextBlock tested_text = new()
                {
                    Text = string.Format("{0} [{1}/{2}]", PcConfig.Instance.GetString("detectors_tested"), tested.Count, notTested.Count + tested.Count),
                    Height = HEIGHT,
                    FontWeight = FontWeights.DemiBold,
                    FontSize = 20,
                };
                items.Add(tested_text);
                SaveResultCollection(items, tested, grouping, HEIGHTLINE, HEIGHT, timestamp, showOrder);
            }

            if (showNotTested)
            {
                TextBlock notTested_text = new()
                {
                    Text = string.Format("{0} [{1}/{2}]", PcConfig.Instance.GetString("detectors_not_tested"), notTested.Count, notTested.Count + tested.Count),
                    Height = HEIGHT,
                    FontWeight = FontWeights.DemiBold,
                    FontSize = 20,
                };
                items.Add(notTested_text);

                // Not-tested detectors are split into three sections: those neither out of service
                // nor in alarm, then those out of service, then those already in alarm. A detector
                // with both flags appears in both of the last two sections. Order numbers are
                // never printed for these sections.
                if (notTested.Any(d => !d.OutService && !d.InAlarm))
                {
                    SaveResultCollection(items, notTested.FindAll(d => !d.OutService && !d.InAlarm), grouping, HEIGHTLINE, HEIGHT, timestamp);
                }
                if (notTested.Any(d => d.OutService))
                {
                    TextBlock notTested_OutService = new()
                    {
                        Text = string.Format("{0} [{1}]", PcConfig.Instance.GetString("detectors_not_tested"), PcConfig.Instance.GetString("out_service")),
                        Height = HEIGHTLINE,
                        FontSize = 17,
                        FontStyle = FontStyles.Italic,
                    };
                    items.Add(notTested_OutService);
                    SaveResultCollection(items, notTested.FindAll(d => d.OutService), grouping, HEIGHTLINE, HEIGHT, timestamp);
                }
                if (notTested.Any(d => d.InAlarm))
                {
                    TextBlock notTested_InAlarm = new()
                    {
                        Text = string.Format("{0} [{1}]", PcConfig.Instance.GetString("detectors_not_tested"), PcConfig.Instance.GetString("already_in_alarm")),
                        Height = HEIGHTLINE,
                        FontSize = 17,
                        FontStyle = FontStyles.Italic,
                    };
                    items.Add(notTested_InAlarm);
                    SaveResultCollection(items, notTested.FindAll(d => d.InAlarm), grouping, HEIGHTLINE, HEIGHT, timestamp);
                }
            }

            // Each outer pass builds one page StackPanel from the front of items, using the
            // heights set by HEIGHT, HEIGHTLINE and GetPrintResult.
            while (items.Count > 0)
            {
                double height = 0;
                bool break_out = false;
                StackPanel page = new();
                // Items are placed on a page while the total height stays under 890. An item that
                // does not fit starts a new page. An item taller than 890 on its own is placed
                // alone on an empty page.
                while (!break_out && items.Count > 0)
                {
                    if (items[0].Height + height < 890.0 || page.Children.Count == 0)
                    {
                        height += items[0].Height;
                        page.Children.Add(items[0]);
                        items.RemoveAt(0);
                    }
                    else break;
                }
                pages.Add(page);
            }
            // mSaved is set before PrintDocument is called, so it is already true if that call
            // throws and the CSV path runs.
            mSaved = true;
            PcConfig.Instance.PrintDocument(PcConfig.Instance.GetString("detectortest"), pages);
        }
        catch (Exception ex)
        {
            // If building or printing fails, the error and its stack traces are shown, and the raw
            // results are then saved as CSV instead.
            MessageBox.Show($"{ex.Message}{Environment.NewLine}SEND THIS SCREEN AND SAVED CSV TO WELDENIX BV{Environment.NewLine}{ex.StackTrace}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            if (ex.InnerException != null) MessageBox.Show($"{ex.InnerException.Message}{Environment.NewLine}{ex.InnerException.StackTrace}", "Error Inner", MessageBoxButton.OK, MessageBoxImage.Error);

            SaveFileDialog dlg = new()
            {
                DefaultExt = ".csv",
                AddExtension = true,
                Filter = "CSV (.csv)|*.csv"
            };
            bool finished = false;
            // The save dialog is shown again until the user picks a file, so cancelling does not
            // skip the CSV.
            while (!finished)
            {
                if (dlg.ShowDialog() == true)
                {
                    using StreamWriter sw = new(dlg.OpenFile(), System.Text.Encoding.UTF8);
                    StringBuilder sb = new();
                    sw.WriteLine(PcConfig.Instance.GetString("detectors_not_tested"));
                    foreach (var result in mResultNotTested)
                    {
                        sb.Clear();
                        // Each row holds the zone name and the group name, then, for every
                        // recorded level, its time as hh:mm:ss followed by the level text, all
                        // separated by semicolons. Tested rows add the order number after the
                        // group.
                        sb.AppendFormat("{0};{1};", result.Detector.ZoneNumberName, result.Group.FullName);
                        foreach (var level in result.Results)
                        {
                            sb.AppendFormat("{0:00}:{1:00}:{2:00} : {3};", level.Item1.Hour, level.Item1.Minute, level.Item1.Second, LevelTextConvertor.ConvertLevelToText(level.Item2));
                        }
                        sw.WriteLine(sb.ToString());
                    }
                    sw.WriteLine(PcConfig.Instance.GetString("detectors_tested"));
                    foreach (var result in mResultTested)
                    {
                        sb.Clear();
                        sb.AppendFormat("{0};{1};{2};", result.Detector.ZoneNumberName, result.Group.FullName, result.OrderNumber);
                        foreach (var level in result.Results)
                        {
                            sb.AppendFormat("{0:00}:{1:00}:{2:00} : {3};", level.Item1.Hour, level.Item1.Minute, level.Item1.Second, LevelTextConvertor.ConvertLevelToText(level.Item2));
                        }
                        sw.WriteLine(sb.ToString());
                    }
                    sw.Close();
                    finished = true;
                }
            }
        }
    }

    private void SaveResults()
    {
        WindowDetectorTestExport dialog = new(SaveResultFunction)
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };
        dialog.ShowDialog();
    }

    private void SetDetectorTest(bool on, bool send_packets = true)
    {
        // Throws if the combo has no selection. The selected values are zone addresses or group
        // numbers depending on the mode. With none checked, the method does nothing at all.
        DetectortestSelectionV3 selection = ((cbSelection.SelectedItem as NameValue<DetectortestSelectionV3>) ?? throw (new Exception())).Value;
        List<int> selected = mSettings.ToList().FindAll(v => v.Selected).Select(val => val.Value).ToList();
        if (selected.Count > 0)
        {
            if (on)
            {
                // Before a new run wipes both lists, unsaved tested results may be exported.
                if (!mSaved && mResultTested.Count > 0)
                {
                    if (MessageBox.Show(PcConfig.Instance.GetString("warning_detectortest_report_start"), PcConfig.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        SaveResults();
                    }
                }
                mSaved = false;
                mOrderNumber = 0;
                mResultNotTested.Clear();
                mResultTested.Clear();

                // Only active detectors are included, except those whose type carries the
                // SYSTEM_VIRTUAL_ZONE or DEDEKTOR_CASPER control module or has type code 98304. A
                // detector whose group is not in the configuration is also left out.
                foreach (Detector detector in PcConfig.Instance.Parameters.Detectors.FindAll(d => d.Active && !d.Type.ControlModulesV3.Contains(ControlModuleV3.SYSTEM_VIRTUAL_ZONE) && !d.Type.ControlModulesV3.Contains(ControlModuleV3.DEDEKTOR_CASPER) && d.Type.TypeCode != 98304))
                {
                    bool found = false;
                    switch (selection)
                    {
                        case DetectortestSelectionV3.ZONE:
                            found = selected.Contains(detector.Zone);
                            break;
                        case DetectortestSelectionV3.GROUP:
                            found = selected.Contains(detector.Group);
                            break;
                    }
                    if (found)
                    {
                        Group? group = PcConfig.Instance.Parameters.Groups.FirstOrDefault(gr => gr.Number == detector.Group);
                        if (group != null) mResultNotTested.Add(new DetectorTestResult(detector, group));
                    }
                }

                // Zones 1 to 16 are scanned, and a status request is queued for each zone that has
                // an included detector. These go out before the start packet because the queue is
                // sent in order.
                for (int zone = 1; zone <= 16; zone++)
                {
                    if (mResultNotTested.Any(v => v.Detector.Zone == zone))
                    {
                        mCentralCommunication.Add(new Tuple<SendValue, int>(PcConfigV3.AskZoneStatus(PcConfig.Instance.CentralSelected, (byte)zone), 1));
                    }
                }
                mCentralCommunication.Add(new Tuple<SendValue, int>(PcConfigV3.SetDetectorTest(PcConfig.Instance.CentralSelected, on, selection, selected), 3));
            }
            else
            {
                bool force = false;
                // Stopping while detectors are still at fault, fire or maximum level, or while
                // tested detectors carry the stop-alarm flag, asks the user. Yes sends the stop
                // with force set. No returns before anything changes, leaving the test running.
                if (mResultNotTested.Any(v => v.Level == AnalogLevelV3.CHECK_FAULT || v.Level == AnalogLevelV3.CHECK_FIRE_ACTIVE || v.Level == AnalogLevelV3.CHECK_MAX_LEVEL) || mResultTested.Any(v => v.Level == AnalogLevelV3.CHECK_FAULT || v.Level == AnalogLevelV3.CHECK_FIRE_ACTIVE || v.Level == AnalogLevelV3.CHECK_MAX_LEVEL) || mResultTested.Any(v => v.StopAlarm))
                {
                    if (MessageBox.Show(PcConfig.Instance.GetString("error_detectortest_unfinished"), PcConfig.Instance.GetString("error"), MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.Yes)
                    {
                        force = true;
                    }
                    else return;
                }
                // Stop-alarm flags are cleared locally whether or not a packet is sent.
                foreach (DetectorTestResult result in mResultTested.ToList().FindAll(v => v.StopAlarm))
                {
                    result.StopAlarm = false;
                }
                if (send_packets)
                {
                    mCentralCommunication.Add(new Tuple<SendValue, int>(PcConfigV3.SetDetectorTest(PcConfig.Instance.CentralSelected, on, selection, selected, force), 3));
                }
            }

            // mStarted follows the request right away, before the central has answered; if sending
            // times out, TimeOutCallBack turns it back off. Analog polling is stopped on both
            // start and stop.
            mTimerCommunication.Start();

            mStarted = on;
            mTimer.Stop();
            btnExportTxt.IsEnabled = !mStarted;

            CheckAnalogEnabled();
            SetDetectorTestGui();
        }
    }

    /// <summary>
    /// Locks the selection controls and export while a test runs, and refreshes all texts so the
    /// start/stop caption matches mStarted.
    /// </summary>
    private void SetDetectorTestGui()
    {
        cbSelection.IsEnabled = !mStarted;
        lbItems.IsEnabled = !mStarted;
        btnExportTxt.IsEnabled = !mStarted;
        LanguageChanged(this);
    }
    /// <summary>
    /// Called on a send timeout and when the link is down. It drops all queued packets. If mStarted
    /// is true, the start is reported as failed and mStarted is cleared; otherwise the stop is
    /// reported as failed.
    /// </summary>
    private void TimeOutCallBack(List<byte> packet)
    {
        mCentralCommunication.Clear();
        if (mStarted)
        {
            mStarted = false;
            SetDetectorTestGui();
            MessageBox.Show(PcConfig.Instance.GetString("error_action_failed"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else MessageBox.Show(PcConfig.Instance.GetString("error_detectortest_stop"), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
    }

    private void TimeOutCallBackAnalog(List<byte> packet)
    {
    }

    /// <summary>
    /// Builds the zone or group list appended to the stop prompt: two line breaks, a heading, then
    /// one line per value with its configured name. An unknown value is written as the number, the
    /// localized word and the number again; for example, an unconfigured zone 5 gives 5, the word,
    /// 5. Any other mode gives an empty string.
    /// </summary>
    private string GetDetectorTestValue(DetectortestSelectionV3 selection, List<int> values)
    {
        StringBuilder sb = new();
        switch (selection)
        {
            case DetectortestSelectionV3.ZONE:
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.AppendFormat("{0} :", PcConfig.Instance.GetString("zone"));
                foreach (var val in values)
                {
                    sb.Append(Environment.NewLine);
                    var zone = PcConfig.Instance.Parameters.Zones.FirstOrDefault(z => z.Address == val);
                    if (zone != null)
                    {
                        sb.AppendFormat(" - {0}", zone.NumberName);
                    }
                    else sb.AppendFormat("{0} {1} {0}", val, PcConfig.Instance.GetString("zone"));
                }
                sb.Append(Environment.NewLine);
                break;
            case DetectortestSelectionV3.GROUP:
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.AppendFormat("{0} :", PcConfig.Instance.GetString("group"));
                foreach (var val in values)
                {
                    sb.Append(Environment.NewLine);
                    var group = PcConfig.Instance.Parameters.Groups.FirstOrDefault(g => g.Number == val);
                    if (group != null)
                    {
                        sb.AppendFormat(" - {0}", group.FullName);
                    }
                    else sb.AppendFormat("{0} {1} {0}", val, PcConfig.Instance.GetString("group"));
                }
                sb.Append(Environment.NewLine);
                break;
        }
        return sb.ToString();
    }

    /// <summary>
    /// Builds one printable row: order number (width 25, only with show_order), type image, type
    /// name (width 200), zone and group (width 350), and one line per recorded level, with or
    /// without hh:mm:ss. The row is at least two lines high: with height_line 25, one or two levels
    /// give 50 and four give 100.
    /// </summary>
    private StackPanel GetPrintResult(DetectorTestResult result, int height_line, bool timestamp, bool show_order)
    {
        StackPanel stack = new()
        {
            Orientation = Orientation.Horizontal,
            Height = result.Results.Count < 3 ? height_line * 2 : height_line * result.Results.Count,
        };
        if (show_order)
        {
            TextBlock tborder = new()
            {
                Width = 25,
                Text = result.OrderNumberGUI,
                VerticalAlignment = VerticalAlignment.Top,
                TextAlignment = TextAlignment.Right,
            };
            stack.Children.Add(tborder);
        }

        Image type_image = new()
        {
            Margin = new Thickness(5, 2, 5, 5),
            Height = 14,
            Source = DetectorTypeConvertor.GetImageFromType(result.Detector.Type.Image),
            VerticalAlignment = VerticalAlignment.Top,
        };
        RenderOptions.SetBitmapScalingMode(type_image, BitmapScalingMode.HighQuality);
        TextBlock detector_type = new()
        {
            Width = 200,
            Text = result.Detector.Type.Name,
            VerticalAlignment = VerticalAlignment.Top,
        };
        StackPanel detectorinfo = new()
        {
            Width = 350,
            VerticalAlignment = VerticalAlignment.Top,
        };
        TextBlock zone_Number = new()
        {
            Text = result.Detector.ZoneNumberName,
            VerticalAlignment = VerticalAlignment.Center,
        };
        TextBlock group = new()
        {
            Text = result.Group.FullName,
            VerticalAlignment = VerticalAlignment.Center,
        };
        detectorinfo.Children.Add(zone_Number);
        detectorinfo.Children.Add(group);
        StackPanel levels = new()
        {
            VerticalAlignment = VerticalAlignment.Top
        };
        foreach (var result_item in result.Results)
        {
            TextBlock level = new();
            if (timestamp)
            {
                level.Text = string.Format("{0:00}:{1:00}:{2:00} : {3}", result_item.Item1.Hour, result_item.Item1.Minute, result_item.Item1.Second, LevelTextConvertor.ConvertLevelToText(result_item.Item2));
            }
            else
            {
                level.Text = string.Format("{0}", LevelTextConvertor.ConvertLevelToText(result_item.Item2));
            }
            level.VerticalAlignment = VerticalAlignment.Center;
            levels.Children.Add(level);
        }
        stack.Children.Add(type_image);
        stack.Children.Add(detector_type);
        stack.Children.Add(detectorinfo);
        stack.Children.Add(levels);
        return stack;
    }

    /// <summary>
    /// Returns a new list holding the current not-tested detectors for ucFilter, so the filter does
    /// not hold the bound collection itself.
    /// </summary>
    private List<DetectorTestResult> GetDetectors()
    {
        List<DetectorTestResult> items = [];
        foreach (DetectorTestResult result in mResultNotTested)
        {
            items.Add(result);
        }

        return items;
    }
    private List<DetectorTestResult> GetDetectorsTested()
    {
        List<DetectorTestResult> items = [];
        foreach (DetectorTestResult result in mResultTested)
        {
            items.Add(result);
        }

        return items;
    }

    #endregion

    #region Events (GUI)

    /// <summary>
    /// Rebuilds the checklist from configured zones (by address) or groups (by number). Clearing
    /// mSettings drops every earlier check.
    /// </summary>
    private void cbSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        mSettings.Clear();
        if (cbSelection.SelectedItem != null)
        {
            NameValue<DetectortestSelectionV3>? value = cbSelection.SelectedItem as NameValue<DetectortestSelectionV3>;
            switch (value!.Value)
            {
                case DetectortestSelectionV3.ZONE:
                    foreach (Zone zone in PcConfig.Instance.Parameters.Zones)
                    {
                        mSettings.Add(new DetectorTestValue(zone.Address, zone.Name));
                    }
                    break;
                case DetectortestSelectionV3.GROUP:
                    foreach (Group group in PcConfig.Instance.Parameters.Groups)
                    {
                        mSettings.Add(new DetectorTestValue(group.Number, group.Name));
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Refuses a check when more than 32 entries are already marked selected. Otherwise it copies
    /// the checkbox state into the bound item and re-evaluates the start/stop button.
    /// </summary>
    private void CheckBox_Changed(object? sender, RoutedEventArgs e)
    {
        CheckBox checkbox = (sender as CheckBox) ?? throw (new Exception());
        if (checkbox.IsChecked == true)
        {
            if (mSettings.Count(v => v.Selected) > 32)
            {
                MessageBox.Show(string.Format(PcConfig.Instance.GetString("error_maximum_selection_detectortest_x"), 32), PcConfig.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                checkbox.IsChecked = false;
                return;
            }
        }
        DetectorTestValue item = ((checkbox.DataContext as DetectorTestValue) ?? throw (new Exception()));
        item.Selected = checkbox.IsChecked.GetValueOrDefault();
        CheckStartStopEnabled();
    }

    /// <summary>
    /// Builds the controls model from the configured groups and detector types the first time only.
    /// The dialog receives mControls; when it is confirmed, its Controls replace mControls and
    /// their timer is initialised. DoDetectorControl reads this model during a test.
    /// </summary>
    private void btnControls_Click(object sender, RoutedEventArgs e)
    {
        if (!mControls.Init)
        {
            foreach (Group group in PcConfig.Instance.Parameters.Groups)
            {
                mControls.Groups.Add(new DetectorTestControlsGroup(group));
            }
            foreach (var type in PcConfig.Instance.Parameters.GetDetectorGeneralTypes())
            {
                mControls.Types.Add(new DetectorTestControlType(type));
            }
            mControls.InitAll();
        }
        var dialog = new WindowDetectorTestControls(mControls)
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };
        if (dialog.ShowDialog() == true)
        {
            mControls = dialog.Controls;
            mControls.InitTimer();
        }
    }

    /// <summary>
    /// Toggles between start and stop based on mStarted.
    /// </summary>
    private void btnStartStop_Click(object sender, RoutedEventArgs e)
    {
        SetDetectorTest(!mStarted);
    }

    /// <summary>
    /// Does nothing unless a test runs. The queue is emptied first under the mutex. Turning the
    /// option on starts the 10 s timer and fills the queue at once. Turning it off resets every
    /// detector's analog fields to null and int.MaxValue, the markers that make alarm reports skip
    /// updating them.
    /// </summary>
    private void cbAskAnalog_Checked(object sender, RoutedEventArgs e)
    {
        if (mStarted)
        {
            bool on = cbAskAnalog.IsChecked.GetValueOrDefault();
            mMutex.WaitOne();
            mAskAnalog.Clear();
            mMutex.ReleaseMutex();
            if (on)
            {
                mTimer.Start();
                FillAskDetectorAnalog();
            }
            else
            {
                List<DetectorTestResult> items = [];
                items.AddRange(mResultNotTested);
                items.AddRange(mResultTested);

                foreach (DetectorTestResult result in items)
                {
                    result.AnalogAskLevel = null;
                    result.AnalogAskValue = int.MaxValue;
                }
                mTimer.Stop();
            }
        }
    }

    private void btnExportTxt_Click(object sender, RoutedEventArgs e)
    {
        SaveResults();
    }

    /// <summary>
    /// Re-checks the 20-detector limit and resets the analog fields of deselected detectors to the
    /// "not asked" markers, so they stop showing and stop receiving live values.
    /// </summary>
    private void lbDetector_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        CheckAnalogEnabled();
        foreach (DetectorTestResult item in e.RemovedItems.Cast<DetectorTestResult>())
        {
            item.AnalogAskLevel = null;
            item.AnalogAskValue = int.MaxValue;
        }
    }

    #endregion
}
