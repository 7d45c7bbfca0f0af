/*
 * Defines one DetectorType with a fixed TypeCode, a PCB icon and a name picked by thread culture,
 * and sets module flags and one entry in each control-option list during construction.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    /// <summary>
    /// I/O unit, a module driven by the CDI_DIO control option (CONTROL_MODULE_IO in the V3 list).
    /// </summary>
    [Serializable]
    public class XpIoUnit : DetectorType
    {
        public override int TypeCode
        {
            // Equals 0x012800, sharing its low two bytes with XpOutputUnit's 0x2800.
            get { return 0b00000001_00101000_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.PCB; }
        }

        protected override string NameIntern
        {
            get
            {
                // Any LCID besides 1036, 1033 and 1043 throws, and the culture is read on each get
                // rather than at construction.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "I/O unit";
                    //en_US
                    case 1033: return "I/O unit";
                    //nl_NL
                    case 1043: return "I/O unit";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpIoUnit()
            : base()
        {
            this.Module = true;
            this.Led = false;
            this.Wireless = false;
            this.ControlModules.Add(ControlModule.CDI_DIO);
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_IO);
        }
    }
}
