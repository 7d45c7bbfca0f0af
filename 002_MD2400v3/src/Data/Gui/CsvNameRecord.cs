namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Central, project and level rows of the CSV name file: the marker, a number (0 for central
    /// and project) and the name.
    /// </summary>
    public class CsvNameRecord : CsvRecord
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

        public CsvNameRecord(string marker, int number, string name) : base(marker)
        {
            Number = number;
            Name = name;
        }
    }
}
