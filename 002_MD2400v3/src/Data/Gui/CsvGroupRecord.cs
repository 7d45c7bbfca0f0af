/*
 * Represents one CSV group row with its number and name, which the base record tags with marker
 * "G".
 */
namespace MD2400v3.Data.Gui
{
    public class CsvGroupRecord : CsvRecord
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

        public CsvGroupRecord(int number, string name) : base("G")
        {
            Number = number;
            Name = name;
        }
    }
}
