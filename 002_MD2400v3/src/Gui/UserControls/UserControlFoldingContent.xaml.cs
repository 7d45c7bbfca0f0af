/*
 * A titled panel that folds its own content. Folding collapses or shows pnlContent and swaps the
 * icon, and a click on the icon toggles it.
 */
using MisaVia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlFoldingContent.xaml
    /// </summary>
    public partial class UserControlFoldingContent : UserControl
    {
        /// <summary>
        /// Write-only: the current state is kept only in pnlContent.Visibility, which the click
        /// handler reads.
        /// </summary>
        public bool Folding 
        { 
            set
            {
                imgControl.Source = Singleton<PcConfig>.Instance.GetImage((value) ? "add.png" : "remove.png");
                pnlContent.Visibility = (value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Label Title => tbTitle;

        public DockPanel FoldingContent => pnlContent;

        public UserControlFoldingContent()
        {
            InitializeComponent();
            // Panels start folded, with their content collapsed.
            Folding = true;
        }

        private void imgControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (pnlContent.Visibility == Visibility.Visible)
            {
                Folding = true;
            }
            else
            {
                Folding = false;
            }
        }
    }
}
