/*
 * Represents one detector row of CSV data, which the base record tags with marker "D". It carries
 * the address, zone, group and name.
 */
using MD2400v3.Data.Parameters;

namespace MD2400v3.Data.Gui
{
    public class CsvDetectorRecord : CsvRecord
    {
        /// <summary>
        /// This is the real address
        /// </summary>
        public int Address
        {
            get;
            private set;
        }
        public int Group
        {
            get;
            private set;
        }
        public int Zone
        {
            get;
            private set;
        }
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// The parameters come in the order address, zone, group, name, which differs from the
        /// order the properties are declared in. Callers must pass zone before group.
        /// </summary>
        public CsvDetectorRecord(int address, int zone, int group, string name) : base("D")
        {
            Address = address;
            Zone = zone;
            Group = group;
            Name = name;
        }
    }
}
