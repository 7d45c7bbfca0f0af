/*
 * Colors a detector by its analog level for WPF bindings. Convert reads Level and Active from the
 * bound DetectorAnalog and passes both to GetColorFromLevel, where Active YES counts as
 * programmed. The static method can also be called on its own, with programmed defaulting to true.
 */
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MD2400v3.Gui.Convertor
{
    public class DetectorAnalogLevelConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DetectorAnalog detec = (DetectorAnalog)value;

            return new SolidColorBrush(
                GetColorFromLevel(detec.Level, (detec.Active == ActiveValue.YES)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public static Color GetColorFromLevel(AnalogLevelV3? level, bool programmed = true)
        {
            Color c = Colors.Transparent;
            // Unprogrammed detectors (Active NO or NONE) show Gray whatever their level. For
            // programmed ones, a null level or an unlisted level stays Transparent.
            if (programmed)
            {
                if (level.HasValue)
                {
                    switch (level.Value)
                    {
                        case AnalogLevelV3.OPEN:
                            // Each case keeps the RGB of its Constants color but replaces alpha
                            // with 75 of 255, about 29% opacity, so what is underneath shows
                            // through the tint. ALARM1 and ALARM2 stay distinct because each uses
                            // its own constant.
                            c = Color.FromArgb(75, Constants.OpenColor.R, Constants.OpenColor.G, Constants.OpenColor.B);
                            break;
                        case AnalogLevelV3.REST:
                            c = Color.FromArgb(75, Constants.RestColor.R, Constants.RestColor.G, Constants.RestColor.B);
                            break;
                        case AnalogLevelV3.PREALARM:
                            c = Color.FromArgb(75, Constants.PreAlarmColor.R, Constants.PreAlarmColor.G, Constants.PreAlarmColor.B);
                            break;
                        case AnalogLevelV3.ALARM1:
                            c = Color.FromArgb(75, Constants.Alarm1Color.R, Constants.Alarm1Color.G, Constants.Alarm1Color.B);
                            break;
                        case AnalogLevelV3.ALARM2:
                            c = Color.FromArgb(75, Constants.Alarm2Color.R, Constants.Alarm2Color.G, Constants.Alarm2Color.B);
                            break;
                        case AnalogLevelV3.SHORT:
                            c = Color.FromArgb(75, Constants.ShortColor.R, Constants.ShortColor.G, Constants.ShortColor.B);
                            break;
                    }
                }
            }
            else
            {
                c = Colors.Gray;
            }

            return c;
        }
    }
}
