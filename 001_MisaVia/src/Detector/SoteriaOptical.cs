/*
 * Fixed protocol 3 optical detector type with a DeviceNVM carrying a LiveSensorOptical. LED and
 * wireless keep the base defaults.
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
    public class SoteriaOptical : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7400 is S90Optical's 0x1400 plus protocol 3 in bits 13 to 15, so Name becomes
            // "[CORE] Optical" and DefaultScanning is 4.
            get { return 0x7400; }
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
                    case 1036: return "Optique";  // Fr
                    case 1033: return "Optical"; // Gb
                    case 1043: return "Optisch"; // NL
                }
                return "Optical";
            }
        }
        #endregion
        #region Methods
        public SoteriaOptical()
        {
            // The NVM has to be created first, since the next line sets a property on it.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorOptical();
        }
        #endregion
    }
}
