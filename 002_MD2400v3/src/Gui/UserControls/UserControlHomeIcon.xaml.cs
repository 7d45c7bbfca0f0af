/*
 * A clickable tile made of an icon, a caption and an optional second caption. The properties write
 * straight through to the named XAML elements, and pressing any mouse button anywhere on the
 * control raises Clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlHomeIcon.xaml
    /// </summary>
    public partial class UserControlHomeIcon : UserControl
    {
        public event EventHandler Clicked;

        public string Text
        {
            set => tbText.Text = value;
            get => tbText.Text;
        }

        public string TextExtra
        {
            set
            {
                // An empty extra text collapses its block so it takes no layout space. Any other
                // value, including whitespace, shows it, and so does null, because null is not
                // equal to String.Empty.
                tbTextExtra.Visibility = value == String.Empty ? Visibility.Collapsed : Visibility.Visible;
                tbTextExtra.Text = value;
            }
            get => tbTextExtra.Text;
        }

        public Color TextBackGround
        {
            set => borderText.Background = new SolidColorBrush(value);
        }

        public Color TextExtraColor
        {
            set => tbTextExtra.Foreground = new SolidColorBrush(value);
        }

        public ImageSource Source
        {
            get => imgIcon.Source;
            set => imgIcon.Source = value;
        }

        public UserControlHomeIcon()
        {
            InitializeComponent();
            // The preview (tunneling) event is raised before child elements handle the press, so a
            // click on the image or the text still raises Clicked.
            PreviewMouseDown += Event_PreviewMouseDown;
            // The control starts with the extra caption collapsed.
            TextExtra = string.Empty;
        }

        private void Event_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
