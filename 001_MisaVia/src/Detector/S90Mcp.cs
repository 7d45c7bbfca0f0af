/*
 * Fixed type for a protocol 0 manual call point with code 0x1F00, with every base default left in
 * place.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.Sensor;
using MisaVia.Detector.NVM;

namespace MisaVia.Detector
{
    [Serializable]
    public class S90Mcp : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x1F00 is below 0x2000, so the protocol is 0 and ApolloCode is the whole value.
            // SoteriaMcp shares these low 13 bits under protocol 3.
            get { return 0x1F00; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public override DetectorTypeIcon Image
        {
            // The MCP icon makes DefaultScanning 1, whatever the protocol.
            get { return DetectorTypeIcon.MCP; }
        }
        /// <summary>
        /// Nom interne
        /// </summary>
        protected override string NameIntern
        {
            get
            {
                switch (Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "Bouton poussoir";  // Fr
                    case 1033: return "Manual call point"; // Gb
                    case 1043: return "Handbrandmelder"; // NL
                }
                return "Manual call point";
            }
        }
        #endregion
    }
}
