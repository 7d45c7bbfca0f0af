/*
 * Binds a Detector and an optional ControlModuleV3 to a name for an output list. ActionValue
 * decides whether edits to ValueName also replace DisplayName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MisaVia.Protocol;
using MD2400v3.Data.Parameters;

namespace MD2400v3.Data.Gui
{
    public class OutputValue : INotifyPropertyChanged
    {
        private string mValueName;

        public bool ActionValue { get; }

        public Detector Detector { get; }

        public ControlModuleV3? Module { get; }

        public string DisplayName { get; private set; }

        /// <summary>
        /// For action values only ValueName changes and is announced. Otherwise DisplayName takes
        /// the new value and only DisplayName is announced.
        /// </summary>
        public string ValueName
        {
            get => mValueName;
            set
            {
                if (ActionValue)
                {
                    mValueName = value;
                    OnPropertyChanged();
                }
                else
                {
                    DisplayName = value;
                    mValueName = value;
                    OnPropertyChanged(nameof(DisplayName));
                }
            }
        }
        public OutputValue(Detector detector, bool actionValue, string displayName, string valueName, ControlModuleV3? module = null)
        {
            Detector = detector;
            ActionValue = actionValue;
            DisplayName = displayName;
            Module = module;

            mValueName = valueName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
