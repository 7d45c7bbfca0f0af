/*
 * Builds one filter row in code: a combo box of filter names, a combo box of values for the chosen
 * filter, and an optional remove button. Choosing a filter name fills the value box from that
 * filter's FillValues and selects its first value. Any non-null value selection then invokes the
 * callback passed in, so the owner learns of every change. The owner reads the choice back through
 * SelectedFilter and SelectedFilterValue, and the remove callback receives this row itself.
 */
using MisaVia;
using MisaVia.Detector;
using MD2400v3.Data.Gui;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls
{
    public class UserControlFilterLine<O> : UserControlBase
    {
        private ComboBox mFilterName;
        private ComboBox mFilterValue;

        private Label mTtFilterName;
        private Label mTtFilterValue;

        /// <summary>
        /// Invoked on each non-null value selection, including the one made during construction.
        /// </summary>
        private Action mCallBack;

        private List<IFilterValue<O>> mFilters;

        /// <summary>
        /// May be null, in which case no remove button is created.
        /// </summary>
        private Action<UserControlFilterLine<O>> mRemove;

        /// <summary>
        /// Returns -1 when no filter name is selected, as any ComboBox does.
        /// </summary>
        public int SelectedFilterNumber => mFilterName.SelectedIndex;

        public IFilterValue<O> SelectedFilter => mFilterName.SelectedItem as IFilterValue<O>;

        /// <summary>
        /// Returns the selected item itself, as returned by FillValues, not an unwrapped value. It
        /// is null when nothing is selected.
        /// </summary>
        public object SelectedFilterValue => mFilterValue.SelectedItem;

        public UserControlFilterLine(List<IFilterValue<O>> filters, Action callBack, Action<UserControlFilterLine<O>> removeCallBack)
        {
            // The callback is stored before the combo boxes exist because selecting index 0 below
            // already raises SelectionChanged, which reaches mCallBack.
            mCallBack = callBack;
            mFilters = filters;
            mRemove = removeCallBack;

            var grid = new Grid();
            grid.Height = 30;

            // Columns: the name combo sized to its content, the value combo taking the remaining
            // width, and the remove button sized to its content.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
            grid.Margin = new Thickness(0, 0, 10, 0);


            // The value combo is created before the name combo because setting
            // mFilterName.SelectedIndex raises MFilterName_SelectionChanged. That handler writes
            // mFilterValue.ItemsSource and would fail if mFilterValue were still null.
            mTtFilterValue = new Label();
            var ttFilterValue = new ToolTip();
            ttFilterValue.Content = mTtFilterValue;
            mFilterValue = new ComboBox();
            mFilterValue.Style = FindResource("ComboBoxFlatStyle") as Style;
            mFilterValue.IsReadOnly = true;
            mFilterValue.Margin = new Thickness(0, 0, 0, 5);
            mFilterValue.SelectionChanged += MFilterValue_SelectionChanged;
            mFilterValue.ToolTip = ttFilterValue;
            mFilterValue.DisplayMemberPath = "Name";
            Grid.SetColumn(mFilterValue, 1);

            mTtFilterName = new Label();
            var ttFilterName = new ToolTip();
            ttFilterName.Content = mTtFilterName;
            mFilterName = new ComboBox();
            mFilterName.Style = FindResource("ComboBoxFlatStyle") as Style;
            mFilterName.IsReadOnly = true;
            mFilterName.Margin = new Thickness(0, 0, 10, 5);
            mFilterName.SelectionChanged += MFilterName_SelectionChanged;
            mFilterName.ToolTip = ttFilterName;
            mFilterName.ItemsSource = mFilters;
            mFilterName.DisplayMemberPath = "Name";
            // Selects the first filter, which fills the value box and picks its first value right
            // away.
            mFilterName.SelectedIndex = 0;
            Grid.SetColumn(mFilterName, 0);


            grid.Children.Add(mFilterName);
            grid.Children.Add(mFilterValue);

            if (mRemove != null)
            {
                var btnRemove = new Button();
                btnRemove.Foreground = Brushes.White;
                btnRemove.Style = FindResource("GradientButton") as Style;
                btnRemove.Margin = new Thickness(5, 0, 0, 5);
                btnRemove.Click += BtnRemove_Click;
                btnRemove.ToolTip = new ToolTip();
                var img = new Image();
                img.Source = Singleton<PcConfig>.Instance.GetImage("remove.png");
                RenderOptions.SetBitmapScalingMode(img, BitmapScalingMode.HighQuality);
                btnRemove.Content = img;
                Grid.SetColumn(btnRemove, 2);

                grid.Children.Add(btnRemove);
            }

            Content = grid;
        }

        /// <summary>
        /// Refreshes the tooltip texts of both combo boxes from the string table whenever the
        /// language changes.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            mTtFilterName.Content = Singleton<PcConfig>.Instance.GetString("filter_name_tt");
            mTtFilterValue.Content = Singleton<PcConfig>.Instance.GetString("filter_value_tt");
        }

        private void MFilterName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cb = sender as ComboBox;
            if (cb.SelectedItem != null)
            {
                // Clearing first drops the old items and selection. The resulting null selection
                // is skipped by MFilterValue_SelectionChanged, so the callback fires once for the
                // new first value, or not at all if the new list is empty.
                mFilterValue.ItemsSource = null;
                // The cast holds because the name combo's ItemsSource is the filters list, so each
                // of its items is an IFilterValue<O>.
                mFilterValue.ItemsSource = (cb.SelectedItem as IFilterValue<O>).FillValues();
                mFilterValue.SelectedIndex = 0;
            }
        }

        private void MFilterValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mFilterValue.SelectedItem != null)
            {
                mCallBack.Invoke();
            }
        }

        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            mRemove?.Invoke(this);
        }
    }
}
