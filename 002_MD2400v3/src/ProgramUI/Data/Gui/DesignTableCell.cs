/*
 * One cell of a design table: a builder function and a click action, both taking an object and
 * both null until set, plus a free Tag and a horizontal alignment that defaults to Center.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.ProgramUI.Data.Gui
{
    public class DesignTableCell
    {
        public Func<object, FrameworkElement> Gui { get; set; }
        public Action<object> Clicked { get; set; }
        public object Tag { get; set; }
        public HorizontalAlignment Alignment { get; set; }

        public DesignTableCell()
        {
            Gui = null;
            Clicked = null;
            Tag = null;
            Alignment = HorizontalAlignment.Center;
        }
    }
}
