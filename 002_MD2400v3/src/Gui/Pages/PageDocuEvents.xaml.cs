/*
 * Loads five event texts and five QR texts from the parameter blob into the page and writes user
 * edits back. The constructor builds five multi-line boxes, places them in gridEvents, and gives
 * each one a setter delegate. The Loaded handler fills every box from mParameter.Blob. Each setter
 * and each QR TextChanged handler writes to the blob only when the value differs, and only then
 * sets mParameter.Dirty. The QR handlers also swap the box template and report validity through
 * SetValidation, so invalid QR text stays in the box but never reaches the blob.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using MD2400v3.Gui.UserControls;
using MD2400v3.Data.Parameters;
using MisaVia;
using MD2400v3.Utilities;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageDocuEvents.xaml
    /// </summary>
    public partial class PageDocuEvents : UserControlBase
    {
        /// <summary>
        /// Shared parameter set whose Blob holds every event string shown on this page and whose
        /// Dirty flag marks unsaved edits.
        /// </summary>
        private Parameters mParameter;
        private UserControlMultiTextBox mAlarm;
        private UserControlMultiTextBox mFault;
        private UserControlMultiTextBox mGeneralFault;
        private UserControlMultiTextBox mOutService;
        private UserControlMultiTextBox mInTest;

        public PageDocuEvents(Parameters parameter)
        {
            InitializeComponent();
            mParameter = parameter;

            Loaded += UserControlDocuNotes_Loaded;

            // All five boxes get the same six-entry list, and each gets its own setter (SetAlarm,
            // SetFault and so on), so edits in one box only touch its own blob field.
            mAlarm = new UserControlMultiTextBox(new List<int>() { 30, 30, 30, 30, 30, 20 }, SetAlarm, this);
            mFault = new UserControlMultiTextBox(new List<int>() { 30, 30, 30, 30, 30, 20 }, SetFault, this);
            mGeneralFault = new UserControlMultiTextBox(new List<int>() { 30, 30, 30, 30, 30, 20 }, SetGeneralFault, this);
            mOutService = new UserControlMultiTextBox(new List<int>() { 30, 30, 30, 30, 30, 20 }, SetOutService, this);
            mInTest = new UserControlMultiTextBox(new List<int>() { 30, 30, 30, 30, 30, 20 }, SetInTest, this);

            // Alarm, fault and general fault sit in column 1 at rows 1, 3 and 5; out of service
            // and in test sit in column 4 at rows 1 and 3; each spans two columns (1–2 or 4–5).
            Grid.SetColumn(mAlarm, 1);
            Grid.SetColumn(mFault, 1);
            Grid.SetColumn(mGeneralFault, 1);
            Grid.SetColumn(mOutService, 4);
            Grid.SetColumn(mInTest, 4);

            Grid.SetRow(mAlarm, 1);
            Grid.SetRow(mFault, 3);
            Grid.SetRow(mGeneralFault, 5);
            Grid.SetRow(mOutService, 1);
            Grid.SetRow(mInTest, 3);
            Grid.SetColumnSpan(mAlarm, 2);
            Grid.SetColumnSpan(mFault, 2);
            Grid.SetColumnSpan(mGeneralFault, 2);
            Grid.SetColumnSpan(mOutService, 2);
            Grid.SetColumnSpan(mInTest, 2);

            // The boxes are created in code rather than markup, so they only appear once added to
            // gridEvents here.
            gridEvents.Children.Add(mAlarm);
            gridEvents.Children.Add(mFault);
            gridEvents.Children.Add(mGeneralFault);
            gridEvents.Children.Add(mOutService);
            gridEvents.Children.Add(mInTest);
        }

        /// <summary>
        /// Re-reads every label and QR tooltip text from the PcConfig string table for the current
        /// language.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            lblEvents.Content = Singleton<PcConfig>.Instance.GetString("events");

            // Events
            lblExtraTitle.Text = Singleton<PcConfig>.Instance.GetString("visible_on_lcd");
            lblAlarm.Content = Singleton<PcConfig>.Instance.GetString("alarm");
            lblFault.Content = Singleton<PcConfig>.Instance.GetString("fault");
            lblGeneralFault.Content = Singleton<PcConfig>.Instance.GetString("general_fault");
            lblOutService.Content = Singleton<PcConfig>.Instance.GetString("out_service");
            lblInTest.Content = Singleton<PcConfig>.Instance.GetString("in_test");

            ttAlarmQR.Content = Singleton<PcConfig>.Instance.GetString("docu_lcd_alarm_qr_tt");
            ttFaultQR.Content = Singleton<PcConfig>.Instance.GetString("docu_lcd_fault_qr_tt");
            ttGeneralFaultQR.Content = Singleton<PcConfig>.Instance.GetString("docu_lcd_general_fault_qr_tt");
            ttOutServiceQR.Content = Singleton<PcConfig>.Instance.GetString("docu_lcd_out_service_qr_tt");
            ttInTestQR.Content = Singleton<PcConfig>.Instance.GetString("docu_lcd_in_test_qr_tt");
        }

        private void UserControlDocuNotes_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped when running in the designer, so blob values are read only at run time.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                mAlarm.Text = mParameter.Blob.EventAlarm;
                mFault.Text = mParameter.Blob.EventFault;
                mGeneralFault.Text = mParameter.Blob.EventGeneralFault;
                mOutService.Text = mParameter.Blob.EventOutService;
                mInTest.Text = mParameter.Blob.EventInTest;
                tbAlarmQR.Text = mParameter.Blob.EventAlarmQR;
                tbFaultQR.Text = mParameter.Blob.EventFaultQR;
                tbGeneralFaultQR.Text = mParameter.Blob.EventGeneralFaultQR;
                tbOutServiceQR.Text = mParameter.Blob.EventOutServiceQR;
                tbInTestQR.Text = mParameter.Blob.EventInTestQR;
            }
        }

        /// <summary>
        /// The value is written and Dirty is set only when it differs from the blob, so passing
        /// back the text already stored does not flag unsaved changes. SetFault, SetGeneralFault,
        /// SetOutService and SetInTest follow the same rule for their own fields.
        /// </summary>
        private void SetAlarm(string alarm)
        {
            if (mParameter.Blob.EventAlarm != alarm)
            {
                mParameter.Blob.EventAlarm = alarm;
                mParameter.Dirty = true;
            }
        }

        private void SetFault(string fault)
        {
            if (mParameter.Blob.EventFault != fault)
            {
                mParameter.Blob.EventFault = fault;
                mParameter.Dirty = true;
            }
        }

        private void SetGeneralFault(string generalFault)
        {
            if (mParameter.Blob.EventGeneralFault != generalFault)
            {
                mParameter.Blob.EventGeneralFault = generalFault;
                mParameter.Dirty = true;
            }
        }

        private void SetOutService(string outService)
        {
            if (mParameter.Blob.EventOutService != outService)
            {
                mParameter.Blob.EventOutService = outService;
                mParameter.Dirty = true;
            }
        }

        private void SetInTest(string inTest)
        {
            if (mParameter.Blob.EventInTest != inTest)
            {
                mParameter.Blob.EventInTest = inTest;
                mParameter.Dirty = true;
            }
        }

        /// <summary>
        /// Trailing whitespace is trimmed before validating, comparing and storing. For example,
        /// "ABC  " becomes "ABC", and if the blob already holds "ABC" then Dirty stays unchanged.
        /// The four other QR handlers below follow the same steps for their own box and blob field.
        /// </summary>
        private void tbAlarmQR_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool valid = ValidationUtilities.ValidateTextEmptyNoSpecial(tbAlarmQR.Text.TrimEnd());
            // The error template makes the failed check visible; SetValidation records the result
            // per text box, keyed by the box itself.
            tbAlarmQR.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbAlarmQR, valid);

            // Invalid text is kept in the box but not copied to the blob, so the blob keeps its
            // last valid value.
            if (valid && mParameter.Blob.EventAlarmQR != tbAlarmQR.Text.TrimEnd())
            {
                mParameter.Blob.EventAlarmQR = tbAlarmQR.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbFaultQR_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool valid = ValidationUtilities.ValidateTextEmptyNoSpecial(tbFaultQR.Text.TrimEnd());
            tbFaultQR.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbFaultQR, valid);

            if (valid && mParameter.Blob.EventFaultQR != tbFaultQR.Text.TrimEnd())
            {
                mParameter.Blob.EventFaultQR = tbFaultQR.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbGeneralFaultQR_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool valid = ValidationUtilities.ValidateTextEmptyNoSpecial(tbGeneralFaultQR.Text.TrimEnd());
            tbGeneralFaultQR.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbGeneralFaultQR, valid);

            if (valid && mParameter.Blob.EventGeneralFaultQR != tbGeneralFaultQR.Text.TrimEnd())
            {
                mParameter.Blob.EventGeneralFaultQR = tbGeneralFaultQR.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbOutServiceQR_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool valid = ValidationUtilities.ValidateTextEmptyNoSpecial(tbOutServiceQR.Text.TrimEnd());
            tbOutServiceQR.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbOutServiceQR, valid);

            if (valid && mParameter.Blob.EventOutServiceQR != tbOutServiceQR.Text.TrimEnd())
            {
                mParameter.Blob.EventOutServiceQR = tbOutServiceQR.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

        private void tbInTestQR_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool valid = ValidationUtilities.ValidateTextEmptyNoSpecial(tbInTestQR.Text.TrimEnd());
            tbInTestQR.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbInTestQR, valid);

            if (valid && mParameter.Blob.EventInTestQR != tbInTestQR.Text.TrimEnd())
            {
                mParameter.Blob.EventInTestQR = tbInTestQR.Text.TrimEnd();
                mParameter.Dirty = true;
            }
        }

    }
}
