/*
 * Maps a ScannedStatus value to a status icon, fetched by file name from the PcConfig singleton
 * each time Convert runs.
 */
using MisaVia;
using MD2400v3.Data;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MD2400v3.Gui.Convertor
{
    public class DetectorScannedConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ScannedStatus scan = (ScannedStatus)value;
            ImageSource i = null;
            // OK, MULTI and ABSENT each get their own icon. Any other status returns null, which
            // leaves the bound image empty.
            switch (scan)
            {
                case ScannedStatus.OK:
                    i = Singleton<PcConfig>.Instance.GetIcon("ok.ico");
                    break;
                case ScannedStatus.MULTI:
                    i = Singleton<PcConfig>.Instance.GetIcon("multi.ico");
                    break;
                case ScannedStatus.ABSENT:
                    i = Singleton<PcConfig>.Instance.GetIcon("nok.ico");
                    break;
            }

            return i;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
