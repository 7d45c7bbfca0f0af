/*
 * Turns an AskPeripheryVersionState into one of four brushes taken from Constants, either for
 * bindings through Convert or for direct calls to the static ConvertStateToColor.
 */
using MD2400v3.Data;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MD2400v3.Gui.Convertor
{
    public class PeripheryVersionConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertStateToColor((AskPeripheryVersionState)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// The parameter is nullable, so a caller holding an optional state can pass it as is; null
        /// returns null.
        /// </summary>
        public static SolidColorBrush ConvertStateToColor(AskPeripheryVersionState? state)
        {
            SolidColorBrush value = null;

            if(state.HasValue)
            {
                // Switching on the nullable state still matches the enum cases once HasValue is
                // true. An unlisted value falls through and returns null, so no brush is applied.
                switch (state)
                {
                    case AskPeripheryVersionState.OK:
                        value = Constants.VersionOkBrush;
                        break;
                    case AskPeripheryVersionState.UNKNOWN:
                        value = Constants.VersionUnknownBrush;
                        break;
                    case AskPeripheryVersionState.UPDATE_NEEDED:
                        value = Constants.VersionUpdateNeededBrush;
                        break;
                    case AskPeripheryVersionState.UPDATE_RECOMMENDED:
                        value = Constants.VersionUpdateRecommendedBrush;
                        break;
                }
            }

            return value;
        }
    }
}
