/*
 * Asks for a start and a stop number, each within an inclusive minimum and maximum. On Apply it
 * fills Values from GetRange and closes with a true result. Each text box validates on its own,
 * and the visibility of its error icon is the shared state that CheckApply reads to enable Apply.
 * The click handler parses and checks the bounds again before filling Values.
 */
using MisaVia;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static MD2400v3.Utilities.GeneralUtilities;
using static MD2400v3.Utilities.ValidationUtilities;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowSelectRange.xaml
    /// </summary>
    public partial class WindowSelectRange : WindowBase
    {
        private String mTitleLanguageKey;
        private Int32 mMin;
        private Int32 mMax;

        /// <summary>
        /// Values is created empty and filled only by a successful Apply, so callers should read it
        /// after a true dialog result.
        /// </summary>
        public List<Int32> Values
        {
            get;
            private set;
        }

        public WindowSelectRange(String titleLanguageKey, Int32 minimum, Int32 maximum, Int32 defaultvalue) :
            base(false, false, false)
        {
            InitializeComponent();

            Values = new List<Int32>();
            mTitleLanguageKey = titleLanguageKey;
            mMin = minimum;
            mMax = maximum;

            // The handlers are attached before the default text is set. The two assignments below
            // therefore run validation at once and set the templates, icons and Apply state from
            // the start.
            tbStart.TextChanged += tbStart_TextChanged;
            tbStop.TextChanged += tbStop_TextChanged;

            tbStart.Text = defaultvalue.ToString();
            tbStop.Text = defaultvalue.ToString();
        }

        protected override void LanguageChanged(Object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString(mTitleLanguageKey);
            lblRange.Content = Singleton<PcConfig>.Instance.GetString("range");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
            // The bounds go into the tooltip text, so a minimum of 1 and a maximum of 32 fill the
            // format's two placeholders with 1 and 32.
            ttStart.Content = String.Format(Singleton<PcConfig>.Instance.GetString("start_range_x_y_tt"), mMin, mMax);
            ttStop.Content = String.Format(Singleton<PcConfig>.Instance.GetString("stop_range_x_y_tt"), mMin, mMax);
            ttStartFault.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");
            ttStopFault.Content = Singleton<PcConfig>.Instance.GetString("invalid_value");
        }

        /// <summary>
        /// Each text handler updates its own icon before calling this, so the check always sees the
        /// latest state of both boxes.
        /// </summary>
        private void CheckApply()
        {
            btnApply.IsEnabled = imgStart.Visibility == Visibility.Hidden && imgStop.Visibility == Visibility.Hidden;
        }

        private void tbStart_TextChanged(Object sender, TextChangedEventArgs e)
        {
            Boolean valid = ValidateNumber(tbStart.Text, mMin, mMax);
            tbStart.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            imgStart.Visibility = valid ? Visibility.Hidden : Visibility.Visible;
            CheckApply();
        }

        private void tbStop_TextChanged(Object sender, TextChangedEventArgs e)
        {
            Boolean valid = ValidateNumber(tbStop.Text, mMin, mMax);
            tbStop.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
            imgStop.Visibility = valid ? Visibility.Hidden : Visibility.Visible;
            CheckApply();
        }

        private void btnApply_Click(Object sender, RoutedEventArgs e)
        {
            // The bounds are inclusive: with a minimum of 1 and a maximum of 10, 1 and 10 pass,
            // while 0 and 11 fail. On failure nothing happens and the window stays open.
            if (Int32.TryParse(tbStart.Text, out Int32 start) &&
                Int32.TryParse(tbStop.Text, out Int32 stop) &&
                start >= mMin && start <= mMax &&
                stop >= mMin && stop <= mMax)
            {
                // AddRange appends to Values, which holds only this one range because the window
                // closes right after.
                Values.AddRange(GetRange(start, stop));
                DialogResult = true;
                Close();
            }
        }
    }
}
