/*
 * Header of a design table column: its text and width, which start empty and zero.
 */
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.ProgramUI.Data.Gui
{
    public class DesignTableColumn
    {
        public string Text { get; set; }
        public int Width { get; set; }

        public DesignTableColumn()
        {
            Text = string.Empty;
            Width = 0;
        }
    }
}
