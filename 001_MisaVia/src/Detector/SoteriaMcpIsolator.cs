/*
 * Isolator version of SoteriaMcp. It has the same icon and McpNVM, a code one higher, and a name
 * with an isolator suffix.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.NVM;
using MisaVia.Detector.Sensor;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    [Serializable]
    public class SoteriaMcpIsolator : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7F01 sets bit 0 of ApolloCode (0x1F01), the bit Isolator checks. The protocol
            // stays 3.
            get { return 0x7F01; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public override DetectorTypeIcon Image
        {
            // The icon is still MCP, so DefaultScanning is 1.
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
                    case 1036: return "Bouton poussoir isolateur";  // Fr
                    case 1033: return "Manual call point isolator"; // Gb
                    case 1043: return "Handbrandmelder isolator"; // NL
                }
                return "Manual call point isolator";
            }
        }
        #endregion
        #region Methods
        public SoteriaMcpIsolator()
        {
            // Each instance gets a new McpNVM that is not shared with SoteriaMcp.
            // CustomerCodeCheck stays false.
            this.NVM = new McpNVM();
        }
        #endregion
    }
}
