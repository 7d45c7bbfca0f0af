/*
 * Defines the mini switch monitor DetectorType: TypeCode 0x3100, a PCB icon, a culture-dependent
 * name, and a constructor that changes nothing after base().
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpMiniSwitch : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00110001_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.PCB; }
        }

        protected override string NameIntern
        {
            get
            {
                // The name is resolved from the current thread's culture on each read, so it can
                // change between calls; cultures outside the three listed throw.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "Encodeur simple";
                    //en_US
                    case 1033: return "Mini switch monitor";
                    //nl_NL
                    case 1043: return "Enkelvoudige inleesmodule";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpMiniSwitch()
            : base()
        {
        }
    }
}
