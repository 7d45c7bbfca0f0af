/*
 * Shows and edits a cloud module's network and central settings, held in a ParametersCloud object.
 * The constructor fills the combo boxes and copies the stored values into the controls. From then
 * on, each event handler writes its control's value straight back into that object. The DHCP and
 * automatic-DNS check boxes enable or disable their address boxes, may clear them, and re-raise
 * TextChanged so the text handlers validate again: a disabled box may be empty, while an enabled
 * one must hold a valid IP.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MD2400v3.Data.Gui;
using MD2400v3.ProgramCloud.Data.Parameters;
using MD2400v3.ProgramCloud.Gui.UserControls;
using MD2400v3.Utilities;
using MisaVia;

namespace MD2400v3.ProgramCloud.Gui.Pages
{
    /// <summary>
    /// Lógica de interacción para PageCloudGeneral.xaml
    /// </summary>
    public partial class PageCloudGeneral : UserControlCloudBase
    {
        /// <summary>
        /// The parameters being edited. Every handler writes into this object as soon as its
        /// control changes, and only IP text that passes validation reaches it.
        /// </summary>
        private ParametersCloud mParameter;

        public PageCloudGeneral(ParametersCloud parameter)
        {
            InitializeComponent();
            mParameter = parameter;

            // Module address choices show "1" to "8" but store 48 + i, so picking "1" stores 49
            // and picking "8" stores 56.
            var addressList = new List<NameValue<int>>();
            for (var i = 1; i <= 8; i++)
            {
                addressList.Add(new NameValue<int>(48 + i, i.ToString(), false, true));
            }

            // Both timeout lists hold boxed ints from 2 to 10, which is why the timeout selection
            // handlers can unbox SelectedItem directly to int.
            for (var j = 2; j <= 10; j++)
            {
                cbTimeOut.Items.Add(j);
                cbTimeOutNetwork.Items.Add(j);
            }

            var speed = new List<NameValue<EthernetSpeed>>
            {
                new NameValue<EthernetSpeed>(EthernetSpeed.SPEED_10MB, "10 Mbps", false, true),
                new NameValue<EthernetSpeed>(EthernetSpeed.SPEED_100MB, "100 Mbps", false, true),
                new NameValue<EthernetSpeed>(EthernetSpeed.SPEED_1000MB, "1000 Mbps", false, true)
            };


            cbAddress.ItemsSource = addressList;
            cbAddress.DisplayMemberPath = "Name";
            cbSpeed.ItemsSource = speed;
            cbSpeed.DisplayMemberPath = "Name";

            tbMacAddress.Text = mParameter.MacAddress;
            tbAccessId.Text = mParameter.AccessId;
            tbSerialNumber.Text = mParameter.SerialNumber;
            tbDns1.Text = mParameter.Dns1;
            tbDns2.Text = mParameter.Dns2;
            cbSSH.IsChecked = mParameter.SSH;
            tbIpAddress.Text = mParameter.IpAddress;
            tbSubnet.Text = mParameter.Netmask;
            tbGateway.Text = mParameter.Gateway;
            // The automatic-DNS box can only be used while DHCP is on, matching what
            // cbDHCP_Checked does later.
            cbDnsAutomatic.IsEnabled = mParameter.DHCP;
            cbDnsAutomatic.IsChecked = mParameter.DnsAutomatic;
            cbTimeOutNetworkEnable.IsChecked = mParameter.NetworkTimeoutEnable;
            // Selecting by value works because the stored int, once boxed, equals the matching
            // list item.
            cbTimeOutNetwork.SelectedItem = mParameter.NetworkTimeOut;
            cbTimeOutNetwork.IsEnabled = mParameter.NetworkTimeoutEnable;
            // Find returns null when the stored address is not between 49 and 56, which leaves the
            // address box without a selection.
            var selectedValue = addressList.Find(v => v.Value == mParameter.Address);
            cbAddress.SelectedItem = selectedValue;
            cbTimeOut.SelectedItem = mParameter.TimeOut;
            cbDHCP.IsChecked = mParameter.DHCP;
            cbPing.IsChecked = mParameter.Ping;
            cbSpeed.SelectedItem = speed.Find(s => s.Value == mParameter.Speed);
        }

        /// <summary>
        /// Refreshes every label and tooltip from PcConfig's localized strings; DNS, SSH and Ping
        /// keep fixed text.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            // Texts
            lblNetworkSettings.Content = Singleton<PcConfig>.Instance.GetString("network_settings");
            lblMacAddress.Content = Singleton<PcConfig>.Instance.GetString("mac_address");
            lblAccessId.Content = Singleton<PcConfig>.Instance.GetString("access_id");
            lblSerialNumber.Content = Singleton<PcConfig>.Instance.GetString("cloud_serial_number");
            lblIpAddress.Content = Singleton<PcConfig>.Instance.GetString("ip_address");
            lblSubnet.Content = Singleton<PcConfig>.Instance.GetString("subnet");
            lblGateway.Content = Singleton<PcConfig>.Instance.GetString("gateway");
            lblDns.Content = string.Format("DNS");
            cbDnsAutomatic.Content = Singleton<PcConfig>.Instance.GetString("automatic");
            lblSSH.Content = string.Format("SSH");
            lblPing.Content = string.Format("Ping");
            lblSpeed.Content = Singleton<PcConfig>.Instance.GetString("speed");
            lblCentralSettings.Content = Singleton<PcConfig>.Instance.GetString("central_settings");
            lblAddressModule.Content = Singleton<PcConfig>.Instance.GetString("address_module");
            lblTimeout.Content = Singleton<PcConfig>.Instance.GetString("timeout_report_central_cloud");
            lblTimeout2.Content = Singleton<PcConfig>.Instance.GetString("timeout_network");
            lblMinutes.Content = Singleton<PcConfig>.Instance.GetString("minutes");
            lblMinutes2.Content = Singleton<PcConfig>.Instance.GetString("minutes");
            ttCopyClip1.Content = Singleton<PcConfig>.Instance.GetString("copy_clipboard");
            ttCopyClip2.Content = Singleton<PcConfig>.Instance.GetString("copy_clipboard");
            ttCopyClip3.Content = Singleton<PcConfig>.Instance.GetString("copy_clipboard");
        }

        /// <summary>
        /// Enables or disables each box and empties it when clear is set. It then raises
        /// TextChanged by hand, so each box's own handler validates it again against its new
        /// enabled state, even when the text did not change.
        /// </summary>
        private void ValidationIp(List<TextBox> textBoxes, bool validation, bool clear)
        {
            foreach (var t in textBoxes)
            {
                t.IsEnabled = validation;
                if (clear)
                {
                    t.Text = string.Empty;
                }

                t.RaiseEvent(new TextChangedEventArgs(TextBox.TextChangedEvent, UndoAction.None) {Source = t});
            }
        }

        /// <summary>
        /// Strict check used for enabled boxes: shows the error template and an invalid_ip tooltip
        /// when the text is not a valid IP, and restores the normal template otherwise.
        /// </summary>
        private bool ValidateIpTextBox(TextBox tb)
        {
            var validate = ValidationUtilities.ValidateIp(tb.Text);
            var toolTip = new ToolTip {Content = Singleton<PcConfig>.Instance.GetString("invalid_ip")};

            tb.Template = FindResource(validate ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tb.ToolTip = validate ? null : toolTip;

            return validate;
        }

        /// <summary>
        /// Looser check used for disabled boxes, where empty text is also accepted, so boxes
        /// cleared by DHCP or automatic DNS show no error.
        /// </summary>
        private bool ValidateIpTextBoxEmpty(TextBox tb)
        {
            var validate = ValidationUtilities.ValidateIp(tb.Text) || string.IsNullOrEmpty(tb.Text);
            var toolTip = new ToolTip {Content = Singleton<PcConfig>.Instance.GetString("invalid_ip")};

            tb.Template = FindResource(validate ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tb.ToolTip = validate ? null : toolTip;

            return validate;
        }

        /// <summary>
        /// Worked case: stored DHCP is false and the box gets checked, so change and clear are both
        /// true. The address boxes are disabled and emptied, and their handlers accept and store
        /// the empty text. Unchecking gives clear false, so the boxes are enabled with their
        /// current text and checked strictly.
        /// </summary>
        private void cbDHCP_Checked(object sender, RoutedEventArgs e)
        {
            var checkState = cbDHCP.IsChecked.GetValueOrDefault();
            var change = mParameter.DHCP != checkState;
            // Non-short-circuit and: true only on the off-to-on transition of DHCP.
            var clear = mParameter.DHCP == false & checkState;

            if (change)
            {
                mParameter.DHCP = checkState;
                // Automatic DNS follows DHCP: it is enabled and checked together with DHCP, and
                // disabled and unchecked with it.
                cbDnsAutomatic.IsEnabled = checkState;
                cbDnsAutomatic.IsChecked = checkState;
            }

            ValidationIp(new List<TextBox> {tbIpAddress, tbSubnet, tbGateway}, !checkState, clear);
        }

        /// <summary>
        /// Invalid text is not stored, so the parameter keeps its last valid address while the box
        /// shows the error. Subnet, gateway and both DNS boxes follow the same pattern.
        /// </summary>
        private void tbIpAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            var validate = tbIpAddress.IsEnabled ? ValidateIpTextBox(tbIpAddress) : ValidateIpTextBoxEmpty(tbIpAddress);

            if (validate)
            {
                mParameter.IpAddress = tbIpAddress.Text;
            }

            SetValidation(tbIpAddress, validate);
        }

        private void tbSubnet_TextChanged(object sender, TextChangedEventArgs e)
        {
            var validate = tbSubnet.IsEnabled ? ValidateIpTextBox(tbSubnet) : ValidateIpTextBoxEmpty(tbSubnet);

            if (validate)
            {
                mParameter.Netmask = tbSubnet.Text;
            }

            SetValidation(tbSubnet, validate);
        }

        private void tbGateway_TextChanged(object sender, TextChangedEventArgs e)
        {
            var validate = tbGateway.IsEnabled ? ValidateIpTextBox(tbGateway) : ValidateIpTextBoxEmpty(tbGateway);

            if (validate)
            {
                mParameter.Gateway = tbGateway.Text;
            }

            SetValidation(tbGateway, validate);
        }

        /// <summary>
        /// Same scheme as DHCP for the two DNS boxes: turning automatic DNS on disables and empties
        /// them, and turning it off enables them without clearing.
        /// </summary>
        private void cbDnsAutomatic_Checked(object sender, RoutedEventArgs e)
        {
            var checkState = cbDnsAutomatic.IsChecked.GetValueOrDefault();
            var change = mParameter.DnsAutomatic != checkState;
            var clear = mParameter.DnsAutomatic == false & checkState;

            if (change)
            {
                mParameter.DnsAutomatic = checkState;
            }

            ValidationIp(new List<TextBox> {tbDns1, tbDns2}, !checkState, clear);
        }

        private void tbDns1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var validate = tbDns1.IsEnabled ? ValidateIpTextBox(tbDns1) : ValidateIpTextBoxEmpty(tbDns1);

            if (validate)
            {
                mParameter.Dns1 = tbDns1.Text;
            }

            SetValidation(tbDns1, validate);
        }

        private void tbDns2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var validate = tbDns2.IsEnabled ? ValidateIpTextBox(tbDns2) : ValidateIpTextBoxEmpty(tbDns2);

            if (validate)
            {
                mParameter.Dns2 = tbDns2.Text;
            }

            SetValidation(tbDns2, validate);
        }

        /// <summary>
        /// Stores the box state directly; IsChecked is treated as false when null.
        /// </summary>
        private void cbSSH_Checked(object sender, RoutedEventArgs e)
        {
            var checkState = cbSSH.IsChecked.GetValueOrDefault();
            mParameter.SSH = checkState;
        }

        private void cbPing_Checked(object sender, RoutedEventArgs e)
        {
            var checkState = cbPing.IsChecked.GetValueOrDefault();
            mParameter.Ping = checkState;
        }

        /// <summary>
        /// The network timeout list can only be used while its enable box is checked, but the
        /// chosen value stays stored either way.
        /// </summary>
        private void cbTimeOutNetworkEnable_Checked(object sender, RoutedEventArgs e)
        {
            var checkState = cbTimeOutNetworkEnable.IsChecked.GetValueOrDefault();
            mParameter.NetworkTimeoutEnable = checkState;
            cbTimeOutNetwork.IsEnabled = checkState;
        }

        private void cbTimeOutNetwork_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedTimeOut = (int) cbTimeOutNetwork.SelectedItem;

            mParameter.NetworkTimeOut = selectedTimeOut;
        }

        /// <summary>
        /// The stored address is the item's value (49 to 56), not its shown name.
        /// </summary>
        private void CbAddress_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedAddress = (cbAddress.SelectedItem as NameValue<int>).Value;

            mParameter.Address = selectedAddress;
        }

        private void cbTimeOut_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedTimeOut = (int) cbTimeOut.SelectedItem;

            mParameter.TimeOut = selectedTimeOut;
        }

        /// <summary>
        /// Stores the EthernetSpeed value behind the shown Mbps text.
        /// </summary>
        private void cbSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedSpeed = (cbSpeed.SelectedItem as NameValue<EthernetSpeed>).Value;

            mParameter.Speed = selectedSpeed;
        }

        /// <summary>
        /// Copies the stored parameter value rather than the text box content. These fields are
        /// only loaded into their boxes here and never written back, so the two match.
        /// </summary>
        private void copyAccesId_Clicked(object sender, RoutedEventArgs e)
        {
            Clipboard.SetDataObject(mParameter.AccessId);
        }

        private void copySerial_Clicked(object sender, RoutedEventArgs e)
        {
            Clipboard.SetDataObject(mParameter.SerialNumber);
        }

        private void copyMac_Clicked(object sender, RoutedEventArgs e)
        {
            Clipboard.SetDataObject(mParameter.MacAddress);
        }
    }
}
