/*
 * Produces the localized label for an analog level. Convert casts the bound value to a nullable
 * AnalogLevelV3, and ConvertLevelToText looks up the text by key in the PcConfig singleton.
 */
using MisaVia;
using MisaVia.Protocol;
using System;
using System.Globalization;
using System.Windows.Data;

namespace MD2400v3.Gui.Convertor
{
    public class LevelTextConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertLevelToText((AnalogLevelV3?)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public static string ConvertLevelToText(AnalogLevelV3? val)
        {
            string s = string.Empty;

            // A null level, or any level outside the switch, yields an empty string instead of
            // null, so a bound text element simply shows nothing.
            if (val.HasValue)
            {
                switch (val.Value)
                {
                    case AnalogLevelV3.OPEN:
                        s = Singleton<PcConfig>.Instance.GetString("open");
                        break;
                    case AnalogLevelV3.REST:
                        s = Singleton<PcConfig>.Instance.GetString("rest");
                        break;
                    case AnalogLevelV3.PREALARM:
                        s = Singleton<PcConfig>.Instance.GetString("prealarm");
                        break;
                    // ALARM1 and ALARM2 share one "alarm" label, while
                    // DetectorAnalogLevelConvertor colors the two differently.
                    case AnalogLevelV3.ALARM1:
                    case AnalogLevelV3.ALARM2:
                        s = Singleton<PcConfig>.Instance.GetString("alarm");
                        break;
                    case AnalogLevelV3.SHORT:
                        s = Singleton<PcConfig>.Instance.GetString("shortcircuit");
                        break;
                }
            }

            return s;
        }
    }
}
