/*
 * Defines the beam variant of the mini switch monitor, adding no settings beyond the base
 * constructor.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpMiniSwitchBeam : DetectorType
    {
        public override int TypeCode
        {
            // Equals 0x013100; XpMiniSwitch's code 0x3100 has the same low two bytes, so only the
            // top byte sets the two apart.
            get { return 0b00000001_00110001_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.PCB; }
        }

        protected override string NameIntern
        {
            get
            {
                // Every name adds a beam suffix to the XpMiniSwitch text; unlisted cultures throw
                // NotImplementedException.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "Encodeur simple + Beam";
                    //en_US
                    case 1033: return "Mini switch monitor beam";
                    //nl_NL
                    case 1043: return "Enkelvoudige inleesmodule + beam";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpMiniSwitchBeam()
            : base()
        {
        }
    }
}
