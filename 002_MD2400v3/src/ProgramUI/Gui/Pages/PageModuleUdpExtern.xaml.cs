/*
 * Binds one external UDP module to its settings page. The constructor sets the ranges and shows or
 * hides the extended panel according to the module version. It then fills every control from the
 * module and only after that attaches the change handlers. Each handler writes an accepted value
 * into the module that the page exposes as Module, and the server and port boxes write only when
 * their check passes. LanguageChanged relabels the controls from the PcConfig strings.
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
    /// Settings page of the external UDP module; every accepted edit is written straight into the
    /// module.
    /// </summary>
    public partial class PageModuleUdpExtern : UserControlModuleBase
    {
        #region Variables
        private ParameterUIModuleUdpExtern mModule;
        #endregion

        #region Getter/Setter
        public override ParameterUIModule Module => mModule;
        #endregion

        #region Functions
        public PageModuleUdpExtern(ParameterUIModuleUdpExtern module)
        {
            InitializeComponent();
            mModule = module;
            // The interval range is 1..3600 and the max count range is 1..100, both set before the
            // values are loaded.
            numInterval.Minimum = 1;
            numInterval.Maximum = 3600;
            numMaxCount.Minimum = 1;
            numMaxCount.Maximum = 100;
            // Interval, max count and fault reporting exist from module version 1.2 on.
            pnlExtended.Visibility = module.VersionNumber >= 1.2 ? Visibility.Visible : Visibility.Collapsed;

            tbServer.Text = module.Server;
            tbPort.Text = module.Port.ToString();
            numInterval.Value = module.Interval;
            numMaxCount.Value = module.MaxCount;
            cbEnableFault.IsChecked = module.EnableFault;

            // Attached after filling, so loading the values does not write them back.
            tbServer.TextChanged += tbServer_TextChanged;
            tbPort.TextChanged += tbPort_TextChanged;
            // These handlers copy the control's new value into the module without any check beyond
            // the control's own range.
            numInterval.ValueChanged += (o, i) => mModule.Interval = i;
            numMaxCount.ValueChanged += (o, i) => mModule.MaxCount = i;
        }

        protected override void LanguageChanged(object sender)
        {
            lblServerSettings.Content = Singleton<PcConfig>.Instance.GetString("network_settings");
            lblServer.Content = Singleton<PcConfig>.Instance.GetString("server");
            lblPort.Content = Singleton<PcConfig>.Instance.GetString("port");
            lblInterval.Content = Singleton<PcConfig>.Instance.GetString("interval");
            lblMaxCount.Content = Singleton<PcConfig>.Instance.GetString("max_count");
            lblEnableFault.Content = Singleton<PcConfig>.Instance.GetString("enable_fault");
        }

        private void tbServer_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The server text must pass the IP check; otherwise the module keeps its previous
            // server.
            if (Validate(tbServer, ValidationUtilities.ValidateIp(tbServer.Text), Singleton<PcConfig>.Instance.GetString("invalid_ip")))
            {
                mModule.Server = tbServer.Text;
            }
        }

        private void tbPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Validate(tbPort, ValidationUtilities.ValidatePortTcp(tbPort.Text), Singleton<PcConfig>.Instance.GetString("invalid_port")))
            {
                // int.Parse runs only after the TCP port check has accepted the text, and while
                // the text is rejected the module keeps its previous port.
                mModule.Port = int.Parse(tbPort.Text);
            }
        }

        private void cbEnableFault_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, and an indeterminate box stores false.
            mModule.EnableFault = cbEnableFault.IsChecked.GetValueOrDefault();
        }
        #endregion
    }
}
