/*
 * Chooses the fill brush for a DetectorAnalog from two of its properties. A scanned fault
 * overrides everything; otherwise the Active value picks the color.
 */
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MD2400v3.Gui.Convertor
{
    public class DetectorActiveConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DetectorAnalog detec = (DetectorAnalog)value;
            Color c = Colors.Transparent;

            // Fault is checked first, so a faulty detector shows DarkGray even when Active is YES.
            if (detec.ScannedFault)
            {
                c = Colors.DarkGray;
            }
            else
            {
                switch (detec.Active)
                {
                    case ActiveValue.YES:
                        // Opaque off-white (alpha 255, RGB 244/244/240). An Active value outside
                        // the three cases keeps Transparent.
                        c = Color.FromArgb(255, 244, 244, 240);
                        break;
                    case ActiveValue.NO:
                        c = Colors.DarkGray;
                        break;
                    case ActiveValue.NONE:
                        c = Colors.Black;
                        break;
                }
            }

            return new SolidColorBrush(c);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
