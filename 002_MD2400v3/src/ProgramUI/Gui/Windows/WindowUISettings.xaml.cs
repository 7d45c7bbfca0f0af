/*
 * Lets the user pick a serial port from the list that SerialProtocol.GetComPorts returns and
 * stores the choice in UIConfig.Instance.Comport. The constructor fills the list once and
 * preselects the stored port, the refresh button queries the ports again, and Apply writes the
 * selection before closing the window.
 */
using MisaVia;
using MD2400v3.ProgramUI.Data;
using MD2400v3.Utilities;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.ProgramUI.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowUISettings.xaml
    /// </summary>
    public partial class WindowUISettings : WindowBaseUI
    {
        #region Constructors...
        public WindowUISettings() : base()
        {
            InitializeComponent();
            RefreshComPorts();
        }
        #endregion

        #region Language support...
        protected override void LanguageChanged(object sender)
        {
            Title = PcConfig.Instance.GetString("settings");
            lblComport.Text = PcConfig.Instance.GetString("com_port");
            btnApply.Content = PcConfig.Instance.GetString("apply");
            ttComport.Content = PcConfig.Instance.GetString("com_port_tt");
        }
        #endregion

        #region Private methods...
        private void RefreshComPorts()
        {
            cbComport.ItemsSource = SerialProtocol.GetComPorts();
            // The stored port is preselected only when one exists, so a first run starts with no
            // selection.
            if (!string.IsNullOrEmpty(UIConfig.Instance.Comport))
            {
                cbComport.SelectedItem = UIConfig.Instance.Comport;
            }
        }

        private void btnRefreshComports_Click(object sender, RoutedEventArgs e)
        {
            RefreshComPorts();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the stored port is left unchanged, but the window still
            // closes.
            if (cbComport.SelectedItem !=null)
            {
                UIConfig.Instance.Comport = cbComport.SelectedItem.ToString();
            }
            this.Close();
        }
        #endregion
    }
}
