/*
 * A numeric spinner made of a digits-only text box and up and down images, holding an int within
 * Minimum..Maximum. Typing, the arrows and the Value setter all go through CheckValue, which
 * accepts only parseable in-range values, stores them and raises ValueChanged. mUpdatevalue keeps
 * CheckValue's own text writes from re-entering it, and losing focus puts the last accepted value
 * back into the box.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static MisaVia.Delegates;
using MD2400v3.Data;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlNumericUpDown.xaml
    /// </summary>
    public partial class UserControlNumericUpDown : UserControl
    {
        public bool Enabled
        {
            set
            {
                IsEnabled = value;
                border.Background = new SolidColorBrush(value ? Constants.StandardLightGreen : Colors.LightGray);
                tbValue.BorderBrush = new SolidColorBrush(value ? Constants.StandardLightGreen : Colors.LightGray);
            }
        }

        public int Value
        {
            // Unparsable or out-of-range assignments are ignored, leaving Value unchanged.
            set => CheckValue(value.ToString(), true);
            get => mValuelocal;
        }

        public int Minimum { set; get; }

        public int Maximum
        {
            set
            {
                mMax = value;
                // Limits typing to the maximum's digit count, so Maximum 100 allows 3 characters.
                tbValue.MaxLength = mMax.ToString().Length;
            }
            get => mMax;
        }

        /// <summary>
        /// Starts as an empty delegate, so invoking it needs no subscriber.
        /// </summary>
        public VoidGeneric<int> ValueChanged = delegate { };

        private bool mUpdatevalue;
        private int mMax;
        private int mValuelocal;

        public UserControlNumericUpDown()
        {
            InitializeComponent();
            // Minimum and Maximum are set before Value so that 0 passes the range check.
            // TextChanged is subscribed only afterwards, so this initial write does not reach
            // tbValue_TextChanged.
            this.Minimum = 0;
            this.Maximum = 100;
            this.Value = 0;
            this.mUpdatevalue = true;

            this.tbValue.TextChanged += tbValue_TextChanged;
        }

        private void CheckValue(string sValue, bool setText)
        {
            int iValue;
            if (int.TryParse(sValue, out iValue) && iValue <= this.Maximum && iValue >= this.Minimum)
            {
                mValuelocal = iValue;

                if (setText == true)
                {
                    // Writing the text raises TextChanged, and the cleared flag makes
                    // tbValue_TextChanged skip that write.
                    mUpdatevalue = false;
                    tbValue.Text = iValue.ToString();
                    mUpdatevalue = true;
                }

                // Raised for every accepted value, even one equal to the previous value.
                ValueChanged?.Invoke(this, mValuelocal);
            }
        }

        private void imgUp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Value < Maximum)
            {
                Value += 1;
            }
        }

        private void imgDown_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Value > Minimum)
            {
                Value -= 1;
            }
        }

        private void tbValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (mUpdatevalue == true)
            {
                // Text that fails the check leaves mValuelocal at the last accepted value.
                CheckValue(tbValue.Text, false);
            }
        }

        private void tbValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            // Any input containing a non-digit is rejected, so a minus sign cannot be typed.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void tbValue_LostFocus(object sender, RoutedEventArgs e)
        {
            int iValue;
            // Example: with a range of 0 to 100 and a stored value of 42, typing 250 is rejected
            // by CheckValue, and on leaving the box its text reverts to 42.
            if (!int.TryParse(tbValue.Text, out iValue) || iValue != mValuelocal)
            {
                tbValue.Text = mValuelocal.ToString();
            }
        }
    }
}
