/*
 * Defines the 90° thermal detector type with TypeCode 0x3900 and a DETECTOR icon; the constructor
 * adds nothing after base().
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpThermal90 : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00111001_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.DETECTOR; }
        }

        protected override string NameIntern
        {
            get
            {
                // LCIDs 1036, 1033 and 1043 pick French, English and Dutch text; the culture is
                // read on each get, and all other cultures throw NotImplementedException.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "Thermique 90°";
                    case 1033: return "Thermical 90°";
                    case 1043: return "Thermisch 90°";
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpThermal90()
            : base()
        {
        }
    }
}
