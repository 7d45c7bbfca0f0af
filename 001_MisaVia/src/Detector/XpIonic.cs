/*
 * Defines the ionisation DetectorType: TypeCode 0x2C00, a DETECTOR icon, a French, English or
 * Dutch name chosen by thread culture, and IS set true.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpIonic : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00101100_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.DETECTOR; }
        }

        protected override string NameIntern
        {
            get
            {
                // LCIDs 1036, 1033 and 1043 are fr-FR, en-US and nl-NL; any other culture throws
                // NotImplementedException on every read.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "Detecteur ionique";
                    case 1033: return "Ionisation detector";
                    case 1043: return "Ionisatie detector";
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpIonic()
            : base()
        {
            this.Wireless = false;
            this.IS = true;
        }
    }
}
