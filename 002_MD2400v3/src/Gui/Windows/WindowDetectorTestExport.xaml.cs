/*
 * Shows a small export dialog where the user picks which detector tests to include, how to group
 * and sort them, and whether to add a timestamp. The constructor fills the three combo boxes with
 * fixed enum choices and selects the first entry of each. Nothing is reported until OK is pressed;
 * then the chosen values go to the caller's callback and the window closes. Closing the window any
 * other way never calls the callback.
 */
using MisaVia;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowDetectorTestExport : WindowBase
    {
        /// <summary>
        /// Receives the choices in the order timestamp flag, selection, grouping, sorting. It is
        /// invoked only from the OK handler.
        /// </summary>
        private Action<bool, SelectionDetectorTest, GroupingDetectorTest, SortingDetectorTest> mCallback;

        public WindowDetectorTestExport(Action<bool, SelectionDetectorTest, GroupingDetectorTest, SortingDetectorTest> callback) : base(false, false, false)
        {
            this.InitializeComponent();

            this.mCallback = callback;

            this.cbSelection.ItemsSource = new List<NameValue<SelectionDetectorTest>>()
            {
                new NameValue<SelectionDetectorTest>(SelectionDetectorTest.COMPLETE, "complete", true, true),
                new NameValue<SelectionDetectorTest>(SelectionDetectorTest.TESTED, "detectors_tested", true, true),
                new NameValue<SelectionDetectorTest>(SelectionDetectorTest.UNTESTED, "detectors_not_tested", true, true),
            };
            this.cbSelection.DisplayMemberPath = "Name";
            // Preselecting the first item keeps SelectedItem non-null, which the casts in the OK
            // handler rely on. The defaults are therefore complete, no grouping and sequence
            // order.
            this.cbSelection.SelectedIndex = 0;
            this.cbGrouping.ItemsSource = new List<NameValue<GroupingDetectorTest>>()
            {
                new NameValue<GroupingDetectorTest>(GroupingDetectorTest.NONE, "none", true, true),
                new NameValue<GroupingDetectorTest>(GroupingDetectorTest.ZONE, "zone", true, true),
                new NameValue<GroupingDetectorTest>(GroupingDetectorTest.GROUP, "group", true, true),
            };
            this.cbGrouping.DisplayMemberPath = "Name";
            this.cbGrouping.SelectedIndex = 0;
            this.cbSorting.ItemsSource = new List<NameValue<SortingDetectorTest>>()
            {
                new NameValue<SortingDetectorTest>(SortingDetectorTest.SEQUENCE, "order", true, true),
                new NameValue<SortingDetectorTest>(SortingDetectorTest.ZONE_ADDRESS, "address", true, true),
            };
            this.cbSorting.DisplayMemberPath = "Name";
            this.cbSorting.SelectedIndex = 0;
        }

        /// <summary>
        /// Refreshes the captions from the string table by key. The combo item names are set once
        /// in the constructor and are not touched here.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            this.Title = PcConfig.Instance.GetString("export");
            this.lblSelection.Content = PcConfig.Instance.GetString("selection");
            this.lblGrouping.Content = PcConfig.Instance.GetString("grouping");
            this.lblSorting.Content = PcConfig.Instance.GetString("sorting");
            this.lblTimeStamp.Content = PcConfig.Instance.GetString("timestamp");
            this.btnApply.Content = PcConfig.Instance.GetString("ok");
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            SelectionDetectorTest selection = (this.cbSelection.SelectedItem as NameValue<SelectionDetectorTest>).Value;
            GroupingDetectorTest grouping = (this.cbGrouping.SelectedItem as NameValue<GroupingDetectorTest>).Value;
            SortingDetectorTest sorting = (this.cbSorting.SelectedItem as NameValue<SortingDetectorTest>).Value;
            // An unset or indeterminate check box counts as no timestamp.
            bool timestamp = this.cbTimeStamp.IsChecked.GetValueOrDefault();
            // The callback runs before Close, so the caller receives the values while this window
            // is still open.
            this.mCallback.Invoke(timestamp, selection, grouping, sorting);
            this.Close();
        }
    }
}
