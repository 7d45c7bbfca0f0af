/*
 * Fixed protocol 3 detector type named "[CORE] Dimension". It carries a DeviceNVM fitted with a
 * LiveSensorOptical.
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
    public class SoteriaFlush : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7402 >> 13 gives 3, so Soteria is true and DefaultScanning is 4. ApolloCode is
            // 0x1402 and Weldenix is 0.
            get { return 0x7402; }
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
                    case 1036: return "Dimension";  // Fr
                    case 1033: return "Dimension"; // Gb
                    case 1043: return "Dimension"; // NL
                }
                return "Dimension";
            }
        }
        #endregion
        #region Methods
        public SoteriaFlush()
        {
            // The NVM must exist before its LiveSensor is assigned on the next line. Swapping the
            // two lines would dereference a null NVM.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorOptical();
        }
        #endregion
    }
}
