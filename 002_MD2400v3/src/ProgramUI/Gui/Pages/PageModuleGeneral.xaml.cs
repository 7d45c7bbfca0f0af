/*
 * Edits the general settings of one ParameterUIModuleGeneral: network addresses, bus (io or eam),
 * panel type, module address, running program and central timeout, plus a button that asks the
 * central for its version. The constructor fills the combo boxes and selects the module's current
 * values before it attaches the SelectionChanged handlers, so those initial selections write
 * nothing back. IP text handlers store a value only when it is valid. The bus, type and address
 * combos all go through CheckSetAddress, which caps EAM addresses at MAX_EAM before calling
 * SetAddress. Version replies arrive through PacketReceived; the send callback shows "no
 * connection" instead.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.ProgramUI.Data.Parameters;
using MD2400v3.ProgramUI.Gui.UserControls;
using MD2400v3.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Media;
using System.Text;

namespace MD2400v3.ProgramUI.Gui.Pages
{
    public partial class PageModuleGeneral : UserControlModuleBase
    {
        #region Fields

        /// <summary>
        /// Highest address allowed on the EAM bus; CheckSetAddress keeps the address combo at or
        /// below it while EAM is selected.
        /// </summary>
        private const int MAX_EAM = 2;

        #endregion

        #region Property

        /// <summary>
        /// Set while LanguageChanged reselects the type combo, so the SelectionChanged events that
        /// causes don't reach CheckSetAddress.
        /// </summary>
        private bool mChanging;
        private ParameterUIModuleGeneral mModule;
        public override ParameterUIModule Module => mModule;
        /// <summary>
        /// Program choices: an empty value shown as "none", then one entry per configured module
        /// valued by its module name, which is what ProgramRunning is matched against.
        /// </summary>
        private List<NameValue<string>> mProgram;
        /// <summary>
        /// Value true means EAM at index 1, matching the SelectedIndex chosen from module.EAM.
        /// </summary>
        private List<NameValue<bool>> mBus;
        /// <summary>
        /// Value true means LCD panel at index 1, matching the SelectedIndex chosen from
        /// module.LCD.
        /// </summary>
        private List<NameValue<bool>> mModuleTypes;

        #endregion

        public PageModuleGeneral(ParameterUIModuleGeneral module)
        {
            InitializeComponent();

            mModule = module; 
            mChanging = false;

            mProgram = new List<NameValue<string>>
            {
                new NameValue<string>("", "none", true)
            };

            foreach (var m in MisaVia.Singleton<UIConfig>.Instance.Parameters.Modules)
            {
                mProgram.Add(new NameValue<string>(m.ModuleName, String.Format("ui_{0}", m.ModuleName)));
            }

            mBus = new List<NameValue<bool>>
            {
                new NameValue<bool>(false, "io", true),
                new NameValue<bool>(true, "eam", true)
            };

            mModuleTypes = new List<NameValue<bool>>
            {
                new NameValue<bool>(false, "control_panel", true),
                new NameValue<bool>(true, "lcd_panel", true)
            };

            // The version gates features: for example VersionNumber 0.1 enables the ask-version
            // button but keeps the timeout panel collapsed, which needs 0.2.
            btnAskVersion.IsEnabled = module.VersionNumber >= 0.1;
            pnlTimeout.Visibility = module.VersionNumber >= 0.2 ? Visibility.Visible : Visibility.Collapsed;

            cbProgram.ItemsSource = mProgram;
            cbProgram.DisplayMemberPath = "Name";

            cbBus.ItemsSource = mBus;
            cbBus.DisplayMemberPath = "Name";

            cbTypeModule.ItemsSource = mModuleTypes;
            cbTypeModule.DisplayMemberPath = "Name";

            // Module addresses 1 to 8 are offered as boxed ints; CheckSetAddress unboxes them with
            // an int cast.
            for (int i = 1; i <= 8; ++i)
            {
                cbAddress.Items.Add(i);
            }

            // A zero timeout offers only 0, so it can't be changed here. Any other value offers 2
            // to 60 minutes, and a value outside that range leaves nothing selected.
            if (module.TimeoutCentralMinutes == 0)
            {
                cbTimeOut.Items.Add(0);
            }
            else
            {
                for (int i = 2; i <= 60; ++i)
                {
                    cbTimeOut.Items.Add(i);
                }
            }

            tbIpAddress.Text = module.IpAddress;
            tbSubnet.Text = module.Netmask;
            tbGateway.Text = module.Gateway;
            // Find returns null when ProgramRunning matches no entry, which leaves the program
            // combo empty.
            cbProgram.SelectedItem = mProgram.Find((v) => { return v.Value == module.ProgramRunning; });
            cbBus.SelectedIndex = module.EAM ? 1 : 0;
            cbTypeModule.SelectedIndex = module.LCD ? 1 : 0;
            // A RawAddress outside 1..8 is not in the list, so nothing gets selected.
            cbAddress.SelectedItem = module.RawAddress;
            cbTimeOut.SelectedItem = module.TimeoutCentralMinutes;

            // cbBus already has a selection here, which CheckGuiSetAddress relies on.
            CheckGuiSetAddress();

            // Attached only after the initial selections, so filling the page doesn't write to the
            // module.
            cbBus.SelectionChanged += CbBus_SelectionChanged;
            cbTypeModule.SelectionChanged += CbTypeModule_SelectionChanged;
            cbAddress.SelectionChanged += CbAddress_SelectionChanged;
            cbProgram.SelectionChanged += CbProgram_SelectionChanged;
            cbTimeOut.SelectionChanged += CbTimeOut_SelectionChanged;
        }

        protected override void LanguageChanged(object sender)
        {
            lblNetworkSettings.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("network_settings");
            lblIpAddress.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("ip_address");
            lblSubnet.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("subnet");
            lblGateway.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("gateway");
            lblCentralSettings.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("central_settings");
            lblBus.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("bus");
            lblTypeModule.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("type_module");
            lblAddressModule.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("address_module");
            lblProgramSettings.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("program_settings");
            lblProgram.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("program");
            lblFunctions.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("functions");
            lblTimeout.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("timeout");
            lblMinutes.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("minutes");
            btnAskVersion.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("ask_version_central");

            // Clearing and restoring the index sets the type selection again with mChanging
            // raised, so CbTypeModule_SelectionChanged skips CheckSetAddress; Items.Refresh then
            // rebuilds the list display.
            if (cbTypeModule.SelectedItem != null)
            {
                mChanging = true;
                var val = cbTypeModule.SelectedIndex;

                cbTypeModule.SelectedIndex = -1;
                cbTypeModule.SelectedIndex = val;
                mChanging = false;
            }

            cbTypeModule.Items.Refresh();
            
        }

        protected override void PacketReceived(object sender, SerialProtocolEventArgs i)
        {
            // Only code 34 is handled: its body is shown as ASCII text on a translucent green
            // background, and the timeout callback uses red for the same border.
            var eamPacket = new EamPacket(i.Packet);
            switch(eamPacket.Code)
            {
                case 34:
                    lblCentralVersion.Content = Encoding.ASCII.GetString(eamPacket.Body.ToArray());
                    borderCentralVersion.Background = new SolidColorBrush(Color.FromArgb(75, 0, 255, 0));
                    break;
            }
        }

        #region Check Address

        private void CheckGuiSetAddress()
        {
            // Requires a bus selection. On EAM the type combo is disabled and hidden but keeps its
            // layout space.
            var isEAM = (cbBus.SelectedItem as NameValue<bool>).Value;
            cbTypeModule.IsEnabled = !isEAM;
            cbTypeModule.Visibility = isEAM ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// On EAM with an address above MAX_EAM, the address combo is reset instead of saved: to
        /// RawAddress if that is within the cap, otherwise 1. For example, EAM with address 5 and
        /// RawAddress 2 selects 2; that change re-enters here through CbAddress_SelectionChanged,
        /// and SetAddress then gets 2.
        /// </summary>
        private void CheckSetAddress()
        {
            var isEAM = (cbBus.SelectedItem as NameValue<bool>).Value;
            var isLCD = (cbTypeModule.SelectedItem as NameValue<bool>).Value;

            CheckGuiSetAddress();

            if(isEAM && ((int)cbAddress.SelectedItem) > MAX_EAM)
            {
                cbAddress.SelectedItem = mModule.RawAddress > MAX_EAM ? 1 : mModule.RawAddress;
            }
            else
            {
                mModule.SetAddress(isEAM, isLCD, (int)cbAddress.SelectedItem);
            }
        }

        #endregion

        #region Ip, Netmask and Gateway

        /// <summary>
        /// Only marks the box: the error template and translated invalid_ip tooltip are applied
        /// when ValidateIp fails. Callers record the result with SetValidation.
        /// </summary>
        private bool ValidateIpTextBox(TextBox tb)
        {
            var valid = ValidationUtilities.ValidateIp(tb.Text);

            ToolTip toolTip = new ToolTip();
            toolTip.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("invalid_ip");

            tb.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tb.ToolTip = valid ? null : toolTip;

            return valid;
        }

        private void tbIpAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            var valid = ValidateIpTextBox(tbIpAddress);
            // Invalid text keeps the module's previous address, but the box is still recorded as
            // invalid below.
            if (valid)
            {
                mModule.IpAddress = tbIpAddress.Text;
            }
            
            SetValidation(tbIpAddress, valid);
        }

        private void tbSubnet_TextChanged(object sender, TextChangedEventArgs e)
        {
            var valid = ValidateIpTextBox(tbSubnet);
            if (valid)
            {
                mModule.Netmask = tbSubnet.Text;
            }

            SetValidation(tbSubnet, valid);
        }

        private void tbGateway_TextChanged(object sender, TextChangedEventArgs e)
        {
            var valid = ValidateIpTextBox(tbGateway);
            if (valid)
            {
                mModule.Gateway = tbGateway.Text;
            }

            SetValidation(tbGateway, valid);
        }

        #endregion

        #region Comboboxes

        private void CbBus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CheckSetAddress();
        }

        private void CbTypeModule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(!mChanging)
                CheckSetAddress();
        }

        private void CbProgram_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var val = (cbProgram.SelectedItem as NameValue<string>).Value;
            // Writes only when the value changes; Equals needs ProgramRunning to be non-null.
            if (!mModule.ProgramRunning.Equals(val))
            {
                mModule.ProgramRunning = val;
            }
        }

        private void CbTimeOut_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mModule.TimeoutCentralMinutes = (int)cbTimeOut.SelectedItem;
        }

        private void CbAddress_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CheckSetAddress();
        }

        #endregion

        private void btnAskVersion_Click(object sender, RoutedEventArgs e)
        {
            // The callback given to Send marks the version label red with no_connection; a reply
            // is handled in PacketReceived.
            MisaVia.Singleton<UIConfig>.Instance.Serial.Send(EamConfig.AskCentralVersion(MisaVia.Singleton<UIConfig>.Instance.Packet()), TimeOutCallBack);
        }

        private void TimeOutCallBack(List<byte> data)
        {
            lblCentralVersion.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("no_connection");
            borderCentralVersion.Background = new SolidColorBrush(Color.FromArgb(75, 255, 0, 0));
        }
    }
}
