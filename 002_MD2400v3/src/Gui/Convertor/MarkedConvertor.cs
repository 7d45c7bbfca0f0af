/*
 * Colors an AnalogMarker state for a binding, reading each color from Constants and wrapping it in
 * a new SolidColorBrush on every call.
 */
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MD2400v3.Gui.Convertor
{
    public class MarkedConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            AnalogMarker marker = (AnalogMarker)value;
            Color c = Colors.Transparent;
            // Markers outside these five cases keep Transparent, giving a brush that draws
            // nothing.
            switch (marker)
            {
                case AnalogMarker.ALARM_OFF:
                    c = Constants.InRestColor;
                    break;
                case AnalogMarker.ALARM_ON:
                    c = Constants.InAlarmColor;
                    break;
                // OBSERVATION_DETECTED and STILL_ALARM share ObservationColor, so color alone does
                // not tell the two apart.
                case AnalogMarker.OBSERVATION_DETECTED:
                    c = Constants.ObservationColor;
                    break;
                case AnalogMarker.STILL_ALARM:
                    c = Constants.ObservationColor;
                    break;
                case AnalogMarker.NOT_SUPPORTED:
                    c = Constants.NotSupportedColor;
                    break;
            }

            return new SolidColorBrush(c);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
