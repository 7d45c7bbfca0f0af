/*
 * Isolator variant of SoteriaTvc, with the same DeviceNVM and LiveSensorHeat, and with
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
    public class SoteriaTvcIsolator : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7801 adds bit 0 to SoteriaTvc's code. It decodes to protocol 3, ApolloCode 0x1801
            // and DefaultScanning 4.
            get { return 0x7801; }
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
                    // French adds "isolateur", while the US English and Dutch texts are both "TVC
                    // isolator".
                    case 1036: return "TVC isolateur";  // Fr
                    case 1033: return "TVC isolator"; // Gb
                    case 1043: return "TVC isolator"; // NL
                }
                return "TVC isolator";
            }
        }
        #endregion
        #region Methods
        public SoteriaTvcIsolator()
        {
            this.NVM = new DeviceNVM();
            this.NVM.LiveSensor = new LiveSensorHeat();
            // This type, SoteriaMultiIsolator and SoteriaOpticalIsolator are the only types here
            // that switch CustomerCodeCheck on.
            this.CustomerCodeCheck = true;
        }
        #endregion
    }
}
