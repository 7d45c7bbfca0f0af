/*
 * Defines the CORE variant of the manual call point, with IS set true and an MCP icon.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpMcpCore : DetectorType
    {
        public override int TypeCode
        {
            // Equals 0x013F00, which differs from XpMcp's 0x023F00 only in the top byte.
            get { return 0b00000001_00111111_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.MCP; }
        }

        protected override string NameIntern
        {
            get
            {
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    // Names carry a "[CORE]" prefix; the Dutch text omits the trailing CORE that
                    // French and English add.
                    case 1036: return "[CORE] Bouton poussoir CORE";
                    case 1033: return "[CORE] Manual call point CORE";
                    case 1043: return "[CORE] Handbrandmelder";
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpMcpCore()
            : base()
        {
            this.IS = true;
        }
    }
}
