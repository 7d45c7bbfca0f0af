/*
 * Shows and edits the installation record held in a Parameters object's Blob: technician,
 * in-service and last-service dates, alarm and rest consumption, battery and QR text. On Loaded
 * the page copies the blob values into its controls. After that, each control's change handler
 * validates the input, switches the box between the normal and error templates, sets or clears an
 * invalid-value tooltip, and passes the result to SetValidation. It writes a value back to the
 * blob, and sets Parameters.Dirty, only when the value is valid and differs from the stored one.
 * LanguageChanged refreshes the labels and tooltips from the PcConfig string table.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using MisaVia;
using MD2400v3.Gui.UserControls;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageDocuInstallation.xaml
    /// </summary>
    public partial class PageDocuInstallation : UserControlBase
    {
        #region Variables

        /// <summary>
        /// Every handler reads mParameter.Blob directly, so this must be non-null before Loaded or
        /// any change handler runs.
        /// </summary>
        private Parameters mParameter;

        #endregion

        #region Properties

        /// <summary>
        /// Write-only. Callers assign it after construction and before Loaded fires.
        /// </summary>
        public Parameters Parameter { set { mParameter = value; } }
        #endregion

        #region Constructeur

        public PageDocuInstallation() : base()
        {
            InitializeComponent();
            // The fields are filled on Loaded rather than here because mParameter cannot be
            // assigned until the constructor has returned.
            Loaded += PageDocuInstallation_Loaded;
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Override of the base hook that fetches each caption by key from the PcConfig singleton.
        /// Labels use plain keys and tooltips use keys ending in _tt, except the in-service
        /// tooltip, which uses installation_date_tt.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            lblInstallation.Content = Singleton<PcConfig>.Instance.GetString("installation");
            lblTechnician.Content = Singleton<PcConfig>.Instance.GetString("technician");
            lblInService.Content = Singleton<PcConfig>.Instance.GetString("in_service");
            lblLastService.Content = Singleton<PcConfig>.Instance.GetString("last_service");
            lblCurrentAlarm.Content = Singleton<PcConfig>.Instance.GetString("current_alarm");
            lblCurrentRest.Content = Singleton<PcConfig>.Instance.GetString("current_rest");
            lblBattery.Content = Singleton<PcConfig>.Instance.GetString("battery");

            ttTechnician.Content = Singleton<PcConfig>.Instance.GetString("technician_tt");
            ttInService.Content = Singleton<PcConfig>.Instance.GetString("installation_date_tt");
            ttLastService.Content = Singleton<PcConfig>.Instance.GetString("last_service_date_tt");
            ttSerialNumber.Content = Singleton<PcConfig>.Instance.GetString("serial_number_tt");
            ttCurrentRest.Content = Singleton<PcConfig>.Instance.GetString("current_rest_tt");
            ttCurrentAlarm.Content = Singleton<PcConfig>.Instance.GetString("current_alarm_tt");           
            ttBattery.Content = Singleton<PcConfig>.Instance.GetString("battery_tt");
        }

        private void PageDocuInstallation_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped in the designer, so the design surface never dereferences mParameter.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Each assignment raises that control's change handler. Because the handlers
                // compare against the blob, Dirty stays false here unless a stored text has
                // trailing whitespace, which the handler trims and writes back.
                tbTechnician.Text = mParameter.Blob.Technician;
                dpInService.SelectedDate = mParameter.Blob.Date;
                dpLastService.SelectedDate = mParameter.Blob.LastService;
                tbCurrentAlarm.Text = mParameter.Blob.ConsumptionAlarm;
                tbCurrentRest.Text = mParameter.Blob.ConsumptionRest;
                tbBattery.Text = mParameter.Blob.PowerBattery;
                tbQR.Text = mParameter.Blob.QR;
            }
        }

        private void TbTechnician_TextChanged(object sender, TextChangedEventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");

            // The trimmed text is checked by ValidationUtilities. A true result means the input is
            // acceptable, and only then is the blob touched.
            bool isEmpty = ValidationUtilities.ValidateTextEmptyNoSpecial(tbTechnician.Text.TrimEnd());

            tbTechnician.Template = FindResource(isEmpty ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tbTechnician.ToolTip = isEmpty ? null : tt;

            SetValidation(tbTechnician, isEmpty);

            // Trailing spaces are dropped before both the compare and the store, so typing "Smith
            // " after "Smith" does not set Dirty. An invalid entry leaves the last valid name in
            // the blob.
            if (isEmpty && (mParameter.Blob.Technician != tbTechnician.Text.TrimEnd()))
            {
                mParameter.Blob.Technician = tbTechnician.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void dpInService_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = dpInService.SelectedDate;

            // A cleared picker yields null and leaves the stored date as it was.
            if (dt != null)
            {
                // Comparing first keeps the assignment made in Loaded from marking the parameters
                // dirty.
                if (!mParameter.Blob.Date.Equals(dt.Value))
                {
                    mParameter.Blob.Date = dt.Value;
                    mParameter.Dirty = true;
                }
            }
        }

        private void dpLastService_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? dt = dpLastService.SelectedDate;

            if (dt != null)
            {
                if (!mParameter.Blob.LastService.Equals(dt.Value))
                {
                    mParameter.Blob.LastService = dt.Value;
                    mParameter.Dirty = true;
                }
            }
        }

        private void TbQR_TextChanged(object sender, TextChangedEventArgs e)
        {
            ToolTip toolTip = new ToolTip();
            toolTip.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");

            // Same validation and trim-then-store rule as the technician field.
            bool isEmpty = ValidationUtilities.ValidateTextEmptyNoSpecial(tbQR.Text.TrimEnd());
            tbQR.Template = FindResource(isEmpty ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tbQR.ToolTip = isEmpty ? null : toolTip;
            SetValidation(tbQR, isEmpty);

            if (isEmpty)
            {
                if (mParameter.Blob.QR != tbQR.Text.TrimEnd())
                {
                    mParameter.Blob.QR = tbQR.Text.TrimEnd();
                    mParameter.Dirty = true;
                }
            }
        }

        private void TbCurrentRest_TextChanged(object sender, TextChangedEventArgs e)
        {
            ToolTip toolTip = new ToolTip();
            toolTip.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");

            bool isDouble;
            double value;
            // Dots become commas before parsing with the current culture, so "12.5" is tried as
            // "12,5". An empty box also counts as valid, which lets the user clear the value. The
            // blob receives the trimmed original text, not the parsed number.
            isDouble = double.TryParse(tbCurrentRest.Text.Replace('.', ','), out value) || String.IsNullOrEmpty(tbCurrentRest.Text);

            tbCurrentRest.Template = FindResource(isDouble ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tbCurrentRest.ToolTip = isDouble ? null : toolTip;
            SetValidation(tbCurrentRest, isDouble);

            if (isDouble)
            {
                if (mParameter.Blob.ConsumptionRest != tbCurrentRest.Text.TrimEnd())
                {
                    mParameter.Blob.ConsumptionRest = tbCurrentRest.Text.TrimEnd();
                    mParameter.Dirty = true;
                }
            }
        }

        private void TbCurrentAlarm_TextChanged(object sender, TextChangedEventArgs e)
        {
            ToolTip toolTip = new ToolTip();
            toolTip.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");

            bool isDouble;
            double value;
            // Same rule as the rest consumption field: a comma-normalized parse or empty text is
            // accepted, and the original text is stored.
            isDouble = double.TryParse(tbCurrentAlarm.Text.Replace('.', ','), out value) || String.IsNullOrEmpty(tbCurrentAlarm.Text);
            tbCurrentAlarm.Template = FindResource(isDouble ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tbCurrentAlarm.ToolTip = isDouble ? null : toolTip;
            SetValidation(tbCurrentAlarm, isDouble);

            if (isDouble)
            {
                if (mParameter.Blob.ConsumptionAlarm != tbCurrentAlarm.Text.TrimEnd())
                {
                    mParameter.Blob.ConsumptionAlarm = tbCurrentAlarm.Text.TrimEnd();
                    mParameter.Dirty = true;
                }
            }
        }

        private void TbBattery_TextChanged(object sender, TextChangedEventArgs e)
        {
            ToolTip toolTip = new ToolTip();
            toolTip.Content = Singleton<PcConfig>.Instance.GetString("invalid_battery_value");

            // ValidateNumber receives the untrimmed text with 0 and 65 as arguments, while the
            // stored value is the trimmed text. Its error tooltip uses a battery-specific message.
            bool validInt = ValidationUtilities.ValidateNumber(tbBattery.Text, 0, 65);

            tbBattery.Template = FindResource(validInt ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            tbBattery.ToolTip = validInt ? null : toolTip;
            SetValidation(tbBattery, validInt);

            if (validInt)
            {
                if (mParameter.Blob.PowerBattery != tbBattery.Text.TrimEnd())
                {
                    mParameter.Blob.PowerBattery = tbBattery.Text.TrimEnd();
                    mParameter.Dirty = true;
                }
            }
        }
        #endregion
    }
}
