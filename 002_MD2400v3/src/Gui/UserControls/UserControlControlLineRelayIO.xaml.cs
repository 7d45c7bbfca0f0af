/*
 * Draws and edits one channel of an IO module line, addressed by a 1-based relay number into the
 * line's Values array. Unlike the relay cell it knows only two states, not set and
 * ON_SIRENE_PULSE, has no timer, fail-safe marking or menu, and is read-only only when the
 * constructor says so. A left click toggles between the two states and redraws the icon.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Parameters;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.UserControls
{
    public partial class UserControlControlLineRelayIO : UserControl
    {
        #region Private Members
        private int mRelay;
        private bool mReadOnly;
        private Parameters mParameter;
        private ControlLine mDriver;
        #endregion

        #region Constructors
        public UserControlControlLineRelayIO(Parameters parameter, ControlLine driver, int relay, bool readOnly)
        {
            InitializeComponent();
            mParameter = parameter;
            mDriver = driver;
            mRelay = relay;
            mReadOnly = readOnly;

            lblName.Text = relay.ToString();
            SetRelayProperties();
            SetRelayValue();
        }
        #endregion

        #region Private Methods
        private void SetRelayProperties()
        {
            string actionValueName = mParameter.Blob.GetActionValueFullName(mDriver.Module, mDriver.Central, mDriver.Address, mDriver.Zone, mRelay);
            ToolTip toolTip = new ToolTip
            {
                Content = actionValueName
            };

            // The tooltip is left empty when no action value name exists.
            borderRelay.ToolTip = string.IsNullOrEmpty(actionValueName) ? null : toolTip;
        }

        private void SetRelayValue()
        {
            // Only the two states below change the icon; any other value leaves the previous icon
            // shown.
            switch (mDriver.Values[mRelay - 1])
            {
                case ControlRelayValueV3.CONTROL_RELAY_NOT_SET:
                    imgIcon.Source = null;
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:
                    imgIcon.Source = Singleton<PcConfig>.Instance.GetIcon(@"relay_on.ico");
                    break;
            }
        }

        /// <summary>
        /// Only Values is written; TimerValues is left unchanged for IO channels.
        /// </summary>
        private void UpdateRelayValue(ControlRelayValueV3 value)
        {
            mDriver.Values[mRelay - 1] = value;
            SetRelayValue();
        }
        #endregion

        #region Control Events
        private void borderRelay_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!mReadOnly)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // Any value other than not set, including ones written elsewhere, is cleared
                    // by the next left click.
                    if (mDriver.Values[mRelay - 1] == ControlRelayValueV3.CONTROL_RELAY_NOT_SET)
                    {
                        UpdateRelayValue(ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE);
                    }
                    else
                    {
                        UpdateRelayValue(ControlRelayValueV3.CONTROL_RELAY_NOT_SET);
                    }
                }
            }
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            borderRelay_MouseLeave(borderRelay, null);
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            borderRelay_MouseEnter(borderRelay, null);
        }

        private void borderRelay_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = Constants.StandardGreenBrush;
        }

        /// <summary>
        /// Always returns to light green; there is no fail-safe colour for IO channels.
        /// </summary>
        private void borderRelay_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = Constants.StandardLightGreenBrush;
        }
        #endregion
    }
}
