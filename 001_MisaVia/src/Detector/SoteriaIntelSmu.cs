/*
 * Fixed protocol 3 type for an intelligent switch monitor. It is shown with the PCB icon and given
 * a SwitchMonitorNVM, while LED and wireless keep their base defaults.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.NVM;

namespace MisaVia.Detector
{
    [Serializable]
    public class SoteriaIntelSmu : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // This code is written in decimal: 28961 is 0x7121, so the protocol is 3, ApolloCode
            // is 0x1121 and DefaultScanning is 4.
            get { return 28961; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.PCB; }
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
                    case 1036: return "Intelligent switch monitor";  // Fr
                    case 1033: return "Intelligent switch monitor"; // Gb
                    case 1043: return "Intelligent switch monitor"; // NL
                }
                return "Intelligent switch monitor";
            }
        }
        #endregion
        #region Methods
        /// Constructeur
        public SoteriaIntelSmu()
        {
            // SoteriaMiniSwitchMonitor uses the same NVM class with code 0x7141. The NVM gets no
            // LiveSensor here.
            this.NVM = new SwitchMonitorNVM();
        }
        #endregion
    }
}
