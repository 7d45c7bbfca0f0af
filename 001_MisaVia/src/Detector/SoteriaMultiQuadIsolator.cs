/*
 * Fixed protocol 3 type for a quad multi-sensor isolator. It is built like SoteriaMultiIsolator,
 * except that CustomerCodeCheck stays false.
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
    public class SoteriaMultiQuadIsolator : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7705 gives protocol 3 and ApolloCode 0x1705. Bit 0 is set, and bit 2 separates it
            // from the plain isolator's 0x7701.
            get { return 0x7705; }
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
                    case 1036: return "Multi-sensor quad isolateur";  // Fr
                    case 1033: return "Multi-sensor quad isolator"; // Gb
                    case 1043: return "Multi-sensor quad isolator"; // NL
                }
                return "Multi-sensor quad isolator";
            }
        }
        #endregion
        #region Methods
        public SoteriaMultiQuadIsolator()
        {
            // Each instance builds its own DeviceNVM and then puts a LiveSensorOpticalHeat on it.
            // The order matters because LiveSensor is a member of that NVM.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorOpticalHeat();
        }
        #endregion
    }
}
