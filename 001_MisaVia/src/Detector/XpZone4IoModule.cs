/*
 * Defines the four channel I/O module DetectorType: a PCB icon, a culture-dependent name, and
 * constructor flags that make it a module without LED or wireless, with one control option per
 * list.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpZone4IoModule : DetectorType
    {
        public override int TypeCode
        {
            // Equals 0x012D00, differing from XpZone4InputModule's 0x2D00 only in the top byte.
            get { return 0b00000001_00101101_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.PCB; }
        }

        protected override string NameIntern
        {
            get
            {
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    //fr_FR
                    case 1036: return "Module I/O à 4 entrées/sorties";
                    //en_US
                    case 1033: return "Four channel I/O module";
                    //nl_NL
                    case 1043: return "Viervoudige I/O module";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpZone4IoModule()
            : base()
        {
            this.Module = true;
            this.Led = false;
            this.Wireless = false;
            // The options are appended after base(), so ControlModules and ControlModulesV3 must
            // already exist when the constructor body runs.
            this.ControlModules.Add(ControlModule.CDO_3Z);
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_QUAD_CHANNEL_IO);
        }
    }
}
