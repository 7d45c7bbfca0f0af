/*
 * Wraps a list box defined in XAML, letting callers fill it only through a write-only items
 * property.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlControlFlags.xaml
    /// </summary>
    public partial class UserControlControlFlags : UserControl
    {
        public System.Collections.IEnumerable ItemsSource { set => lbEvents.ItemsSource = value; }
        public UserControlControlFlags()
        {
            // Builds the XAML tree and assigns lbEvents, which the ItemsSource setter writes to.
            InitializeComponent();
        }
    }
}
