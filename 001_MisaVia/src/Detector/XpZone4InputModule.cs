/*
 * Defines the four channel input module DetectorType with TypeCode 0x2D00 and a PCB icon; its
 * constructor sets Led and Wireless false but does not set Module or add control options.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpZone4InputModule : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00101101_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.PCB; }
        }

        protected override string NameIntern
        {
            get
            {
                // Names are chosen on each read from the thread's LCID; cultures other than the
                // three listed throw.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "Encodeur à 4 entrées";
                    //en_US
                    case 1033: return "Four channel input module";
                    //nl_NL
                    case 1043: return "Viervoudige inleesmodule";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpZone4InputModule()
            : base()
        {
            this.Led = false;
            this.Wireless = false;
        }
    }
}
