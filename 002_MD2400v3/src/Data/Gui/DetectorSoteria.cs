using MD2400v3.Data.Parameters;
using System.ComponentModel;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// A Soteria detector in the Soteria scan with the drift value read from its NVM.
    /// </summary>
    public class DetectorSoteria : INotifyPropertyChanged
    {
        #region Variables

        private int? mDriftValue;

        #endregion

        #region Getter/Setter

        public Detector Detector { get; private set; }
        /// <summary>
        /// Null until a valid reply was read.
        /// </summary>
        public int? DriftValue
        {
            get => mDriftValue;
            set
            {
                mDriftValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DriftValue)));
            }
        }

        #endregion

        #region Functions

        public DetectorSoteria(Detector detector)
        {
            Detector = detector;
        }

        public override string ToString()
        {
            return $"{Detector.ZoneNumberName} {DriftValue}";
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
