/*
 * Edits one relay's settings, which are its name, NO and NC flags and voltage, stored as an action
 * value in the parameter blob. The constructor looks up an existing value without creating one and
 * fills the controls while mLoading is set, so the change handlers ignore those updates.
 * Afterwards each handler fetches the value, creating it if absent, and writes the one changed
 * field. It then removes the value from the blob when CheckRemove reports true and marks the
 * parameters dirty.
 */
using MD2400v3.Data;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using _Protocol = MisaVia.Protocol;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlRelayValue.xaml
    /// </summary>
    public partial class UserControlRelayValue : UserControlBase
    {
        #region Fields --------------------------------------------------------
        /// <summary>
        /// True only while the constructor fills the controls, so loading neither creates blob
        /// entries nor sets Dirty.
        /// </summary>
        private bool mLoading;
        private int mRelayNumber;
        private Data.Parameters.Parameters mParameter;
        private Relay mRelay;
        #endregion


        #region Methods -------------------------------------------------------

        public UserControlRelayValue(int number, Data.Parameters.Parameters parameter, Relay relay)
        {
            InitializeComponent();

            mRelayNumber = number;
            mParameter = parameter;
            mRelay = relay;

            mLoading = true;

            tbNumber.Text = mRelayNumber.ToString();
            // Lookup only; with no stored value the result is null and the controls keep their
            // defaults apart from the voltage selection below.
            ActionValue actionValue = GetActionValue(false);

            if(actionValue != null)
            {
                tbName.Text = actionValue.Name;
                cbNO.IsChecked = actionValue.NO;
                cbNC.IsChecked = actionValue.NC;
                // The combo box items must be in the same order as the VoltageValue numbers,
                // because index and enum are cast directly in both directions.
                cbVoltage.SelectedIndex = (int)actionValue.Voltage;
            }
            else
            {
                cbVoltage.SelectedIndex = 0;
            }

            mLoading = false;
        }

        protected override void LanguageChanged(object sender)
        { }
        private void SetFailSafe(bool on)
        {

        }

        /// <summary>
        /// The lookup key combines the relay module type, the token's central number, the relay
        /// address, the relay number and the fixed 0 and empty-string arguments. The create flag
        /// decides whether a missing entry is added.
        /// </summary>
        private ActionValue GetActionValue(bool create)
        {
            return mParameter.Blob.GetActionValue(_Protocol.ControlModuleV3.CONTROL_MODULE_RELAIS_16, mParameter.Token.CentralNumber, mRelay.Address, 0, mRelayNumber, "", create);
        }
        #endregion


        #region Event Callback ------------------------------------------------

        /// <summary>
        /// The text is checked with trailing spaces trimmed. Invalid text swaps in the error
        /// template and is not stored, so the blob keeps the last valid name.
        /// </summary>
        private void tbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (mLoading)
                return;

            bool valid = Utilities.ValidationUtilities.ValidateTextEmptyNoSpecial(tbName.Text.TrimEnd());
            tbName.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            SetValidation(tbName, valid);

            if (valid)
            {
                ActionValue value = GetActionValue(true);
                value.Name = tbName.Text.TrimEnd();
                // The value was just created or fetched, so it is removed again when CheckRemove
                // reports true after the edit.
                if(value.CheckRemove)
                    mParameter.Blob.ActionValues.Remove(value);
                mParameter.Dirty = true;
            }


        }
        /// <summary>
        /// Writes the check box's current state, so the same handler serves both checking and
        /// unchecking.
        /// </summary>
        private void NO_Checked(object sender, RoutedEventArgs e)
        {
            if (mLoading)
                return;

            ActionValue value = GetActionValue(true);

            value.NO = cbNO.IsChecked.Value;
            if (value.CheckRemove)
                mParameter.Blob.ActionValues.Remove(value);
            mParameter.Dirty = true;
        }
        private void NC_Checked(object sender, RoutedEventArgs e)
        {
            if (mLoading)
                return;

            ActionValue value = GetActionValue(true);

            value.NC = cbNC.IsChecked.Value;
            if (value.CheckRemove)
                mParameter.Blob.ActionValues.Remove(value);
            mParameter.Dirty = true;
        }
        #endregion

        /// <summary>
        /// The selected index is stored as a VoltageValue by direct cast, following the same
        /// create, write, check-remove and mark-dirty steps as the other handlers.
        /// </summary>
        private void cbVoltage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mLoading)
                return;

            ActionValue value = GetActionValue(true);

            value.Voltage = (VoltageValue)cbVoltage.SelectedIndex;
            if (value.CheckRemove)
                mParameter.Blob.ActionValues.Remove(value);
            mParameter.Dirty = true;
        }
    }
}
