using MD2400v3.Data.Parameters;
using MisaVia;
using MisaVia.Protocol;
using System;
using System.Collections.Generic;
using Timer = System.Timers.Timer;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Control lines switched during the detector test: when a detector of an enabled group and
    /// type triggers, the selected lines of its group are switched on for Delay seconds.
    /// Cloned (BinaryFormatter) by its dialog, so the timer is rebuilt with InitTimer.
    /// </summary>
    [Serializable]
    public class DetectorTestControls
    {
        #region Variables

        [NonSerialized]
        private Timer mTimer;
        [NonSerialized]
        private List<ControlLine> mActive;

        #endregion

        #region Getter/Setter

        public List<DetectorTestControlsGroup> Groups { get; private set; }
        public List<DetectorTestControlType> Types { get; private set; }
        /// <summary>
        /// Set once the groups and types have been filled by InitAll.
        /// </summary>
        public bool Init { get; private set; }
        /// <summary>
        /// Pulse length in seconds.
        /// </summary>
        public int Delay { get; set; }

        #endregion

        #region Functions

        public DetectorTestControls()
        {
            Groups = new List<DetectorTestControlsGroup>();
            Types = new List<DetectorTestControlType>();
            Delay = 5;
            InitTimer();
        }

        /// <summary>
        /// Starts with nothing enabled and no line selected.
        /// </summary>
        public void InitAll()
        {
            foreach (DetectorTestControlsGroup group in Groups)
            {
                group.Enable = false;
                group.Lines.ForEach(l => l.Selected = false);
            }
            Types.ForEach(t => t.Enable = false);
            Init = true;
        }

        public void InitTimer()
        {
            mActive = new List<ControlLine>();
            mTimer = new Timer { AutoReset = false };
            mTimer.Elapsed += (s, e) => SetActive(false, mActive);
        }

        /// <summary>
        /// Switches the lines on or off through the panel's test command; switching on (re)starts
        /// the pulse timer that switches them off again.
        /// </summary>
        public void SetActive(bool on, List<ControlLine> lines)
        {
            foreach (ControlLine line in lines)
                Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.TestControlLine(Singleton<PcConfig>.Instance.CentralSelected, on, line.Packet(0), 0));

            if (on)
            {
                mTimer.Stop();
                mActive = lines;
                mTimer.Interval = Delay * 1000.0;
                mTimer.Start();
            }
        }

        #endregion
    }
}
