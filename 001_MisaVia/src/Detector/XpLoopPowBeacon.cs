/*
 * Defines a loop-powered beacon DetectorType with a SOUNDER icon; its constructor, running after
 * base(), marks it a module without LED or wireless and adds one control option to each list.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpLoopPowBeacon : DetectorType
    {
        public override int TypeCode
        {
            // Equals 0x042400; XpLoopPowSoundBeacon and XpMultiToneSounderBeacon differ only in
            // the top byte (0x05, 0x06), and XpSounderControlUnit is 0x2400.
            get { return 0b00000100_00100100_00000000; }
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
                    case 1036: return "Loop powered beacon";
                    //en_US
                    case 1033: return "Loop powered beacon";
                    //nl_NL
                    case 1043: return "Loop powered beacon";
                    //FALLBACK
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpLoopPowBeacon()
            : base()
        {
            this.Module = true;
            this.Led = false;
            this.Wireless = false;
            this.ControlModules.Add(ControlModule.SNDR_C);
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_LOOP_POWERED_BEACON);
        }
    }
}
