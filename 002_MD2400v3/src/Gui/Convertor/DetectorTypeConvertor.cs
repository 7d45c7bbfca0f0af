/*
 * Picks an icon for a DetectorTypeIcon value. Convert only casts and delegates to the static
 * GetImageFromType, so code outside a binding can get the same icon for a type without a converter
 * instance.
 */
using MisaVia;
using MisaVia.Detector;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MD2400v3.Gui.Convertor
{
    public class DetectorTypeConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetImageFromType((DetectorTypeIcon)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public static ImageSource GetImageFromType(DetectorTypeIcon type)
        {
            ImageSource i = null;

            // Five types have their own icon file, with OTHER using the help icon. A value outside
            // the switch returns null, so the bound image shows nothing.
            switch (type)
            {
                case DetectorTypeIcon.DETECTOR:
                    i = Singleton<PcConfig>.Instance.GetIcon("detector.ico");
                    break;
                case DetectorTypeIcon.MCP:
                    i = Singleton<PcConfig>.Instance.GetIcon("mcp.ico");
                    break;
                case DetectorTypeIcon.PCB:
                    i = Singleton<PcConfig>.Instance.GetIcon("pcb.ico");
                    break;
                case DetectorTypeIcon.SOUNDER:
                    i = Singleton<PcConfig>.Instance.GetIcon("sounder.ico");
                    break;
                case DetectorTypeIcon.OTHER:
                    i = Singleton<PcConfig>.Instance.GetIcon("help.ico");
                    break;
            }

            return i;
        }


    }
}
