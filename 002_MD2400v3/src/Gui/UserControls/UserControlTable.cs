/*
 * Draws a table by hand from Columns and Rows into pnlValues: one horizontal header row, then one
 * horizontal panel per row with a bordered cell per entry. Every RefreshContent call clears and
 * rebuilds everything, so changes to Columns, Rows or a row's Selected flag only show after a
 * refresh. Clicking a row selects it alone and triggers that rebuild.
 */
using MD2400v3.ProgramUI.Data.Gui;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlTable.xaml
    /// </summary>
    public partial class UserControlTable : UserControl
    {
        public int HeaderHeight { get; set; }
        public int SelectionColumnWidth { get; set; }
        public Brush BorderColorBrush { get; set; }
        public Brush SelectionBrush { get; set; }
        /// <summary>
        /// Setters are private, so callers fill these lists in place rather than replacing them.
        /// </summary>
        public List<DesignTableColumn> Columns { get; private set; }
        public List<DesignTableRow> Rows { get; private set; }

        public UserControlTable()
        {
            InitializeComponent();
            HeaderHeight = 30;
            SelectionColumnWidth = 50;
            BorderColorBrush = new SolidColorBrush(Color.FromRgb(148, 149, 153));
            SelectionBrush = new SolidColorBrush(Color.FromRgb(212, 233, 197));

            Columns = new List<DesignTableColumn>();
            Rows = new List<DesignTableRow>();
        }

        public void RefreshContent()
        {
            // A full rebuild: old row panels and their MouseDown handlers are discarded along with
            // the panels.
            pnlValues.Children.Clear();

            // Create header
            var headerRow = new VirtualizingStackPanel();
            headerRow.Orientation = Orientation.Horizontal;

            for (int j = 0; j < Columns.Count; j++)
            {
                var border = new Border();
                border.Width = Columns[j].Width;
                border.Height = HeaderHeight;
                border.BorderBrush = BorderColorBrush;
                // Only the first column draws a left edge; every other cell draws only its right
                // edge, so neighbouring cells share a single line instead of doubling it.
                border.BorderThickness = new Thickness(j == 0 ? 1 : 0, 1, 1, 1);

                var lbl = new Label();
                lbl.Content = Columns[j].Text;
                lbl.Width = Columns[j].Width;
                lbl.Height = HeaderHeight;
                lbl.FontWeight = FontWeights.DemiBold;
                lbl.VerticalContentAlignment = VerticalAlignment.Center;
                lbl.HorizontalContentAlignment = HorizontalAlignment.Center;
                border.Child = lbl;

                headerRow.Children.Add(border);
            }

            pnlValues.Children.Add(headerRow);

            // Create rows
            for (int i = 0; i < Rows.Count; i++)
            {
                var rowPanel = new StackPanel();
                rowPanel.Orientation = Orientation.Horizontal;
                rowPanel.MouseDown += pnlRow_MouseDown;
                rowPanel.Tag = Rows[i];

                // Cell j takes its width from Columns[j], so a row with more cells than Columns
                // throws an index error. Rows with fewer cells just end early.
                for (int j = 0; j < Rows[i].Cells.Count; j++)
                {
                    var cell = Rows[i].Cells[j];
                    cell.Tag = Rows[i].Tag;

                    var border = new Border();
                    border.Width = Columns[j].Width;
                    border.BorderBrush = BorderColorBrush;
                    // Row cells draw no top edge, because the bottom edge of the header or of the
                    // row above already forms that line.
                    border.BorderThickness = new Thickness(j == 0 ? 1 : 0, 0, 1, 1);
                    border.Tag = cell;
                    // The Selected flag is read here, so a selection change only shows after a
                    // refresh.
                    border.Background = Rows[i].Selected ? SelectionBrush : new SolidColorBrush(Colors.Transparent);

                    // The control built by the cell for this row's Tag becomes the border content;
                    // the row Tag is also copied onto the cell just above.
                    border.Child = cell.Gui(Rows[i].Tag);
                    rowPanel.Children.Add(border);
                }

                pnlValues.Children.Add(rowPanel);
            }
        }

        /// <summary>
        /// The sender is the row panel built in RefreshContent, whose Tag holds its DesignTableRow.
        /// </summary>
        private void pnlRow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Extract row from sender
            var row = sender as StackPanel;
            var designRow = row.Tag as DesignTableRow;

            // Mark row as selected
            SelectRow(designRow);
        }
        /// <summary>
        /// Reference comparison leaves exactly one row selected; passing a row not in Rows clears
        /// every selection. The following refresh rebuilds the whole table to show the change.
        /// </summary>
        private void SelectRow(DesignTableRow select)
        {
            foreach (var row in Rows)
            {
                row.Selected = row == select;
            }

            RefreshContent();
        }
    }
}
