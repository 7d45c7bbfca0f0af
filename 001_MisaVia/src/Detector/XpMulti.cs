/*
 * Defines the multi-sensor DetectorType with TypeCode 0x3700 and a DETECTOR icon, and its
 * constructor leaves base settings unchanged.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpMulti : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00110111_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.DETECTOR; }
        }

        protected override string NameIntern
        {
            get
            {
                // All three listed LCIDs return the same text, yet any other culture still throws,
                // so the name is not culture-neutral.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "Multi-sensor";
                    case 1033: return "Multi-sensor";
                    case 1043: return "Multi-sensor";
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpMulti()
            : base()
        {
        }
    }
}
