using System.ComponentModel;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// A zone or group that can be selected for the detector test.
    /// </summary>
    public class DetectorTestValue : INotifyPropertyChanged
    {
        #region Variables

        private bool mSelected;

        #endregion

        #region Getter/Setter

        /// <summary>
        /// Zone address or group number.
        /// </summary>
        public int Value { get; private set; }
        public string Name { get; private set; }
        public bool Selected
        {
            get => mSelected;
            set
            {
                mSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
            }
        }

        #endregion

        #region Functions

        public DetectorTestValue(int value, string name)
        {
            Value = value;
            Name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
