/*
 * Colors a periphery's answer state. The bound value is a Tuple whose first item says whether the
 * data is valid and whose second is the reported PcAskPeripheryStateV3. Validity is checked before
 * the state is examined.
 */
using MisaVia.Protocol;
using MD2400v3.Data;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MD2400v3.Gui.Convertor
{
    public class PeripheryStatusConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // item1 -> is data valid or not
            var (item1, item2) = (Tuple<bool, PcAskPeripheryStateV3>)value;

            SolidColorBrush colorbrush = null;

            // Invalid data shows Gray whatever the state holds; for example, (false, PRESENT)
            // still gives Gray.
            if (item1)
            {
                // A valid but unlisted state leaves colorbrush null. The PRESENT brush comes from
                // Constants, while the other two are created per call.
                switch (item2)
                {
                    case PcAskPeripheryStateV3.PC_ASK_PERIPHERY_NO_ANSWER:
                        colorbrush = new SolidColorBrush(Colors.LightGray);
                        break;
                    case PcAskPeripheryStateV3.PC_ASK_PERIPHERY_NOT_PROGRAMMED:
                        colorbrush = new SolidColorBrush(Colors.Tomato);
                        break;
                    case PcAskPeripheryStateV3.PC_ASK_PERIPHERY_PRESENT:
                        colorbrush = Constants.StandardLightGreenBrush;
                        break;
                }
            }
            else
            {
                colorbrush = new SolidColorBrush(Colors.Gray);
            }

            return colorbrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
