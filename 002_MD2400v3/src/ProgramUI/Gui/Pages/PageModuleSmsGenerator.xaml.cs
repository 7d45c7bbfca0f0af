/*
 * Binds one SMS generator module to its settings page. The constructor sets the numeric ranges,
 * fills every control from the module and only then subscribes the change handlers. From that
 * point each accepted edit writes straight into the same module object the page returns as Module.
 * The text boxes write only when their check passes, while the contact grid and the order control
 * work on the module's own lists. LanguageChanged relabels the labels and the grid columns from
 * the PcConfig strings.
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
    /// Settings page of the SMS generator module; the grid edits the contacts in place and the order
    /// control reorders the module's call order list.
    /// </summary>
    public partial class PageModuleSmsGenerator : UserControlModuleBase
    {
        #region Variables
        private ParameterUIModuleSmsGenerator mModule;
        #endregion

        #region Getter/Setter
        public override ParameterUIModule Module => mModule;
        #endregion

        #region Functions
        public PageModuleSmsGenerator(ParameterUIModuleSmsGenerator module)
        {
            InitializeComponent();
            mModule = module;
            // The ranges are repeat 0..255, hours 0..23 and minutes 0..59, and they are set before
            // the module values are loaded.
            numCyclicRepeat.Minimum = 0;
            numCyclicRepeat.Maximum = 255;
            numCyclicHours.Minimum = 0;
            numCyclicHours.Maximum = 23;
            numCyclicMinutes.Minimum = 0;
            numCyclicMinutes.Maximum = 59;

            cbEnable.IsChecked = module.Enable;
            tbPinCode.Text = module.PinCode;
            tbLocation.Text = module.Location;
            numCyclicRepeat.Value = module.CyclicRepeat;
            numCyclicHours.Value = module.CyclicTimeHours;
            numCyclicMinutes.Value = module.CyclicTimeMinutes;
            // The grid gets the module's own Contacts list, so grid edits change the module
            // without any handler. The order control also reads this list each time it asks for a
            // name: with two contacts, an order of [1,3] shows contact 1's name and then "3".
            dgContacts.ItemsSource = module.Contacts;
            // The order holds contact indexes; an index without a contact shows as its number.
            borderOrder.Child = new UserControlOrder(module.Order, i => i >= 0 && i < mModule.Contacts.Count ? mModule.Contacts[i].Name : i.ToString());

            // Attached after filling, so loading the values does not write them back.
            tbPinCode.TextChanged += tbPinCode_TextChanged;
            tbLocation.TextChanged += tbLocation_TextChanged;
            // The second lambda argument is the control's new value, and it is copied into the
            // module as it is.
            numCyclicRepeat.ValueChanged += (o, i) => mModule.CyclicRepeat = i;
            numCyclicHours.ValueChanged += (o, i) => mModule.CyclicTimeHours = i;
            numCyclicMinutes.ValueChanged += (o, i) => mModule.CyclicTimeMinutes = i;
        }

        protected override void LanguageChanged(object sender)
        {
            lblEnable.Content = Singleton<PcConfig>.Instance.GetString("enable_pager");
            lblPinCode.Content = Singleton<PcConfig>.Instance.GetString("pin_code");
            lblLocation.Content = Singleton<PcConfig>.Instance.GetString("location");
            lblCyclicRepeat.Content = Singleton<PcConfig>.Instance.GetString("cyclic_repeat");
            lblCyclicTime.Content = Singleton<PcConfig>.Instance.GetString("cyclic_time");
            lblContacts.Content = Singleton<PcConfig>.Instance.GetString("contacts");
            lblOrder.Content = Singleton<PcConfig>.Instance.GetString("order");
            // Columns are addressed by position, so these seven headers must follow the grid's
            // column order; a grid with fewer than seven columns makes this method throw.
            dgContacts.Columns[0].Header = Singleton<PcConfig>.Instance.GetString("name");
            dgContacts.Columns[1].Header = Singleton<PcConfig>.Instance.GetString("number");
            dgContacts.Columns[2].Header = Singleton<PcConfig>.Instance.GetString("alarm");
            dgContacts.Columns[3].Header = Singleton<PcConfig>.Instance.GetString("interrupt");
            dgContacts.Columns[4].Header = Singleton<PcConfig>.Instance.GetString("technician");
            dgContacts.Columns[5].Header = Singleton<PcConfig>.Instance.GetString("cyclic");
            dgContacts.Columns[6].Header = Singleton<PcConfig>.Instance.GetString("cyclic_text");
        }

        private void tbPinCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text is copied only when Validate returns true, so while the text is invalid the
            // module keeps the last valid PIN code.
            if (Validate(tbPinCode, ValidationUtilities.ValidatePinCode(tbPinCode.Text), Singleton<PcConfig>.Instance.GetString("invalid_pin_code")))
            {
                mModule.PinCode = tbPinCode.Text;
            }
        }

        private void tbLocation_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The same pattern applies here: an invalid location leaves the module's previous
            // location in place.
            if (Validate(tbLocation, ValidationUtilities.ValidateText(tbLocation.Text), Singleton<PcConfig>.Instance.GetString("invalid_value")))
            {
                mModule.Location = tbLocation.Text;
            }
        }

        private void cbEnable_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, and an indeterminate box counts as false.
            mModule.Enable = cbEnable.IsChecked.GetValueOrDefault();
        }
        #endregion
    }
}
