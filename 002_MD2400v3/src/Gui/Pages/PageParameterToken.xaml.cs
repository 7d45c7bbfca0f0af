/*
 * Shows the token settings held in a Parameters object and writes the user's combo-box choices
 * back to it. The constructor fills each list and selects the stored values. Each selection
 * handler then copies its new value into mParameter.Token and sets Dirty only when the value
 * really differs. The configuration and number handlers both call CheckEnableMaxCentrals, because
 * the max-centrals box depends on both the enabled flag and the central number. The type handler
 * rebuilds the property panel to match the chosen token version.
 */
using MisaVia;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.Pages;
using MD2400v3.Gui.UserControls;
using Microsoft.Win32;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageParameterToken.xaml
    /// </summary>
    public partial class PageParameterToken : UserControlBase
    {
        private Parameters mParameter = null;
        public PageParameterToken(Parameters parameters)
        {
            InitializeComponent();

            mParameter = parameters;

            // cbNumber gets 0 to 31 (32 entries), while cbMaxCentrals gets 0 to 31 here plus 32 on
            // the next line, so it offers 33 entries.
            for (int i = 0; i < 32; i++)
            {
                cbNumber.Items.Add(i);
                cbMaxCentrals.Items.Add(i);
            }
            cbMaxCentrals.Items.Add(32);

            cbType.DisplayMemberPath = "Name";
            cbType.Items.Add(new NameValue<bool>(false, "v2_token"));
            cbType.Items.Add(new NameValue<bool>(true, "v3_token"));
            // IndexOf looks for the item equal to a probe built from the stored TokenNew. If no
            // item is equal, SelectedIndex becomes -1 and nothing is selected.
            cbType.SelectedIndex = cbType.Items.IndexOf(new NameValue<bool>(mParameter.Token.TokenNew, "", false, false));
            // In legacy mode the type choice is locked here and hidden further down, so the stored
            // token version cannot be changed from this page.
            cbType.IsEnabled = !Singleton<PcConfig>.Instance.Legacy;

            cbConfiguration.DisplayMemberPath = "Name";
            cbConfiguration.Items.Add(new NameValue<bool>(false, "token_disable"));
            cbConfiguration.Items.Add(new NameValue<bool>(true, "token_enable"));
            cbConfiguration.SelectedIndex = cbConfiguration.Items.IndexOf(new NameValue<bool>(mParameter.Token.Enabled, "", false, false));

            // The boxed int is matched by value, so a stored CentralNumber of 5 selects item 5. A
            // value outside 0 to 31 matches no item.
            cbNumber.SelectedItem = mParameter.Token.CentralNumber;
            cbMaxCentrals.SelectedItem = mParameter.Token.MaxCentrals;
            lblType.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Collapsed : Visibility.Visible;
            cbType.Visibility = Singleton<PcConfig>.Instance.Legacy ? Visibility.Collapsed : Visibility.Visible;

            CheckEnableMaxCentrals();
        }

        protected override void LanguageChanged(object sender)
        {
            // Reloads every label and tooltip text by key from the current PcConfig strings.
            lblGeneralSettings.Content = Singleton<PcConfig>.Instance.GetString("settings");
            lblConfiguration.Content = Singleton<PcConfig>.Instance.GetString("configuration");
            lblNumber.Content = Singleton<PcConfig>.Instance.GetString("number");
            ttNumber.Content = Singleton<PcConfig>.Instance.GetString("token_number_tt");
            lblMaxCentrals.Content = Singleton<PcConfig>.Instance.GetString("max_centrals");
            ttMaxCentrals.Content = Singleton<PcConfig>.Instance.GetString("token_max_centrals_tt");
            lblType.Content = Singleton<PcConfig>.Instance.GetString("type");
            lblProperties.Content = Singleton<PcConfig>.Instance.GetString("properties");
        }

        private void CheckEnableMaxCentrals()
        {
            // Max centrals is editable only on central 0 with the token enabled. For example,
            // number 0 with the token disabled, or number 2 with it enabled, both leave the box
            // disabled.
            cbMaxCentrals.IsEnabled = (mParameter.Token.CentralNumber == 0 && mParameter.Token.Enabled == true);
        }

        private void cbConfiguration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool configNew = (cbConfiguration.SelectedItem as NameValue<bool>).Value;

            // The panel follows the selection even when the stored value already matches, so the
            // initial selection also sets it.
            pnlTokenProperties.IsEnabled = configNew;

            if (mParameter.Token.Enabled != configNew)
            {
                mParameter.Token.Enabled = configNew;
                // Enabled is assigned first, so this check sees the new state. AutomaticReset is
                // cleared only on the change to enabled, after the warning is shown.
                if (mParameter.General.AutomaticReset && mParameter.Token.Enabled == true)
                {
                    MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_automatic_reset_clear"), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    mParameter.General.AutomaticReset = false;
                }
                mParameter.Dirty = true;
            }

            CheckEnableMaxCentrals();
        }

        private void cbNumber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int number = (int)cbNumber.SelectedItem;

            if (mParameter.Token.CentralNumber != number)
            {
                // set all central lines and action values to the new 'token central number'
                foreach(ControlLine cl in mParameter.ControlLines.FindAll(cl => cl.Central == mParameter.Token.CentralNumber))
                {
                    cl.Central = number;
                }

                foreach(ActionValue av in mParameter.Blob.ActionValues.FindAll(av => av.Central == mParameter.Token.CentralNumber))
                {
                    av.Central = number;
                }

                mParameter.Token.CentralNumber = number;
                mParameter.Dirty = true;
            }

            CheckEnableMaxCentrals();
        }

        private void cbMaxCentrals_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The unboxing cast works because cbMaxCentrals holds only ints.
            int maxCentrals = (int)cbMaxCentrals.SelectedItem;

            if (mParameter.Token.MaxCentrals != maxCentrals)
            {
                mParameter.Token.MaxCentrals = maxCentrals;
                mParameter.Dirty = true;
            }
        }

        private void cbType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool isNew = (cbType.SelectedItem as NameValue<bool>).Value;

            if (mParameter.Token.TokenNew != isNew)
            {
                mParameter.Token.TokenNew = isNew;
                mParameter.Dirty = true;
            }

            // The panel is cleared and rebuilt on every selection, even when TokenNew did not
            // change, so the previous property page is always discarded.
            pnlTokenProperties.Children.Clear();

            if (isNew)
            {
                pnlTokenProperties.Children.Add(new PageTokenPropertyV3(mParameter));
            }
            else
            {
                pnlTokenProperties.Children.Add(new PageTokenPropertyV2(mParameter));
            }
        }
    }
}
