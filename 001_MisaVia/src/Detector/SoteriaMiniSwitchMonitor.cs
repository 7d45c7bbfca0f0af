/*
 * Fixed protocol 3 type for a mini switch monitor. It shares SwitchMonitorNVM and the PCB icon
 * with SoteriaIntelSmu.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.NVM;

namespace MisaVia.Detector
{
    [Serializable]
    public class SoteriaMiniSwitchMonitor : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7141 >> 13 gives 3, so DefaultScanning is 4. ApolloCode is 0x1141, with bit 0 set.
            get { return 0x7141; }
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
                // Dutch gets its own wording, and every culture other than the three listed gets
                // the English one.
                switch (Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "???";  // Fr
                    case 1033: return "Mini switch monitor"; // Gb
                    case 1043: return "Enkelvoudige inleesmodule"; // NL
                }
                return "Mini switch monitor";
            }
        }
        #endregion
        #region Methods
        /// Constructeur
        public SoteriaMiniSwitchMonitor()
        {
            // No live sensor is attached, and LED and wireless keep the base defaults.
            this.NVM = new SwitchMonitorNVM();
        }
        #endregion
    }
}
