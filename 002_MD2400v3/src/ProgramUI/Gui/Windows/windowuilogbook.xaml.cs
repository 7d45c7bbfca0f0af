/*
 * Shows the device logbook. A scan button asks the device over the serial link for its logged
 * items. PacketReceived first learns how many packets to expect, then collects each packet's ASCII
 * text, and parses the text into LoggingValue entries once that count is reached. The entries can
 * be narrowed by a start/stop date range, which RefreshContent and the CSV export both apply
 * through Filter. mBuilder, mValues and the progress bar are shared scan state that btnAsk_Click
 * resets, and the buttons stay disabled until the scan completes or TimeOut fires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.ProgramUI.Data.Gui;
using MD2400v3.Utilities;
using Microsoft.Win32;

namespace MD2400v3.ProgramUI.Gui.Windows
{
    /// <summary>
    /// Logica di interazione per WindowUILogbook.xaml
    /// </summary>
    public partial class WindowUILogbook : WindowBaseUI
    {
        public WindowUILogbook()
        {
            InitializeComponent();

            DesignTableColumn col;
            col = new DesignTableColumn()
            {
                Text = Singleton<PcConfig>.Instance.GetString("date"),
                Width = 140,
            };
            col = new DesignTableColumn()
            {
                Text = Singleton<PcConfig>.Instance.GetString("module"),
                Width = 100,
            };
            col = new DesignTableColumn()
            {
                Text = Singleton<PcConfig>.Instance.GetString("message"),
                Width = 370,
            };

            RefreshContent();
        }

        /// <summary>
        /// Holds the raw text of every log packet of the current scan. It is split into lines only
        /// after the last packet has arrived.
        /// </summary>
        private StringBuilder mBuilder = new StringBuilder();
        /// <summary>
        /// Parsed log entries, kept in reverse order of the received lines (see the Insert(0) in
        /// PacketReceived).
        /// </summary>
        private List<LoggingValue> mValues = new List<LoggingValue>();

        /// <summary>
        /// Both export buttons share the "export_x" format text, filled in with "CSV" or "PDF".
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            base.Title = Singleton<PcConfig>.Instance.GetString("logbook");
            this.lblFilter.Content = Singleton<PcConfig>.Instance.GetString("filter");
            this.lblStartDate.Content = Singleton<PcConfig>.Instance.GetString("date_start");
            this.lblStopDate.Content = Singleton<PcConfig>.Instance.GetString("date_stop");
            this.btnClearDates.Content = Singleton<PcConfig>.Instance.GetString("clear_dates");
            this.lblLogbook.Content = Singleton<PcConfig>.Instance.GetString("logbook");
            this.btnExportCsv.Content = string.Format(Singleton<PcConfig>.Instance.GetString("export_x"), "CSV");
            this.btnExportPdf.Content = string.Format(Singleton<PcConfig>.Instance.GetString("export_x"), "PDF");
            this.btnAsk.Content = Singleton<PcConfig>.Instance.GetString("scanning");
        }

        /// <summary>
        /// Code 2 with subcode 46 carries the total number of log packets, which becomes the
        /// progress bar's Maximum. Code 47 carries one log packet. The progress bar's Value doubles
        /// as the received-packet counter, so the completion check compares against whatever
        /// Maximum holds at that moment.
        /// </summary>
        protected override void PacketReceived(object sender, SerialProtocolEventArgs e)
        {
            EamPacket packet = new EamPacket(e.Packet);
            switch (packet.Code)
            {
                case 2:
                    switch (packet.SubCode)
                    {
                        case 46: // Quantità di pacchetti loggati
                            // Utils.MergeValue combines the first two body bytes into the packet
                            // count.
                            this.progressbar.Maximum = Utils.MergeValue(packet.Body[0], packet.Body[1]);
                            break;
                    }
                    break;
                case 47: // Log Item
                    // Text is only appended here. Because splitting waits for the last packet, a
                    // line cut across two packets is still rebuilt whole.
                    this.mBuilder.Append(Encoding.ASCII.GetString(packet.Body.ToArray()));
                    this.progressbar.Value++;
                    Singleton<UIConfig>.Instance.Serial.Send(EamConfig.Ack(Singleton<UIConfig>.Instance.Packet(), packet.Code));
                    // For example, with Maximum 3 the third log packet raises Value to 3 and
                    // triggers parsing.
                    if (this.progressbar.Value == this.progressbar.Maximum)
                    {
                        // For example, "L1\nL2\n" splits into "L1", "L2" and "". The empty piece
                        // is skipped, and the Insert(0) calls leave mValues as [L2, L1].
                        string[] strings = this.mBuilder.ToString().Split('\n');
                        foreach (string s in strings)
                        {
                            if(!string.IsNullOrEmpty(s))
                                this.mValues.Insert(0, new LoggingValue(s));
                        }
                        this.EnableControl(true);
                        this.RefreshContent();
                    }
                    break;
            }
        }

        private void EnableControl(bool on)
        {
            this.btnAsk.IsEnabled = on;
            this.btnExportCsv.IsEnabled = on;
            this.btnExportPdf.IsEnabled = on;
        }

        /// <summary>
        /// Rebuilds the list from scratch with a fresh GUI element per entry. Entries whose element
        /// is disabled, or whose time fails the date filter, are left out.
        /// </summary>
        private void RefreshContent()
        {
            this.lbItems.Items.Clear();
            foreach(LoggingValue v in this.mValues)
            {
                FrameworkElement el = v.GetGui();
                if (el.IsEnabled && this.Filter(v))
                    this.lbItems.Items.Add(el);
            }
        }

        private void Retry(List<byte> packet)
        {

        }
        /// <summary>
        /// Passed to Serial.Send as the timeout callback in btnAsk_Click. It restores the buttons
        /// so that a new scan can be started.
        /// </summary>
        private void TimeOut(List<byte> packet)
        {
            this.EnableControl(true);
            System.Windows.MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_action"), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
        /// <summary>
        /// Only the date range is checked. An empty picker becomes an open bound, DateTime.MinValue
        /// for the start or DateTime.MaxValue for the stop.
        /// </summary>
        private bool Filter(LoggingValue v)
        {
            bool ok = true;
            if (!GeneralUtilities.TimeBetween(v.Time, this.dtStart.SelectedDate == null ? DateTime.MinValue : (DateTime)this.dtStart.SelectedDate, this.dtStop.SelectedDate == null ? DateTime.MaxValue : (DateTime)this.dtStop.SelectedDate))
                ok = false;
            return ok;
        }
        private void date_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            this.RefreshContent();
        }
        private void btnClearDates_Click(object sender, RoutedEventArgs e)
        {
            this.dtStart.SelectedDate = null;
            this.dtStop.SelectedDate = null;
        }
        /// <summary>
        /// Writes a semicolon-separated file with a localized header row and one row per entry that
        /// passes Filter. Unlike RefreshContent, it does not check the element's IsEnabled. Any
        /// error is shown in a message box instead of propagating.
        /// </summary>
        private void btnExportCsv_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "CSV file (*.csv)|*.csv";
                if (sfd.ShowDialog() == true)
                {
                    using (StreamWriter sw = new StreamWriter(sfd.FileName))
                    {
                        sw.WriteLine($"{Singleton<PcConfig>.Instance.GetString("date")};{Singleton<PcConfig>.Instance.GetString("module")};{Singleton<PcConfig>.Instance.GetString("message")}");
                        foreach (LoggingValue v in this.mValues)
                        {
                            if(this.Filter(v))
                                sw.WriteLine("{0};{1};{2}", v.Time.ToString(), v.Module, v.Message);
                        }
                        sw.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Splits mValues into pages, ignoring the date filter. Each StackPanel collects rows until
        /// adding the next row's Height would reach 890, and Measure/Arrange after each add keep
        /// ActualHeight current. For example, with rows 30 high, h is 870 after 29 rows and 870 +
        /// 30 = 900 ≥ 890, so each page holds 29 rows. An empty mValues still yields one empty
        /// page.
        /// </summary>
        private void btnExportPdf_Click(object sender, RoutedEventArgs e)
        {
            bool ok = false;
            List<UIElement> elements = new List<UIElement>();

            int i = 0;
            double h = 0;
            while (!ok)
            {
                StackPanel sp = new StackPanel();
                for (; i < this.mValues.Count; i++)
                {
                    FrameworkElement el = this.mValues[i].GetGui();
                    double height = el.Height;
                    if (h + height >= 890)
                        break;
                    else
                    {
                        sp.Children.Add(el);
                        sp.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        sp.Arrange(new Rect(0.0, 0.0, sp.DesiredSize.Width, sp.DesiredSize.Height));
                    }
                    h = sp.ActualHeight;
                }
                // Each page starts from zero height, and i stays on the row that did not fit, so
                // that row opens the next page.
                h = 0;
                if (i == this.mValues.Count)
                    ok = true;
                elements.Add(sp);
            }

            Singleton<PcConfig>.Instance.PrintDocument(Singleton<PcConfig>.Instance.GetString("logbook"), elements);
        }
        /// <summary>
        /// Clears previous results and the progress counter, and sends the log request with TimeOut
        /// and Retry as callbacks. The buttons stay disabled until PacketReceived has every packet
        /// or TimeOut fires.
        /// </summary>
        private void btnAsk_Click(object sender, RoutedEventArgs e)
        {
            this.mBuilder.Clear();
            this.mValues.Clear();
            this.progressbar.Value = 0;
            Singleton<UIConfig>.Instance.Serial.Send(EamConfig.AskLogItem(Singleton<UIConfig>.Instance.Packet()), 10, 1, TimeOut, Retry);
            this.EnableControl(false);
        }
    }
}
