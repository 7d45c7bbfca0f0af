/*
 * Defines the optical detector type with TypeCode 0x3400 and a DETECTOR icon, setting IS true once
 * base construction is done.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpOptical : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00110100_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.DETECTOR; }
        }

        protected override string NameIntern
        {
            get
            {
                // Maps LCID 1036, 1033 and 1043 to French, English and Dutch names; other cultures
                // throw on every read.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "Optique";
                    case 1033: return "Optical";
                    case 1043: return "Optisch";
                    default: throw new NotImplementedException();
                }
            }
        }
        
        public XpOptical()
            : base()
        {
            this.IS = true;
        }
    }
}
