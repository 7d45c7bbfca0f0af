/*
 * Binds a web host module that has several servers to its settings page. The servers grid works
 * directly on the module's Servers list, and the port box writes only accepted ports. The timeout
 * count and interval controls write through their value handlers. The timeout check box stores the
 * flag and then calls CheckTimeoutEnabled, so the count and interval controls follow the module's
 * TimeOut both at load and after each toggle.
 */
using MisaVia;
using MD2400v3.ProgramUI.Data.Parameters;
using MD2400v3.ProgramUI.Gui.UserControls;
using MD2400v3.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.ProgramUI.Gui.Pages
{
    /// <summary>
    /// Settings page of the web host module with several servers; the grid edits the servers in
    /// place, the other edits are written straight into the module.
    /// </summary>
    public partial class PageModuleWebhost : UserControlModuleBase
    {
        #region Variables
        private ParameterUIModuleWebhostMulti mModule;
        #endregion

        #region Getter/Setter
        public override ParameterUIModule Module => mModule;
        #endregion

        #region Functions
        public PageModuleWebhost(ParameterUIModuleWebhostMulti module)
        {
            InitializeComponent();
            mModule = module;
            // The max count range is 1..100 and the interval range is 1..3600, both set before the
            // values are loaded.
            numTimeOutMaxCount.Minimum = 1;
            numTimeOutMaxCount.Maximum = 100;
            numTimeOutInterval.Minimum = 1;
            numTimeOutInterval.Maximum = 3600;

            // The grid gets the same list object as the module, so adding or editing servers in
            // the grid changes the module.
            dgServers.ItemsSource = module.Servers;
            tbPort.Text = module.Port.ToString();
            cbTimeOut.IsChecked = module.TimeOut;
            numTimeOutMaxCount.Value = module.TimeOutMaxCount;
            numTimeOutInterval.Value = module.TimeOutInterval;

            // Attached after filling, so loading the values does not write them back.
            tbPort.TextChanged += tbPort_TextChanged;
            numTimeOutMaxCount.ValueChanged += (o, i) => mModule.TimeOutMaxCount = i;
            numTimeOutInterval.ValueChanged += (o, i) => mModule.TimeOutInterval = i;
            // This runs last, so the count and interval controls start enabled or disabled to
            // match the loaded TimeOut flag.
            CheckTimeoutEnabled();
        }

        protected override void LanguageChanged(object sender)
        {
            lblServers.Content = Singleton<PcConfig>.Instance.GetString("servers");
            // Columns are addressed by position, so these headers must follow the grid's column
            // order.
            dgServers.Columns[0].Header = Singleton<PcConfig>.Instance.GetString("name");
            dgServers.Columns[1].Header = Singleton<PcConfig>.Instance.GetString("server");
            dgServers.Columns[2].Header = Singleton<PcConfig>.Instance.GetString("out_service");
            lblPort.Content = Singleton<PcConfig>.Instance.GetString("port");
            lblTimeOut.Content = Singleton<PcConfig>.Instance.GetString("timeout");
            lblTimeOutMaxCount.Content = Singleton<PcConfig>.Instance.GetString("timeout_max_count");
            lblTimeOutInterval.Content = Singleton<PcConfig>.Instance.GetString("timeout_interval");
        }

        /// <summary>
        /// Count and interval are editable only while the timeout control is on.
        /// </summary>
        private void CheckTimeoutEnabled()
        {
            // This reads the stored module flag, not the check box, so TimeOut must be stored
            // before the call, as cbTimeOut_Checked does.
            numTimeOutMaxCount.Enabled = mModule.TimeOut;
            numTimeOutInterval.Enabled = mModule.TimeOut;
        }

        private void tbPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Validate(tbPort, ValidationUtilities.ValidatePortTcp(tbPort.Text), Singleton<PcConfig>.Instance.GetString("invalid_port")))
            {
                // int.Parse runs only after the TCP port check has passed, and an invalid text
                // leaves the module's previous port in place.
                mModule.Port = int.Parse(tbPort.Text);
            }
        }

        private void cbTimeOut_Checked(object sender, RoutedEventArgs e)
        {
            // The flag is stored before the refresh; in the opposite order the controls would
            // follow the old value.
            mModule.TimeOut = cbTimeOut.IsChecked.GetValueOrDefault();
            CheckTimeoutEnabled();
        }
        #endregion
    }
}
