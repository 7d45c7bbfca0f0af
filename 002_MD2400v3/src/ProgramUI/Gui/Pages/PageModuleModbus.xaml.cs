/*
 * Edits the settings of a Modbus module object. The constructor sets the numeric ranges, loads the
 * module's current values into the controls and only then attaches the change handlers. Each
 * handler writes the new value straight back into the same module object. Port text is checked
 * before it is stored, and the timeout checkbox turns the timeout-value control on or off.
 */
using MisaVia;
using MD2400v3.Gui.UserControls;
using MD2400v3.ProgramUI.Data.Parameters;
using MD2400v3.ProgramUI.Gui.UserControls;
using MD2400v3.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.ProgramUI.Gui.Pages
{
    /// <summary>
    /// Logica di interazione per PageModuleModbus.xaml
    /// </summary>
    public partial class PageModuleModbus : UserControlModuleBase
    {
        //-------
        //FIELDS
        //-------
        private ParameterUIModuleModbus mModule;

        //----------
        //PROPERTIES
        //----------
        public override ParameterUIModule Module => mModule;

        public PageModuleModbus(ParameterUIModuleModbus module)
        {
            InitializeComponent();
            mModule = module;
            // Allowed ranges: 1–2 clients, offset 0 or 1, timeout 2–60 (minutes, as the label
            // shows).
            numMaxClient.Minimum = 1;
            numMaxClient.Maximum = 2;
            numOffset.Minimum = 0;
            numOffset.Maximum = 1;
            numTimeOutValue.Minimum = 2;
            numTimeOutValue.Maximum = 60;

            tbPort.Text = module.Port.ToString();
            numMaxClient.Value = module.MaxClient;
            numOffset.Value = module.Offset;
            cbTimeOut.IsChecked = module.TimeOut;
            numTimeOutValue.Value = module.TimeOutValue;

            // Handlers are attached after the initial values are loaded, so loading the controls
            // does not raise these events and write the same values back into the module.
            tbPort.TextChanged += tbPort_TextChanged;
            numMaxClient.ValueChanged += numMaxClient_Changed;
            numOffset.ValueChanged += numOffset_Changed;
            numTimeOutValue.ValueChanged += numTimeOutValue_Changed;
            // Makes the timeout-value control's enabled state match the loaded TimeOut flag.
            CheckTimeoutEnabled();
        }

        protected override void LanguageChanged(object sender)
        {
            // Labels are read again from the localized strings by key, so they follow the current
            // language.
            lblServer.Content = Singleton<PcConfig>.Instance.GetString("server");
            lblPort.Content = Singleton<PcConfig>.Instance.GetString("port");
            lblMaxClient.Content = Singleton<PcConfig>.Instance.GetString("max_client");
            lblOffset.Content = Singleton<PcConfig>.Instance.GetString("offset");
            lblTimeOut.Content = Singleton<PcConfig>.Instance.GetString("timeout");
            lblTimeOutInterval.Content = Singleton<PcConfig>.Instance.GetString("timeout_value");
            lblMinutes.Content = Singleton<PcConfig>.Instance.GetString("minutes");
        }

        private void CheckTimeoutEnabled()
        {
            numTimeOutValue.Enabled = mModule.TimeOut;
            numTimeOutValue.Enabled = mModule.TimeOut;
        }

        private bool Validate(TextBox tb, bool validation, string errorMessage)
        {
            ToolTip tt = new ToolTip();
            tt.Content = errorMessage;
            // Picks the normal or the error template from this control's resources based on the
            // check result; the tooltip shows only on failure.
            tb.Template = FindResource(validation ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tb.ToolTip = validation ? null : tt;

            return validation;
        }

        private void tbPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            // If the text fails the port check (e.g. "abc"), int.Parse is skipped and Port keeps
            // its last valid value.
            bool validation = Validate(tbPort, ValidationUtilities.ValidatePortTcp(tbPort.Text), Singleton<PcConfig>.Instance.GetString("invalid_port"));
            if (validation)
            {
                mModule.Port = int.Parse(tbPort.Text);
            }
            SetValidation(tbPort, validation);
        }

        private void numMaxClient_Changed(object sender, int i)
        {
            mModule.MaxClient = i;
        }

        private void numOffset_Changed(object sender, int i)
        {
            mModule.Offset = i;
        }

        private void cbTimeOut_Checked(object sender, RoutedEventArgs e)
        {
            // A null IsChecked counts as unchecked.
            mModule.TimeOut = cbTimeOut.IsChecked.GetValueOrDefault();
            CheckTimeoutEnabled();
        }

        private void numTimeOutValue_Changed(object sender, int i)
        {
            mModule.TimeOutValue = i;
        }
    }
}
