/*
 * Fixed protocol 3 type named "TVC", whose DeviceNVM carries a LiveSensorHeat.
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
    public class SoteriaTvc : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7800 is 30720. Shifting it right by 13 gives 3, and the low 13 bits give
            // ApolloCode 0x1800, the same as S90Tvc.
            get { return 0x7800; }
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
                // Every branch returns "TVC", so Name is "[CORE] TVC" in any culture.
                switch (Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "TVC";  // Fr
                    case 1033: return "TVC"; // Gb
                    case 1043: return "TVC"; // NL
                }
                return "TVC";
            }
        }
        #endregion
        #region Methods
        public SoteriaTvc()
        {
            // The NVM comes first, then the heat sensor that is set on it.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorHeat();
        }
        #endregion
    }
}
