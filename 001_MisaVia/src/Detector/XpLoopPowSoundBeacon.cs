/*
 * Defines the loop-powered sounder beacon DetectorType: TypeCode 0x052400, a SOUNDER icon, a
 * culture-chosen name, and constructor flags plus control options.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpLoopPowSoundBeacon : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00000101_00100100_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.SOUNDER; }
        }

        protected override string NameIntern
        {
            get
            {
                // Only LCIDs 1036, 1033 and 1043 return a name, and all three give the same
                // English text; other cultures throw.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "Loop powered sounder beacon";
                    //en_US
                    case 1033: return "Loop powered sounder beacon";
                    //nl_NL
                    case 1043: return "Loop powered sounder beacon";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpLoopPowSoundBeacon()
            : base()
        {
            this.Module = true;
            this.Led = false;
            this.SireneGroup = true;
            // Both SNDR_MW and SNDR_R go into ControlModules, in that order, but only one V3
            // option is added; Wireless is not set here, unlike XpLoopPowBeacon.
            this.ControlModules.Add(ControlModule.SNDR_MW);
            this.ControlModules.Add(ControlModule.SNDR_R);
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH);
        }
    }
}
