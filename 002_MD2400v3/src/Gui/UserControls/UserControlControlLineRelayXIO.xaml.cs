/*
 * Works like the plain relay list but with UserControlControlLineRelayIO cells: one per relay
 * number from 1 to total, each given the shared parameters, control line and read-only flag.
 */
using MD2400v3.Data.Parameters;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Logique d'interaction pour UserControlControlLineRelayXIO.xaml
    /// </summary>
    public partial class UserControlControlLineRelayXIO : UserControl
    {
        public UserControlControlLineRelayXIO(int total, Parameters parameter, ControlLine controlLine, bool readOnly)
        {
            InitializeComponent();

            for (int i = 1; i <= total; i++)
            {
                this.pnlRelay.Children.Add(new UserControlControlLineRelayIO(parameter, controlLine, i, readOnly));
            }       
        }
    }
}
