/*
 * Defines the sounder controller DetectorType: TypeCode 0x2400, a SOUNDER icon, a
 * culture-dependent name, and constructor settings that mark it a module with SireneGroup set.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpSounderControlUnit : DetectorType
    {
        public override int TypeCode
        {
            // The beacon types reuse this 0x2400 in their low two bytes and add a top byte of
            // 0x04, 0x05 or 0x06.
            get { return 0b00100100_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.SOUNDER; }
        }

        protected override string NameIntern
        {
            get
            {
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "Sounder controller";
                    //en_US
                    case 1033: return "Sounder controller";
                    //nl_NL
                    case 1043: return "Sounder controller";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpSounderControlUnit()
            : base()
        {
            // Unlike the two sounder beacons, Wireless is also set false here; ControlModules gets
            // SNDR_MW then SNDR_R.
            this.Module = true;
            this.Led = false;
            this.SireneGroup = true;
            this.Wireless = false;
            this.ControlModules.Add(ControlModule.SNDR_MW);
            this.ControlModules.Add(ControlModule.SNDR_R);
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH);
        }

    }
}
