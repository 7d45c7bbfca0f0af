/*
 * Fixed protocol 3 type for an intelligent I/O unit. It is flagged as a module with LED and
 * wireless off, uses an IoNVM, and lists the I/O control module in both control module lists.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.NVM;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    /// <summary>
    /// Unité I/O Intelligente
    /// </summary>
    [Serializable]
    public class SoteriaIntelIoUnit : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x6821 >> 13 is 3, which gives the prefix "[CORE] " and DefaultScanning 4.
            // ApolloCode is 0x0821, with bit 0 set.
            get { return 0x6821; }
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
                    case 1036: return "Intelligent I/O unit";  // Fr
                    case 1033: return "Intelligent I/O unit"; // Gb
                    case 1043: return "Intelligent I/O unit"; // NL
                }
                return "Intelligent I/O unit";
            }
        }
        #endregion
        #region Methods
        /// Constructeur
        public SoteriaIntelIoUnit()
        {
            // SoteriaIntelIoUnitMains sets the same flags and modules, and differs only by taking
            // an Io2NVM at this point.
            this.NVM = new IoNVM();
            this.Module = true;
            this.Led = false;
            this.Wireless = false;
            this.ControlModules.Add(ControlModule.IO_UNIT);
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_IO);
        }
        #endregion
    }
}
