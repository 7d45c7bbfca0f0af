/*
 * A list box whose look comes entirely from its XAML; the constructor only loads that markup and
 * there is no further logic.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlPeripheryList.xaml
    /// </summary>
    public partial class UserControlPeripheryList : ListBox
    {
        #region Fields --------------------------------------------------------

        #endregion


        #region Properties ----------------------------------------------------

        #endregion


        #region Methods -------------------------------------------------------

        public UserControlPeripheryList()
        {
            InitializeComponent();
        }

        #endregion
    }
}
