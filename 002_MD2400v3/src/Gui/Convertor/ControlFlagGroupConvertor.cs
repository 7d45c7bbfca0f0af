/*
 * Turns a ControlFlagGroup value into a solid brush for WPF bindings. Convert wraps the color
 * chosen by the static GetColorFromGroup, which code outside a binding can also call directly.
 */
using MD2400v3.Data;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MD2400v3.Gui.Convertor
{
    public class ControlFlagGroupConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new SolidColorBrush(GetColorFromGroup((ControlFlagGroup)value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Each of the four named groups gets a fixed color. Any other value keeps the Transparent
        /// default, so an unlisted group draws nothing instead of causing an error.
        /// </summary>
        public static Color GetColorFromGroup(ControlFlagGroup group)
        {
            Color c = Colors.Transparent;

            switch (group)
            {
                case ControlFlagGroup.DETECTOR:
                    c = Colors.DarkOrange;
                    break;
                case ControlFlagGroup.GENERAL:
                    c = Constants.PrintGreen;
                    break;
                case ControlFlagGroup.VARIA:
                    c = Colors.Purple;
                    break;
                case ControlFlagGroup.GROUP:
                    c = Colors.Blue;
                    break;
            }

            return c;
        }
    }
}
