using System.Linq;

namespace MD2400v3.Data.Gui
{
    public class CsvErrorWarning
    {
        public bool Error
        {
            get;
            private set;
        }
        /// <summary>
        /// Can be number of bytes read from CSV or invalid marker.
        /// </summary>
        public string Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Entries count as errors by default; pass false to record a warning.
        /// </summary>
        public CsvErrorWarning(string val, bool error = true)
        {
            Error = error;
            Value = val;
        }
    }
}
