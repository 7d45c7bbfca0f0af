/*
 * A design table row: a selection flag, a free Tag and a cell list created empty for each row,
 * which can be filled but not replaced.
 */
using System.Collections.Generic;

namespace MD2400v3.ProgramUI.Data.Gui
{
    public class DesignTableRow
    {
        public bool Selected { get; set; }
        public List<DesignTableCell> Cells { get; private set; }
        public object Tag { get; set; }

        public DesignTableRow()
        {
            Selected = false;
            Cells = new List<DesignTableCell>();
            Tag = null;
        }
    }
}
