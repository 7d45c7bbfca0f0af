/*
 * Isolator variant of SoteriaMulti. It has the same DeviceNVM with a LiveSensorOpticalHeat, plus
 * CustomerCodeCheck turned on.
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
    public class SoteriaMultiIsolator : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7701 decodes to protocol 3 and ApolloCode 0x1701, with bit 0 set for Isolator.
            get { return 0x7701; }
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
                    case 1036: return "Multi-sensor isolateur";  // Fr
                    case 1033: return "Multi-sensor isolator"; // Gb
                    case 1043: return "Multi-sensor isolator"; // NL
                }
                return "Multi-sensor isolator";
            }
        }
        #endregion
        #region Methods
        public SoteriaMultiIsolator()
        {
            // The NVM is created before LiveSensor is set on it.
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorOpticalHeat();
            // Among the types here, only this one, SoteriaOpticalIsolator and SoteriaTvcIsolator
            // set CustomerCodeCheck. The other isolators leave it false.
            this.CustomerCodeCheck = true;
        }
        #endregion
    }
}
