using MD2400v3.Data.Parameters;
using MisaVia.Protocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Result of one detector in the detector test: the levels it reported, in order, and the
    /// sequence number of its first trigger.
    /// </summary>
    public class DetectorTestResult : INotifyPropertyChanged
    {
        #region Variables

        private bool mVisible, mStopAlarm, mOutService, mInAlarm;
        private int mOrderNumber, mAnalogAskValue;
        private AnalogLevelV3? mLevel, mAnalogAskLevel;

        #endregion

        #region Getter/Setter

        public Detector Detector { get; private set; }
        public Group Group { get; private set; }
        public bool Visible { get => mVisible; set => Set(ref mVisible, value); }
        public bool StopAlarm { get => mStopAlarm; set => Set(ref mStopAlarm, value); }
        public bool OutService { get => mOutService; set => Set(ref mOutService, value); }
        public bool InAlarm { get => mInAlarm; set => Set(ref mInAlarm, value); }
        /// <summary>
        /// int.MaxValue until the detector first triggers.
        /// </summary>
        public int OrderNumber
        {
            get => mOrderNumber;
            set
            {
                // Set raises OrderNumber only when the value changed.
                Set(ref mOrderNumber, value);
                // OrderNumberGUI has no field of its own, so its change is raised here by hand,
                // even when Set saw no change.
                OnPropertyChanged(nameof(OrderNumberGUI));
            }
        }
        /// <summary>
        /// The int.MaxValue of an untriggered detector shows as an empty cell instead of the
        /// number.
        /// </summary>
        public string OrderNumberGUI => mOrderNumber == int.MaxValue ? string.Empty : mOrderNumber.ToString();
        /// <summary>
        /// Live reading; int.MaxValue and null mean none is wanted.
        /// </summary>
        public int AnalogAskValue { get => mAnalogAskValue; set => Set(ref mAnalogAskValue, value); }
        public AnalogLevelV3? AnalogAskLevel { get => mAnalogAskLevel; set => Set(ref mAnalogAskLevel, value); }
        /// <summary>
        /// Every change of level is kept with its time in Results and in PreviousLevels.
        /// </summary>
        public AnalogLevelV3? Level
        {
            get => mLevel;
            set
            {
                // A null level is stored but never recorded, and repeating the current level adds
                // nothing. Because null still replaces mLevel, the sequence A, null, A records A
                // twice.
                if (value.HasValue && value != mLevel)
                {
                    // Both lists are filled before Set raises Level, so a handler of
                    // PropertyChanged already sees the new entry.
                    PreviousLevels.Add(value.Value);
                    Results.Add(Tuple.Create(DateTime.Now, value.Value));
                }
                Set(ref mLevel, value);
            }
        }
        public List<AnalogLevelV3> PreviousLevels { get; private set; }
        public List<Tuple<DateTime, AnalogLevelV3>> Results { get; private set; }

        #endregion

        #region Functions

        public DetectorTestResult(Detector detector, Group group)
        {
            Detector = detector;
            Group = group;
            mVisible = true;
            // With int.MaxValue, an ascending sort on OrderNumber puts detectors that never
            // triggered last.
            mOrderNumber = int.MaxValue;
            mAnalogAskValue = int.MaxValue;
            mAnalogAskLevel = null;
            PreviousLevels = new List<AnalogLevelV3>();
            Results = new List<Tuple<DateTime, AnalogLevelV3>>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so each setter raises its
        /// own name.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            // EqualityComparer compares the values of nullable levels, so assigning the same value
            // raises no event.
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                OnPropertyChanged(name);
            }
        }

        #endregion
    }
}
