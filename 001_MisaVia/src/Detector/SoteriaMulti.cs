/*
 * Fixed protocol 3 multi-sensor type. It has a DeviceNVM whose live sensor is a
 * LiveSensorOpticalHeat, with LED and wireless left on.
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
    public class SoteriaMulti : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7700 gives protocol 3, ApolloCode 0x1700 and DefaultScanning 4. The isolator and
            // quad isolator variants change only the low bits (0x7701 and 0x7705).
            get { return 0x7700; }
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
                    case 1036: return "Multi-sensor";  // Fr
                    case 1033: return "Multi-sensor"; // Gb
                    case 1043: return "Multi-sensor"; // NL
                }
                return "Multi-sensor";
            }
        }
        #endregion
        #region Methods
        public SoteriaMulti()
        {
            // The NVM is assigned first because the next line writes a member of it.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorOpticalHeat();
        }
        #endregion
    }
}
