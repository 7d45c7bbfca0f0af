/*
 * Tracks the test state of one control line and of each of its relays for a GUI row, and sends
 * test commands through the serial link of the PcConfig singleton. ExecuteLine starts or stops the
 * whole line and marks every relay whose value is set. SetRelayActive switches one relay and sends
 * a single-relay packet. ExecuteLineForceStop clears every flag locally without sending anything.
 * Changes are reported through mCallBack, and line-level changes also go to the optional
 * CallBackDetail.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Parameters;
using Colors = System.Windows.Media.Colors;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace MD2400v3.Data.Gui
{
    public class DriverLineTestData : INotifyPropertyChanged
    {
        private bool mSelected, mExecuteLine;
        /// <summary>
        /// Holds one flag per entry in Line.Values, filled by the constructor; the index is the
        /// relay number minus one.
        /// </summary>
        private readonly List<bool> mRelayExecute = new List<bool>();
        private readonly Action mCallBack;

        /// <summary>
        /// True while the whole line or any single relay is under test.
        /// </summary>
        public bool Executing => mExecuteLine || mRelayExecute.Contains(true);

        /// <summary>
        /// Any assigned value clears every flag; unlike ExecuteLine, no serial command is sent.
        /// </summary>
        public bool ExecuteLineForceStop
        {
            set
            {
                mExecuteLine = false;

                for (var count = 0; count < mRelayExecute.Count; count++)
                    mRelayExecute[count] = false;

                OnPropertyChanged(nameof(ExecuteLine));
                OnPropertyChanged(nameof(StartText));
                OnPropertyChanged(nameof(StartColor));

                mCallBack.Invoke();
                CallBackDetail?.Invoke();
            }
        }

        public string ModuleName => Parameters.GetModuleName(Line.Central, Line.Module, Line.Zone, Line.Address, true);

        public string StartText => Singleton<PcConfig>.Instance.GetString(mExecuteLine ? "stop" : "start");

        public SolidColorBrush StartColor => new SolidColorBrush(mExecuteLine ? Colors.Tomato : Colors.LightGray);
        public bool Selected
        {
            get => mSelected;
            set
            {
                mSelected = value;
                OnPropertyChanged();
            }
        }

        public bool ExecuteLine
        {
            get => mExecuteLine;
            set
            {
                // A command is sent only on a real change, but the notifications and callbacks
                // below run on every assignment.
                if (mExecuteLine != value)
                {
                    mExecuteLine = value;

                    // Relays marked CONTROL_RELAY_NOT_SET keep their flag. When starting, a relay
                    // already active on its own is first switched off. For example, with index 2
                    // active and value true, SetRelayActive(3, false) sends an off packet, then
                    // the flag becomes true again as part of the line test.
                    for (var count = 0; count < mRelayExecute.Count; count++)
                        if (Line.Values[count] != ControlRelayValueV3.CONTROL_RELAY_NOT_SET)
                        {
                            if (mRelayExecute[count])
                            {
                                if (value) SetRelayActive(count + 1, false);
                            }

                            mRelayExecute[count] = value;
                        }

                    // Line.Packet(0) together with value starts or stops the whole line on the
                    // selected central.
                    Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.TestControlLine(
                        Singleton<PcConfig>.Instance.CentralSelected, value, Line.Packet(0), 0));
                }

                OnPropertyChanged();
                OnPropertyChanged(nameof(StartText));
                OnPropertyChanged(nameof(StartColor));

                mCallBack.Invoke();
                CallBackDetail?.Invoke();
            }
        }

        public ControlLine Line { get; }

        public Parameters.Parameters Parameters { get; }

        public Action CallBackDetail { get; set; }
        public DriverLineTestData(ControlLine line, Parameters.Parameters parameter, Action callBack)
        {
            Line = line;
            Parameters = parameter;
            CallBackDetail = null;
            mCallBack = callBack;

            mSelected = false;
            mExecuteLine = false;

            for (var count = 0; count < line.Values.Count; count++)
                mRelayExecute.Add(false);
        }

        /// <summary>
        /// relay is 1-based; 0 or a number above Values.Count fails on the list index. This method
        /// raises no PropertyChanged and does not call CallBackDetail.
        /// </summary>
        public void SetRelayActive(int relay, bool active)
        {

            mRelayExecute[relay - 1] = active;

            Singleton<PcConfig>.Instance.Serial.Send(
                PcConfigV3.TestControlLine(Singleton<PcConfig>.Instance.CentralSelected,
                    active, Line.PacketSingleRelay(relay), 0));

            mCallBack.Invoke();
        }

        public bool CheckRelayActive(int relay)
        {
            return mRelayExecute[relay - 1];
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
