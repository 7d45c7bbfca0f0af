/*
 * Defines the manual call point DetectorType with TypeCode 0x023F00, an MCP icon and IS set true
 * after base construction.
 */
using System;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class XpMcp : DetectorType
    {
        public override int TypeCode
        {
            get { return 0b00000010_00111111_00000000; }
        }

        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.MCP; }
        }

        protected override string NameIntern
        {
            get
            {
                // Returns French, English or Dutch text for LCID 1036, 1033 or 1043; every other
                // culture throws, and the culture is checked anew on each read.
                switch (System.Threading.Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "Bouton poussoir";
                    case 1033: return "Manual call point";
                    case 1043: return "Handbrandmelder";
                    default: throw new NotImplementedException();
                }
            }
        }

        public XpMcp()
            : base()
        {
            this.IS = true;
        }
    }
}
