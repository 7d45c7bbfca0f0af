/*
 * Fixed type for a protocol 0 sounder with code 0x0400. It has SireneGroup on, LED and wireless
 * off, and Intern1 in both control module lists.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Protocol;
using MisaVia.Detector.NVM;
using MisaVia.Detector.Sensor;

namespace MisaVia.Detector
{
    [Serializable]
    public class S90Sounder : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code Type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // The protocol is 0 and ApolloCode is 0x0400. The SOUNDER icon is not MCP, so
            // DefaultScanning is 2.
            get { return 0x0400; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.SOUNDER; }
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
                    case 1036: return "VAD";  // Fr
                    case 1033: return "VAD"; // Gb
                    case 1043: return "VAD"; // NL
                }
                return "VAD";
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// The base constructor has already created both lists, so these Adds append to them.
        /// Intern1 goes into ControlModules and ControlModulesV3 alike.
        /// </summary>
        public S90Sounder()
        {
            this.Led = false;
            this.SireneGroup = true;
            this.Wireless = false;
            this.ControlModules.Add(ControlModule.Intern1);
            this.ControlModulesV3.Add(ControlModuleV3.Intern1);
        }
        #endregion
    }
}
