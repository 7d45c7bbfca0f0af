/*
 * Lets the user choose the COM port for the cloud module from the ports the system lists now. The
 * choice is stored in CloudConfig.Comport when Apply is pressed, and the main window's heartbeat
 * opens that port on a later tick.
 */
using MisaVia;
using MD2400v3.Gui.UserControls;
using MD2400v3.Gui.Windows;
using System;
using System.Windows;
using MD2400v3.Data.Gui;
using System.Text;

namespace MD2400v3.ProgramCloud.Gui.Windows
{
    /// <summary>
    /// Interaktionslogik für WindowCloudSettings.xaml
    /// Interaction logic for WindowCloudSettings.xaml
    /// </summary>
    public partial class WindowCloudSettings : WindowBaseCloud
    {
        public WindowCloudSettings()
        {
            InitializeComponent();
            RefreshComPorts();
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("settings");
            lblComportRemark.Text = Singleton<PcConfig>.Instance.GetString("cloud_com_port_remark");
            lblComport.Text = Singleton<PcConfig>.Instance.GetString("com_port");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
            ttComport.Content = Singleton<PcConfig>.Instance.GetString("com_port_tt");
        }

        private void RefreshComPorts()
        {
            // Lists the ports present now; a configured port is preselected only if it is in this
            // list, otherwise nothing is selected.
            cbComport.ItemsSource = SerialProtocol.GetComPorts();
            if (!String.IsNullOrEmpty(Singleton<CloudConfig>.Instance.Comport))
            {
                cbComport.SelectedItem = Singleton<CloudConfig>.Instance.Comport;
            }
        }

        private void btnRefreshComports_Click(object sender, RoutedEventArgs e)
        {
            RefreshComPorts();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // With no selection Apply keeps the stored port and just closes the window.
            if (cbComport.SelectedItem != null)
            {
                // The port is only stored here; it is not opened until the next heartbeat tick in
                // the main window.
                Singleton<CloudConfig>.Instance.Comport = cbComport.SelectedItem.ToString();
            }
            Close();
        }
    }
}
