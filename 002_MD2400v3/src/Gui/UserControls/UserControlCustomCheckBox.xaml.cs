/*
 * Draws a custom check box with three visual states: a checkmark for ON, nothing for OFF and a
 * filled rectangle for THREE. Clicking while enabled flips between ON and OFF and then raises
 * CheckedChanged. The checked state is read back from the checkmark's visibility rather than
 * stored separately.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Logique d'interaction pour UserControlCustomCheckBox.xaml
    /// </summary>
    public partial class UserControlCustomCheckBox : UserControl
    {
        private bool mEnabled;

        public event RoutedEventHandler CheckedChanged;

        /// <summary>
        /// THREE hides the checkmark, so it reports false and a click from THREE moves to ON.
        /// </summary>
        public bool IsChecked { get { return checkmark.Visibility == Visibility.Visible; } }

        /// <summary>
        /// Only the local flag and the border colours change here; the click handler is what
        /// consults mEnabled.
        /// </summary>
        public bool IsEnabled
        {
            set
            {
                mEnabled = value;
                border.Background = new SolidColorBrush(mEnabled ? Colors.Transparent : Colors.LightGray);
                border.BorderBrush = new SolidColorBrush(mEnabled ? Colors.Gray : Colors.DarkGray);
            }
            get { return mEnabled; }
        }

        public string Text { set { text.Text = value; } get { return text.Text; } }

        public enum ThreeStateStatus
        { ON, OFF, THREE }

        public string ToolTipText { set { ttText.Content = value; } }

        public ThreeStateStatus Status
        {
            set
            {
                switch (value)
                {
                    case ThreeStateStatus.ON:
                        this.checkmark.Visibility = Visibility.Visible;
                        this.rectangle.Visibility = Visibility.Hidden;
                        break;
                    case ThreeStateStatus.OFF:
                        this.checkmark.Visibility = Visibility.Hidden;
                        this.rectangle.Visibility = Visibility.Hidden;
                        break;
                    case ThreeStateStatus.THREE:
                        this.checkmark.Visibility = Visibility.Hidden;
                        this.rectangle.Visibility = Visibility.Visible;
                        break;
                }
            }
        }

        public UserControlCustomCheckBox()
        {
            InitializeComponent();
            // Starts enabled without running the IsEnabled setter, so the colours stay as defined
            // in XAML until the property is first set.
            mEnabled = true;
        }

        private void Border_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (mEnabled)
            {
                if (IsChecked)
                    this.Status = ThreeStateStatus.OFF;
                else
                    this.Status = ThreeStateStatus.ON;

                if(CheckedChanged != null)
                {
                    // Raised with null event arguments, so handlers must not read them.
                    CheckedChanged.Invoke(this, null);
                }
            }
        }
    }
}
