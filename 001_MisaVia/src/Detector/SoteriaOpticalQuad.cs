/*
 * Fixed protocol 3 quad optical type, built exactly like SoteriaOptical apart from its code and
 * name.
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
    public class SoteriaOpticalQuad : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7404 decodes to protocol 3, ApolloCode 0x1404 and DefaultScanning 4, with bit 0
            // clear. SoteriaOpticalQuadIsolator uses 0x7405, the same code with bit 0 set.
            get { return 0x7404; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.DETECTOR; }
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
                    case 1036: return "Optique quad";  // Fr
                    case 1033: return "Optical quad"; // Gb
                    case 1043: return "Optisch quad"; // NL
                }
                return "Optical quad";
            }
        }
        #endregion
        #region Methods
        public SoteriaOpticalQuad()
        {
            // The DeviceNVM comes first, then its LiveSensorOptical. Both are new for each
            // instance.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorOptical();
        }
        #endregion
    }
}
