/*
 * Defines the TVC detector type with TypeCode 0x3800 and a DETECTOR icon, setting IS true after
 * base construction.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpTvc : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00111000_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.DETECTOR; }
        }

        protected override string NameIntern
        {
            get
            {
                // Each of the three listed cultures returns "TVC"; any other LCID throws, so no
                // name is available under other cultures.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "TVC";
                    case 1033: return "TVC";
                    case 1043: return "TVC";
                    default: throw new NotImplementedException();
                }
            }
        }
        
        public XpTvc()
            : base()
        {
            this.IS = true;
        }
    }
}
