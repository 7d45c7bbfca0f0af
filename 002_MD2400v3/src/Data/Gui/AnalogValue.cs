/*
 * Holds one analog reading: its timestamp, integer value, level, and a marker with a remark. The
 * constructor sets every value once, because all setters are private.
 */
using MisaVia.Protocol;
using System;

namespace MD2400v3.Data.Gui
{
    public class AnalogValue
    {
        public DateTime Datetime
        {
            get;
            private set;
        }
        public int Value
        {
            get;
            private set;
        }
        public AnalogLevelV3 Level
        {
            get;
            private set;
        }
        public AnalogMarker Marked
        {
            get;
            private set;
        }
        public string MarkedRemark
        {
            get;
            private set;
        }
        /// <summary>
        /// Datetime.ToString() uses the current culture's default date and time pattern, so the
        /// displayed text depends on the culture setting.
        /// </summary>
        public string DateGUI => Datetime.ToString();

        public AnalogValue(DateTime dateTime, int value, AnalogLevelV3 level, AnalogMarker marked, string markedRemark)
        {
            Datetime = dateTime;
            Value = value;
            Level = level;
            Marked = marked;
            MarkedRemark = markedRemark;
        }


    }
}
