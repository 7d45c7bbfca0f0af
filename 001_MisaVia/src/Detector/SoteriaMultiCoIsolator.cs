/*
 * Isolator variant of the multi-sensor CO type, with the same DeviceNVM and LiveSensorTri as
 * SoteriaMultiCO.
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
    public class SoteriaMultiCOIsolator : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x770B is 0x770A plus bit 0, the bit Isolator reads. The protocol is 3, ApolloCode
            // is 0x170B and DefaultScanning is 4.
            get { return 0x770B; }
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
                    case 1036: return "Multi-sensor CO isolateur";  // Fr
                    case 1033: return "Multi-sensor CO isolator"; // Gb
                    case 1043: return "Multi-sensor CO isolator"; // NL
                }
                return "Multi-sensor CO isolator";
            }
        }
        #endregion
        #region Methods
        public SoteriaMultiCOIsolator()
        {
            // The NVM comes first, then its sensor. CustomerCodeCheck is not set here, so it keeps
            // the base value false.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorTri();
        }
        #endregion
    }
}
