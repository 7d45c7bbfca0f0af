/*
 * Draws and edits one relay output of a control line, addressed by a 1-based relay number into the
 * line's Values and TimerValues arrays. The constructor fixes the read-only state, fills the
 * tooltip and shows the current value. A left click toggles between not set and a default value
 * picked from a flag bit; a right click opens a relay menu that writes value and timer through
 * UpdateRelayValue. The border background shows hover and menu-open state and, for relay 16 on
 * address 1, a distinct fail-safe colour that is restored on leave.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.ContextMenus;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.UserControls
{
    public partial class UserControlControlLineRelay : UserControl
    {
        #region Private Members
        private int mRelay;
        private bool mReadOnly;
        private bool mFailSafe;
        private Parameters mParameter;
        private ControlLine mDriver;
        #endregion

        #region Constructors
        public UserControlControlLineRelay(Parameters parameter, ControlLine driver, int relay, bool readOnly)
        {
            InitializeComponent();
            mParameter = parameter;
            mDriver = driver;
            mRelay = relay;
            mReadOnly = readOnly;
            // Only relay 16 of the line at address 1 gets this marking.
            mFailSafe = (driver.Address == 1) && (relay == 16);

            if (!readOnly)
            {
                // Even an editable control is made read-only when this line appears as a special
                // line and this relay is listed in the tuple's third item.
                foreach (Tuple<ControlLine, System.Collections.Generic.List<int>, System.Collections.Generic.List<int>> driverLine in parameter.GetSpecialControlLines())
                {
                    // The object cast forces a reference comparison, so only this exact
                    // ControlLine instance matches.
                    if (((object)driverLine.Item1 == driver) && driverLine.Item3.Contains(relay))
                    {
                        mReadOnly = true;
                    }
                }
            }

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

            // No tooltip is set when the name is null or empty, rather than showing an empty
            // popup.
            borderRelay.ToolTip = string.IsNullOrEmpty(actionValueName) ? null : toolTip;

            if (mFailSafe == true)
            {
                borderRelay.Background = Constants.RelayFailSafeBrush;
            }
        }

        private void SetRelayValue()
        {
            // Index is relay - 1 because relay numbers start at 1; values not handled below leave
            // the icon and text as they were.
            switch (mDriver.Values[mRelay - 1])
            {
                case ControlRelayValueV3.CONTROL_RELAY_NOT_SET:
                    imgIcon.Source = null;
                    lblInfo.Text = string.Empty;
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU:
                    imgIcon.Source = Singleton<PcConfig>.Instance.GetIcon(@"relay_off.ico");
                    lblInfo.Text = string.Empty;
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:
                    imgIcon.Source = Singleton<PcConfig>.Instance.GetIcon(@"relay_on.ico");
                    lblInfo.Text = string.Empty;
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_OFF:
                    imgIcon.Source = Singleton<PcConfig>.Instance.GetIcon(@"timer_off.ico");
                    lblInfo.Text = $"{mDriver.TimerValues[mRelay - 1]}s";
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_OFF:
                    imgIcon.Source = Singleton<PcConfig>.Instance.GetIcon(@"timer_off.ico");
                    // Minute cases divide the stored value by 60 with integer division, so 150 is
                    // shown as 2m.
                    lblInfo.Text = $"{mDriver.TimerValues[mRelay - 1] / 60}m";
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_ON:
                    imgIcon.Source = Singleton<PcConfig>.Instance.GetIcon(@"timer_on.ico");
                    lblInfo.Text = $"{mDriver.TimerValues[mRelay - 1]}s";
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_ON:
                    imgIcon.Source = Singleton<PcConfig>.Instance.GetIcon(@"timer_on.ico");
                    lblInfo.Text = $"{mDriver.TimerValues[mRelay - 1] / 60}m";
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_PULSE:
                    imgIcon.Source = Singleton<PcConfig>.Instance.GetIcon(@"pulse.ico");
                    lblInfo.Text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Value and timer are written at the same index so the two arrays stay paired; also the
        /// callback given to the relay menu.
        /// </summary>
        private void UpdateRelayValue(ControlRelayValueV3 value, int timerValue)
        {
            mDriver.Values[mRelay - 1] = value;
            mDriver.TimerValues[mRelay - 1] = timerValue;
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
                    if (mDriver.Values[mRelay - 1] == ControlRelayValueV3.CONTROL_RELAY_NOT_SET)
                    {
                        // With bit 22 of the line's flags set, the default on a first click is
                        // OFF_SIRENE_CONTINU, otherwise ON_SIRENE_PULSE.
                        if (Utils.CheckBit(mDriver.Flags, 22))
                        {
                            UpdateRelayValue(ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU, 0);
                        }
                        else
                        {
                            UpdateRelayValue(ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE, 0);
                        }
                    }
                    else
                    {
                        // Any other value, timers included, is cleared and its timer reset to 0.
                        UpdateRelayValue(ControlRelayValueV3.CONTROL_RELAY_NOT_SET, 0);
                    }
                }

                if (e.RightButton == MouseButtonState.Pressed)
                {
                    // The menu is created once on first right click; its Opened and Closed events
                    // keep the cell highlighted while it is open.
                    if (borderRelay.ContextMenu == null)
                    {
                        borderRelay.ContextMenu = new ContextMenuRelay(UpdateRelayValue);
                        borderRelay.ContextMenu.Opened += ContextMenu_Opened;
                        borderRelay.ContextMenu.Closed += ContextMenu_Closed;
                    }

                    ((sender as Border).ContextMenu as ContextMenuRelay).UpdateValues(mDriver);
                    (sender as Border).ContextMenu.IsOpen = true;
                    // UpdateValues refreshes the menu from the line before every opening; marking
                    // the event handled stops further processing of the click.
                    e.Handled = true;
                }
            }
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            // Passes null args because MouseLeave only uses the sender.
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
        /// Restores the fail-safe colour rather than plain light green when this relay is marked
        /// fail-safe.
        /// </summary>
        private void borderRelay_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = mFailSafe ? Constants.RelayFailSafeBrush : Constants.StandardLightGreenBrush;
        }
        #endregion
    }
}
