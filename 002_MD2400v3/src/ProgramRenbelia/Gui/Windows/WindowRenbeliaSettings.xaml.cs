/*
 * A settings window for choosing the serial port, which is stored as text in
 * RenbeliaConfig.Comport. The port list is loaded when the window opens and again whenever the
 * refresh button is clicked.
 */
using MisaVia;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.ProgramRenbelia.Gui.Windows
{
    public partial class WindowRenbeliaSettings : WindowBaseRenbelia
    {
        public WindowRenbeliaSettings()
        {
            InitializeComponent();
            RefreshComPorts();
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("settings");
            lblComport.Text = Singleton<PcConfig>.Instance.GetString("com_port");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
            ttComport.Content = Singleton<PcConfig>.Instance.GetString("com_port_tt");
        }

        /// <summary>
        /// The saved port is preselected only when it is non-empty, and nothing is selected if it
        /// is not among the listed ports.
        /// </summary>
        private void RefreshComPorts()
        {
            cbComport.ItemsSource = SerialProtocol.GetComPorts();
            if (!string.IsNullOrEmpty(Singleton<RenbeliaConfig>.Instance.Comport))
            {
                cbComport.SelectedItem = Singleton<RenbeliaConfig>.Instance.Comport;
            }
        }

        private void btnRefreshComports_Click(object sender, RoutedEventArgs e)
        {
            RefreshComPorts();
        }

        /// <summary>
        /// Without a selection, the stored port stays unchanged and the window still closes.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (cbComport.SelectedItem != null)
            {
                Singleton<RenbeliaConfig>.Instance.Comport = cbComport.SelectedItem.ToString();
            }
            Close();
        }
    }
}
