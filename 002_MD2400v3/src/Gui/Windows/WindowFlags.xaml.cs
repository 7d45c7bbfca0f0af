/*
 * Shows one checkbox for each flag that passes the given predicate and writes each box's state
 * straight back into its flag's Visible property, so the change takes effect while the window is
 * open and Close only dismisses it. Each box holds its flag in Tag, which is how the shared
 * handler finds it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using MisaVia;
using MD2400v3.Data.Gui;
using System.Linq;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowFlags : WindowBase
    {
        public WindowFlags(ObservableCollection<ControlFlagGui> data, ObservableCollection<DriverLineData> lines, System.Predicate<ControlFlagGui> predicate) : base(false, false, false)
        {
            InitializeComponent();

            // ToList copies the collection before filtering, so the predicate runs over a
            // snapshot.
            foreach (ControlFlagGui flag in data.ToList().FindAll(predicate))
            {
                CheckBox cb = new CheckBox();

                cb.Content = flag.Name;
                cb.IsChecked = flag.Visible;
                cb.Margin = new Thickness(5);
                // Checked and Unchecked share one handler, which reads IsChecked, so both
                // directions update the flag.
                cb.Checked += Cb_Checked;
                cb.Unchecked += Cb_Checked;
                cb.Tag = flag;
                cb.Margin = new Thickness(10, 0, 0, 5);

                // A box is locked when any driver line already has this flag's bit set, or when
                // the flag is a standard one, so only non-standard flags unused by every line can
                // be toggled.
                if (lines.Any(dl => dl.ControlLine.Flags.CheckBit(flag.Index)) || !flag.Flag.NonStandard)
                    cb.IsEnabled = false;

                pnlContent.Children.Add(cb);
            }
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("select_events");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("close");
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Cb_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox b = sender as CheckBox;
            ControlFlagGui flag = b.Tag as ControlFlagGui;

            // GetValueOrDefault turns an indeterminate (null) state into false.
            flag.Visible = b.IsChecked.GetValueOrDefault();
        }
    }
}
