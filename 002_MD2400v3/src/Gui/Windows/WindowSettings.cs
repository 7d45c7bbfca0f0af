/*
 * Edits the application's local settings: serial port, UI language, display scaling, file-format
 * and JSON-export flags, and two developer-only flags. The constructor loads each control from the
 * PcConfig singleton and the saved port setting. Nothing is written until Apply, which copies the
 * controls back to PcConfig, saves the port only when it changed, and closes the window. The
 * legacy and Soteria controls are collapsed and disabled unless the developer flag is set, yet
 * Apply still writes their checked state.
 */
using System.Windows;
using System.Windows.Controls;

using MisaVia;
using MisaVia.Protocol;

using MD2400v3.Data.Gui;
using MD2400v3.Properties;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowSettings : WindowBase
    {
        public WindowSettings()
            : base(false, false, false)
        {
            InitializeComponent();
            cbLegacy.IsChecked = Singleton<PcConfig>.Instance.Legacy;
            cbLegacy.IsEnabled = Singleton<PcConfig>.Instance.Developer;
            cbSoteria.IsChecked = Singleton<PcConfig>.Instance.Soteria;
            cbSoteria.IsEnabled = Singleton<PcConfig>.Instance.Developer;
            cbStandardFile.IsChecked = Singleton<PcConfig>.Instance.StandardFileFormat;
            cbExportJson.IsChecked = Singleton<PcConfig>.Instance.ExportJson;
            cbLanguage.ItemsSource = Singleton<PcConfig>.Instance.ConfigLanguages;
            cbLanguage.DisplayMemberPath = "Name";
            cbLanguage.SelectedItem = Singleton<PcConfig>.Instance.Language;
            RefreshComPorts();
            cbScaling.DisplayMemberPath = "Name";
            cbScaling.Items.Add(new NameValue<int>(100, "scaling_standard", true, true));
            cbScaling.Items.Add(new NameValue<int>(125, "scaling_medium", true, true));
            cbScaling.Items.Add(new NameValue<int>(140, "scaling_high", true, true));
            // IndexOf looks up a throwaway NameValue holding only the stored scaling value; if no
            // item compares equal to it, the result is -1 and no scaling is selected, so Apply
            // then leaves Scaling unchanged.
            cbScaling.SelectedIndex = cbScaling.Items.IndexOf(new NameValue<int>(Singleton<PcConfig>.Instance.Scaling, string.Empty, false, false));

            lblLegacy.Visibility = Singleton<PcConfig>.Instance.Developer ? Visibility.Visible : Visibility.Collapsed;
            cbLegacy.Visibility = Singleton<PcConfig>.Instance.Developer ? Visibility.Visible : Visibility.Collapsed;
            lblSoteria.Visibility = Singleton<PcConfig>.Instance.Developer ? Visibility.Visible : Visibility.Collapsed;
            cbSoteria.Visibility = Singleton<PcConfig>.Instance.Developer ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("settings");
            lblLegacy.Text = Singleton<PcConfig>.Instance.GetString("legacy");
            // Soteria is the one label given fixed text instead of a localized string.
            lblSoteria.Text = "Soteria";
            lblStandardFile.Text = Singleton<PcConfig>.Instance.GetString("standard_file_format");
            // Builds the label from the localized export word followed by a fixed " Json".
            lblExportJson.Text = string.Format("{0} Json", Singleton<PcConfig>.Instance.GetString("export"));
            lblComport.Text = Singleton<PcConfig>.Instance.GetString("com_port");
            lblLanguage.Text = Singleton<PcConfig>.Instance.GetString("language_application");
            lblScaling.Text = Singleton<PcConfig>.Instance.GetString("scaling");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
            ttComport.Content = Singleton<PcConfig>.Instance.GetString("com_port_tt");
            ttLanguage.Content = Singleton<PcConfig>.Instance.GetString("language_application_tt");
            ttScaling.Content = Singleton<PcConfig>.Instance.GetString("scaling_tt");
        }

        private void RefreshComPorts()
        {
            // Re-reading the ports replaces the list, so the refresh button picks up ports
            // attached after the window opened.
            cbComport.ItemsSource = SerialProtocol.GetComPorts();
            if (!string.IsNullOrEmpty(Settings.Default["comport"].ToString()))
            {
                cbComport.SelectedItem = Settings.Default["comport"].ToString();
            }
        }

        private void btnRefreshComports_Click(object sender, RoutedEventArgs e) => RefreshComPorts();

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // The port is saved and the serial link stopped only when a port is picked and it
            // differs from the saved one; picking the same port leaves the open connection
            // untouched.
            if (cbComport.SelectedItem != null && !Settings.Default["comport"].Equals(cbComport.SelectedItem.ToString()))
            {
                Settings.Default["comport"] = cbComport.SelectedItem.ToString();
                Settings.Default.Save();
                Singleton<PcConfig>.Instance.Serial.Stop();
            }

            if (cbScaling.SelectedItem != null)
            {
                Singleton<PcConfig>.Instance.Scaling = (cbScaling.SelectedItem as NameValue<int>).Value;
            }
            // IsChecked is nullable, so comparing with true turns an indeterminate state into
            // false.
            Singleton<PcConfig>.Instance.StandardFileFormat = cbStandardFile.IsChecked == true;
            Singleton<PcConfig>.Instance.ExportJson = cbExportJson.IsChecked == true;
            Singleton<PcConfig>.Instance.Legacy = cbLegacy.IsChecked == true;
            Singleton<PcConfig>.Instance.Soteria = cbSoteria.IsChecked == true;
            // When no language is selected, the as-cast yields null and that null is passed to
            // SetLanguage.
            Singleton<PcConfig>.Instance.SetLanguage(cbLanguage.SelectedItem as ConfigLanguage);
            Close();
        }
    }
}
