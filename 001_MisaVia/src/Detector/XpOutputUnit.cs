/*
 * Defines the output unit DetectorType with TypeCode 0x2800 and a PCB icon; the constructor marks
 * it a module without LED and registers one control option in each list.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpOutputUnit : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00101000_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.PCB; }
        }

        protected override string NameIntern
        {
            get
            {
                // All three cultures give "Output unit"; any other LCID throws.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "Output unit";
                    //en_US
                    case 1033: return "Output unit";
                    //nl_NL
                    case 1043: return "Output unit";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpOutputUnit()
            : base()
        {
            // Wireless is not touched here, unlike XpIoUnit, so it keeps whatever value base()
            // leaves.
            this.Module = true;
            this.Led = false;
            this.ControlModules.Add(ControlModule.CDO_DIO);
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_OUTPUT);
        }
    }
}
