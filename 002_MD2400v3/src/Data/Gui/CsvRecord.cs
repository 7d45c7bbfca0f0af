/*
 * Base for CSV rows. Its marker string ("D", "G" or "Z" in the subclasses here) identifies the row
 * kind.
 */
namespace MD2400v3.Data.Gui
{
    public class CsvRecord
    {
        public string Marker
        {
            get;
            private set;
        }

        public CsvRecord(string marker)
        {
            Marker = marker;
        }
    }
}
