/*
 * Mirrors PeripheryVersionConvertor for images: each AskPeripheryVersionState maps to a PNG loaded
 * through PcConfig.GetImage, where the other converters here use GetIcon for .ico files.
 */
using MisaVia;
using MD2400v3.Data;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MD2400v3.Gui.Convertor
{
    public class PeripheryVersionImageConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertStateToImage((AskPeripheryVersionState)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Uses the same state-to-case layout as PeripheryVersionConvertor.ConvertStateToColor, so
        /// adding a state means updating both methods to keep the image and the color in step.
        /// </summary>
        public static ImageSource ConvertStateToImage(AskPeripheryVersionState? state)
        {
            ImageSource value = null;

            // A null state, or one outside the four cases, returns null and leaves the bound image
            // empty. UPDATE_RECOMMENDED uses the warning image, not the update one.
            if (state.HasValue)
            {
                switch (state)
                {
                    case AskPeripheryVersionState.OK:
                        value = Singleton<PcConfig>.Instance.GetImage("version_ok.png");
                        break;
                    case AskPeripheryVersionState.UNKNOWN:
                        value = Singleton<PcConfig>.Instance.GetImage("version_unknown.png");
                        break;
                    case AskPeripheryVersionState.UPDATE_NEEDED:
                        value = Singleton<PcConfig>.Instance.GetImage("version_update.png");
                        break;
                    case AskPeripheryVersionState.UPDATE_RECOMMENDED:
                        value = Singleton<PcConfig>.Instance.GetImage("version_warning.png");
                        break;
                }
            }

            return value;
        }
    }
}
