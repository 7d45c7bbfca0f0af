/*
 * Represents one CSV zone row with its number and name, which the base record tags with marker
 * "Z".
 */
namespace MD2400v3.Data.Gui
{
    public class CsvZoneRecord : CsvRecord
    {
        public int Number
        {
            get;
            private set;
        }
        public string Name
        {
            get;
            private set;
        }

        public CsvZoneRecord(int number, string name) : base("Z")
        {
            Number = number;
            Name = name;
        }
    }
}
