/*
 * Defines the XPander interface DetectorType, with a DETECTOR icon and Wireless set false after
 * base construction.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpWireless : DetectorType
    {
        public override int TypeCode
        {
            // Equals 0x013000, matching XpZoneMonitor's 0x3000 in the low two bytes.
            get { return 0b00000001_00110000_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.DETECTOR; }
        }

        protected override string NameIntern
        {
            get
            {
                // The same text is returned for all three listed LCIDs; other cultures throw.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "XPander interface";
                    case 1033: return "XPander interface";
                    case 1043: return "XPander interface";
                    default: throw new NotImplementedException();
                }
            }
        }
        
        public XpWireless()
            : base()
        {
            this.Wireless = false;
        }
    }
}
