/*
 * A fold toggle: clicking the image flips Folding, which swaps the icon (add when folded, remove
 * when open) and raises FoldingChanged so a listener can show or hide its own content.
 */
using MisaVia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlFolding.xaml
    /// </summary>
    public partial class UserControlFolding : UserControl
    {
        private bool mFolding;

        public event System.ComponentModel.PropertyChangedEventHandler FoldingChanged;

        public bool Folding 
        {
            get => mFolding;
            set 
            {
                // The setter raises FoldingChanged with null arguments on every assignment, even
                // when the value is unchanged.
                imgControl.Source = Singleton<PcConfig>.Instance.GetImage((value) ? "add.png" : "remove.png");
                mFolding = value;
                FoldingChanged?.Invoke(this, null);
            }
        }

        public UserControlFolding()
        {
            InitializeComponent();
            Folding = false;
        }

        private void imgControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Folding = !mFolding;
        }
    }
}
