/*
 * Shows a two-choice selector, pulse or continuous, for a control line's siren mode and lets the
 * user switch it. The mode lives in the first entry of the control line's Values. The click
 * handlers write the new value straight into that shared ControlLine object before calling
 * SetSireneValue to recolour both choices. Mouse enter and leave only change border colours for
 * hover feedback.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Parameters;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Logique d'interaction pour UserControlControlLineSirene.xaml
    /// </summary>
    public partial class UserControlControlLineSirene : UserControl
    {
        /// <summary>
        /// When true, clicks are ignored and the selection can't change.
        /// </summary>
        private bool mReadOnly;
        private Parameters mParameter;
        private ControlLine mDriver;

        public UserControlControlLineSirene(Parameters parameter, ControlLine driver, bool readOnly)
        {
            InitializeComponent();
            this.mParameter = parameter;
            this.mDriver = driver;
            this.mReadOnly = readOnly;

            this.lblPulse.Text = Singleton<PcConfig>.Instance.GetString("pulse");
            this.lblContinu.Text = Singleton<PcConfig>.Instance.GetString("continuous");

            // Paints the stored mode right away; the labels are set first so both choices have
            // text when shown.
            this.SetSireneValue();
        }

        private void SetSireneValue()
        {
            // The selected choice gets the light green background and black text, and the other
            // gets white with gray text; any other value leaves the colours as they were.
            switch (this.mDriver.Values[0])
            {
                case ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU:// ici OFF = continu
                    borderContinu.Background = Constants.StandardLightGreenBrush;
                    borderPulse.Background = new SolidColorBrush(Colors.White);

                    lblContinu.Foreground = new SolidColorBrush(Colors.Black);
                    lblPulse.Foreground = new SolidColorBrush(Colors.Gray);
                    break;
                case ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:// ici ON = pulse
                    borderContinu.Background = new SolidColorBrush(Colors.White);
                    borderPulse.Background = Constants.StandardLightGreenBrush;

                    lblContinu.Foreground = new SolidColorBrush(Colors.Gray);
                    lblPulse.Foreground = new SolidColorBrush(Colors.Black);
                    break;
            }
        }

        private void borderPulse_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only acts when continuous is currently stored, so clicking the already selected
            // pulse does nothing and causes no repaint.
            if (!this.mReadOnly && this.mDriver.Values[0] == ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU)// si ce n'est pas déjà selectionné
            {
                this.mDriver.Values[0] = ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE;
                this.SetSireneValue();
            }
        }

        private void borderContinu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mirrors the pulse handler: it switches only from pulse to continuous, and never in
            // read-only mode.
            if (!this.mReadOnly && this.mDriver.Values[0] == ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE)
            {
                this.mDriver.Values[0] = ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU;
                this.SetSireneValue();
            }
        }

        /// <summary>
        /// Hover feedback: the border is black while the pointer is over a choice and turns gray
        /// again when it leaves.
        /// </summary>
        private void borderPulse_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Border).BorderBrush = new SolidColorBrush(Colors.Black);
        }

        private void borderContinu_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Border).BorderBrush = new SolidColorBrush(Colors.Black);
        }

        private void borderPulse_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Border).BorderBrush = new SolidColorBrush(Colors.Gray);
        }

        private void borderContinu_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Border).BorderBrush = new SolidColorBrush(Colors.Gray);
        }
    }
}
