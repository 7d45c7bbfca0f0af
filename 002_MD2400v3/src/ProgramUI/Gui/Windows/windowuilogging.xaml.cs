/*
 * Shows the application's log events live. The constructor lists the events already held by
 * UIConfig. While the window is open, a LogEventChanged subscription adds each new event at the
 * top. Loaded turns UIConfig logging on, and Closing unsubscribes and turns it off, so new events
 * arrive only while the window is shown. The list box items themselves are the data source for
 * clearing and for both exports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using MisaVia;
using MD2400v3.ProgramUI.Data.Gui;
using System.IO;
using System.Text.Json;
using Microsoft.Win32;

namespace MD2400v3.ProgramUI.Gui.Windows
{
    /// <summary>
    /// Logica di interazione per WindowUILogging.xaml
    /// </summary>
    public partial class WindowUILogging : WindowBaseUI
    {
        public WindowUILogging()
        {
            InitializeComponent();

            DesignTableColumn col;
            col = new DesignTableColumn()
            {
                Width = 140,
            };
            col = new DesignTableColumn()
            {
                Width = 100,
            };
            col = new DesignTableColumn()
            {
                Width = 370,
            };

            // Inserting each at index 0 shows the events in reverse order of LogEvents. Entries
            // whose element is disabled are not shown.
            foreach (LoggingValue v in Singleton<UIConfig>.Instance.LogEvents)
            {
                FrameworkElement el = v.GetGui();
                if (el.IsEnabled)
                    this.lbItems.Items.Insert(0, el);
            }

            this.Loaded += new RoutedEventHandler(WindowLogging_Loaded);
            this.Closing += WindowLogging_Closing;
        }

        protected override void LanguageChanged(object sender)
        {
            base.Title = Singleton<PcConfig>.Instance.GetString("logging");
            this.lblLogging.Content = Singleton<PcConfig>.Instance.GetString("logging");
            this.btnClear.Content = Singleton<PcConfig>.Instance.GetString("clear");
            this.btnExportCsv.Content = string.Format(Singleton<PcConfig>.Instance.GetString("export_x"), "CSV");
            this.btnExportPdf.Content = string.Format(Singleton<PcConfig>.Instance.GetString("export_x"), "PDF");
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.Focus();
            base.OnContentRendered(e);
        }

        private void WindowLogging_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped in the designer so that design-time rendering neither subscribes to the
            // singleton nor switches logging on.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                Singleton<UIConfig>.Instance.LogEventChanged += this.Instance_LogEventChanged;
                Singleton<UIConfig>.Instance.Logging = true;
            }
        }
        /// <summary>
        /// Undoing both steps of Loaded stops the singleton's event from keeping a reference to a
        /// closed window.
        /// </summary>
        private void WindowLogging_Closing(object sender, CancelEventArgs e)
        {
            Singleton<UIConfig>.Instance.LogEventChanged -= this.Instance_LogEventChanged;
            Singleton<UIConfig>.Instance.Logging = false;
        }
        private void Instance_LogEventChanged(object sender, LoggingValue v)
        {
            FrameworkElement el = v.GetGui();
            if (el.IsEnabled)
                this.lbItems.Items.Insert(0, el);
        }
        /// <summary>
        /// Only the displayed list is emptied. UIConfig.LogEvents is untouched, so a newly opened
        /// window lists those events again.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.lbItems.Items.Clear();
        }
        /// <summary>
        /// Exports the rows as shown, top to bottom, with no header row. Each item is cast to
        /// StackPanel and its Tag read as the LoggingValue.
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
                        foreach (StackPanel sp in this.lbItems.Items)
                        {
                            LoggingValue v = sp.Tag as LoggingValue;
                            sw.WriteLine("{0};{1};{2}", v.Time.ToString(), v.Module, v.Message);
                        }
                        sw.Flush();
                    }
                }
            }
            catch(Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Cuts the list into pages of 30 rows: for example, 65 rows give pages of 30, 30 and 5,
        /// and an empty list gives no pages. New elements are built with GetGui because an element
        /// already shown in the list box cannot take a second parent.
        /// </summary>
        private void btnExportPdf_Click(object sender, RoutedEventArgs e)
        {
            List<UIElement> elements = new List<UIElement>();

            int i = 0;
            while (i < this.lbItems.Items.Count)
            {
                StackPanel sp = new StackPanel();
                for (int j = 0; j < 30 && i < this.lbItems.Items.Count; j++, i++)
                {
                    FrameworkElement el = this.lbItems.Items[i] as FrameworkElement;
                    sp.Children.Add(((LoggingValue)el.Tag).GetGui());
                }
                elements.Add(sp);
            }

            Singleton<PcConfig>.Instance.PrintDocument(Singleton<PcConfig>.Instance.GetString("logging"), elements);
        }
    }
}
