/*
 * Fixed protocol 3 manual call point type, named "[CORE] Manual call point", with an McpNVM and
 * otherwise the base defaults.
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
    public class SoteriaMcp : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7F00 keeps S90Mcp's ApolloCode 0x1F00 and adds protocol 3 in bits 13 to 15, so
            // Soteria is true.
            get { return 0x7F00; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public override DetectorTypeIcon Image
        {
            // DefaultScanning tests for MCP before it checks the protocol, so this type scans at
            // 1, not at the 4 that other protocol 3 types get.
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
        #region Methods
        public SoteriaMcp()
        {
            this.NVM = new McpNVM();
        }
        #endregion
    }
}
