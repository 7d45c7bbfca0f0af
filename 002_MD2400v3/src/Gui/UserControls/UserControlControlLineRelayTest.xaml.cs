/*
 * Builds one relay cell for the control-line test view. It labels the relay, picks an icon and
 * timer text from the relay's configured value, and registers its main border with the caller. The
 * border list and callback come from the parent test control, which keeps the list so it can
 * repaint every cell, and which toggles a relay when the callback gets true. The constructor calls
 * the callback once with false so the cell starts painted with the current active state, and a
 * mouse click on the border calls it with true.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Logique d'interaction pour UserControlControlLineRelayTest.xaml
    /// </summary>
    public partial class UserControlControlLineRelayTest : UserControl
    {
        /// <summary>
        /// Supplied by the parent; it receives the border and whether the click should toggle the
        /// relay before repainting.
        /// </summary>
        private System.Action<Border, bool> mCallBack;

        public UserControlControlLineRelayTest(DriverLineTestData data, int relay, System.Action<Border, bool> callBack, List<Border> borders)
        {
            InitializeComponent();

            mCallBack = callBack;
            // The 1-based relay number is kept in Tag so the callback can recover which relay a
            // border stands for.
            borderMain.Tag = relay;
            // Adding the border to the shared list lets the parent repaint this cell later
            // together with all the others.
            borders.Add(this.borderMain);

            if (relay == 16
                && data.Line.Address == 1)
            {// le maintien du relais sur une zone, maintient également le control line
                borderRelay.Background = Constants.RelayFailSafeBrush;
            }

            var relayName = data.Parameters.Blob.GetActionValueFullName(data.Line.Module, data.Line.Central, data.Line.Address, data.Line.Zone, relay);

            tbRelay.Text = relay.ToString();
            tbRelayName.Text = relayName;
            if (string.IsNullOrEmpty(relayName) == false)
            {
                tbRelayName.Visibility = Visibility.Visible;
                this.ToolTip = new ToolTip() { Content = relayName };
            }

            // Relay numbers start at 1 while Values and TimerValues start at 0, so relay 3 reads
            // index 2; a value outside these cases leaves the XAML defaults in place.
            switch (data.Line.Values[relay - 1])
            {
                case ControlRelayValueV3.CONTROL_RELAY_NOT_SET:
                    imgRelay.Source = null;
                    tbInfo.Text = string.Empty;
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU:
                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("relay_off.ico");
                    tbInfo.Text = string.Empty;
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:
                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("relay_on.ico");
                    tbInfo.Text = string.Empty;
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_PULSE:
                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("pulse.ico");
                    tbInfo.Text = string.Empty;
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_OFF:
                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("timer_off.ico");
                    // Integer division drops the remainder: a stored 150 shows as 2m.
                    tbInfo.Text = string.Format("{0}m", data.Line.TimerValues[relay - 1] / 60);
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_OFF:
                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("timer_off.ico");
                    tbInfo.Text = string.Format("{0}s", data.Line.TimerValues[relay - 1]);
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_ON:
                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("timer_on.ico");
                    tbInfo.Text = string.Format("{0}m", data.Line.TimerValues[relay - 1] / 60);
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_ON:
                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("timer_on.ico");
                    tbInfo.Text = string.Format("{0}s", data.Line.TimerValues[relay - 1]);
                    break;
            }

            // Paints the initial background without toggling anything.
            mCallBack.Invoke(borderMain, false);
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            mCallBack.Invoke(sender as Border, true);
        }
    }
}
