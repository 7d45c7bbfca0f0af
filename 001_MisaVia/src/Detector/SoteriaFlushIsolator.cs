/*
 * Isolator variant of the Dimension type. It has the same protocol, icon, DeviceNVM and optical
 * live sensor, and differs only in code and name.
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
    public class SoteriaFlushIsolator : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7403 differs from SoteriaFlush's 0x7402 only in bit 0, which is the bit Isolator
            // passes to Utils.CheckBit. ApolloCode is 0x1403.
            get { return 0x7403; }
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
                    case 1036: return "Dimension isolateur";  // Fr
                    case 1033: return "Dimension isolator"; // Gb
                    case 1043: return "Dimension isolator"; // NL
                }
                return "Dimension isolator";
            }
        }
        #endregion
        #region Methods
        public SoteriaFlushIsolator()
        {
            // Each instance builds its own DeviceNVM and sensor, so changing one instance's NVM
            // does not touch another's.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorOptical();
        }
        #endregion
    }
}
