/*
 * Fixed protocol 3 type named "[CORE] Multi-sensor CO". It differs from SoteriaMulti in its code
 * and in using a LiveSensorTri on its DeviceNVM.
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
    public class SoteriaMultiCO : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x770A shares SoteriaMulti's upper bits, so ApolloCode is 0x170A and the protocol is
            // 3. Bit 0 is clear.
            get { return 0x770A; }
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
                    case 1036: return "Multi-sensor CO";  // Fr
                    case 1033: return "Multi-sensor CO"; // Gb
                    case 1043: return "Multi-sensor CO"; // NL
                }
                return "Multi-sensor CO";
            }
        }
        #endregion
        #region Methods
        public SoteriaMultiCO()
        {
            // The NVM is created before the sensor is set on it, and each instance gets its own
            // pair.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorTri();
        }
        #endregion
    }
}
