/*
 * Defines the zone monitor unit DetectorType with TypeCode 0x3000 and a PCB icon; the constructor
 * only sets Wireless false after base construction.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpZoneMonitor : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00110000_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.PCB; }
        }

        protected override string NameIntern
        {
            get
            {
                // All three listed LCIDs give "Zone monitor unit"; the culture is read each time,
                // and any other value throws NotImplementedException.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "Zone monitor unit";
                    //en_US
                    case 1033: return "Zone monitor unit";
                    //nl_NL
                    case 1043: return "Zone monitor unit";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpZoneMonitor()
            : base()
        {
            this.Wireless = false;
        }
    }
}
