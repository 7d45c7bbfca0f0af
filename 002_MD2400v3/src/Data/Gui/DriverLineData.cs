using MD2400v3.Data.Parameters;
using System.Collections.ObjectModel;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// DataContext of one control line row: the line, the configuration it belongs to and the flags
    /// shown for it.
    /// </summary>
    public class DriverLineData
    {
        #region Getter/Setter

        public Parameters.Parameters Parameters { get; private set; }
        public ControlLine ControlLine { get; private set; }
        public ObservableCollection<ControlFlagGui> Flags { get; private set; }
        public bool ReadOnly { get; private set; }

        #endregion

        #region Functions

        public DriverLineData(Parameters.Parameters parameters, ControlLine line, ObservableCollection<ControlFlagGui> flags, bool readOnly)
        {
            Parameters = parameters;
            ControlLine = line;
            Flags = flags;
            ReadOnly = readOnly;
        }

        #endregion
    }
}
