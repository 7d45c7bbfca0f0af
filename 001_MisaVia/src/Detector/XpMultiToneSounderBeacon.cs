/*
 * Defines the multi-tone sounder beacon DetectorType: TypeCode 0x062400, a SOUNDER icon, a name
 * for three cultures, and constructor settings matching XpLoopPowSoundBeacon's.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpMultiToneSounderBeacon : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00000110_00100100_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.SOUNDER; }
        }

        protected override string NameIntern
        {
            get
            {
                // LCID is read on each get; cultures other than 1036, 1033 and 1043 throw instead
                // of falling back.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "Multi-tone sounder beacon";
                    //en_US
                    case 1033: return "Multi-tone sounder beacon";
                    //nl_NL
                    case 1043: return "Multi-tone sounder beacon";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpMultiToneSounderBeacon()
            : base()
        {
            // These assignments follow base(), so they replace the base constructor's values;
            // ControlModules receives SNDR_MW before SNDR_R, and ControlModulesV3 gets one entry.
            this.Module = true;
            this.Led = false;
            this.SireneGroup = true;
            this.ControlModules.Add(ControlModule.SNDR_MW);
            this.ControlModules.Add(ControlModule.SNDR_R);
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH);
        }
    }
}
