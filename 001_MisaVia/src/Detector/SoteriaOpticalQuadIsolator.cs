/*
 * Isolator form of the quad optical type. It has the same DeviceNVM and LiveSensorOptical, and
 * CustomerCodeCheck is left false.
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
    public class SoteriaOpticalQuadIsolator : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7405 is 0x7404 with bit 0 set. It decodes to protocol 3 and ApolloCode 0x1405, and
            // in US English its name is "[CORE] Optical quad isolator".
            get { return 0x7405; }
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
                // Only the three listed LCIDs pick a text. Every other culture falls back to
                // English.
                switch (Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "Optique quad isolateur";  // Fr
                    case 1033: return "Optical quad isolator"; // Gb
                    case 1043: return "Optisch quad isolator"; // NL
                }
                return "Optical quad isolator";
            }
        }
        #endregion
        #region Methods
        public SoteriaOpticalQuadIsolator()
        {
            // The NVM is assigned before its LiveSensor, so the second line has an object to write
            // to.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorOptical();
        }
        #endregion
    }
}
