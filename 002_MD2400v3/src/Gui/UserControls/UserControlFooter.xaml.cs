/*
 * Footer showing a number set by the owner and a program label whose version parts are fixed
 * literals in the constructor. Number is write-only and puts the value straight into the label
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlFooter.xaml
    /// </summary>
    public partial class UserControlFooter : UserControl
    {
        public int Number
        {
            set
            {
                lblNumber.Content = value;
            }
        }

        public UserControlFooter()
        {
            InitializeComponent();
            lblProgram.Content = string.Format("PC Config v{0}.{1}.{2}", 3, 3, 0);
        }
    }
}
