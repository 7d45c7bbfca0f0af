/*
 * Builds a context menu that shows integers as a grid of clickable green tiles, rowSize per row,
 * and passes the clicked tile's value to the callback given to the constructor. LoadValues
 * rebuilds the grid on each call, and each tile's mouse-down handler reads the value back from its
 * Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MD2400v3.Data;

namespace MD2400v3.Gui.ContextMenus
{
    /// <summary>
    /// Interaction logic for ContextMenuSelection.xaml
    /// </summary>
    public partial class ContextMenuSelection : ContextMenu
    {
        private int mRowSize;
        private Action<int> mCallBack;

        public ContextMenuSelection(int rowSize, Action<int> callBack)
        {
            InitializeComponent();

            // FindResource throws if no resource with this key can be reached, so the style must
            // be defined in the control's or the application's resources.
            Style = FindResource("ContextMenuStyle") as System.Windows.Style;
            mCallBack = callBack;
            mRowSize = rowSize;
        }

        public void LoadValues(List<int> values)
        {
            pnlContent.Children.Clear();

            // The list is consumed: values are removed from the front as tiles are made, so the
            // caller's list is empty afterwards. With 7 values and rowSize 3 the rows hold 3, 3
            // and 1 tiles, and rowSize must be at least 1 for any value to be removed.
            while (values.Count > 0)
            {
                StackPanel row = new StackPanel();
                row.Orientation = Orientation.Horizontal;
                row.Background = new SolidColorBrush(Color.FromRgb(244, 250, 240));
                for (int i = 0; i < mRowSize && values.Count > 0; i++)
                {
                    Label label = new Label();
                    label.Content = values[0];
                    label.HorizontalContentAlignment = HorizontalAlignment.Center;
                    label.VerticalContentAlignment = VerticalAlignment.Center;

                    Border border = new Border();
                    border.BorderThickness = new Thickness(0.5);
                    border.CornerRadius = new CornerRadius(3);
                    border.BorderBrush = new SolidColorBrush(Colors.Black);
                    border.Background = Constants.StandardDarkGreenBrush;
                    border.Width = 40;
                    border.Height = 25;
                    border.MouseEnter += Border_MouseEnter;
                    border.MouseLeave += Border_MouseLeave;
                    border.MouseDown += Border_MouseDown;
                    border.Margin = new Thickness(2);
                    // Tag boxes the int, which Border_MouseDown unboxes for the callback.
                    border.Tag = values[0];
                    border.Child = label;
                    row.Children.Add(border);
                    values.RemoveAt(0);
                }
                pnlContent.Children.Add(row);
            }
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            mCallBack.Invoke((int)(sender as Border).Tag);
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = Constants.StandardDarkGreenBrush;
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = Constants.StandardDarkGreenBrush;
        }
    }
}
