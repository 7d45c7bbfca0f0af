/*
 * Fixed type for a protocol 0 zone monitor with code 0x1000. It is shown with the PCB icon and
 * named "[S90] Zone monitor unit".
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.Sensor;
using MisaVia.Detector.NVM;

namespace MisaVia.Detector
{
    [Serializable]
    public class S90ZoneMonitor : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // The protocol is 0 and ApolloCode is 0x1000. The PCB icon is not MCP, so
            // DefaultScanning is 2.
            get { return 0x1000; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.PCB; }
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
                    case 1036: return "Zone monitor unit";  // Fr
                    case 1033: return "Zone monitor unit"; // Gb
                    case 1043: return "Zone monitor unit"; // NL
                }
                return "Zone monitor unit";
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Only wireless is switched off. The LED stays on, and no NVM or control module is added.
        /// </summary>
        public S90ZoneMonitor()
        {
            this.Wireless = false;
        }
        #endregion
    }
}
