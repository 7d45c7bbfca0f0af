/*
 * Fixed protocol 3 type for the mains switch I/O unit, built like SoteriaIntelIoUnit: the module
 * flag is on, LED and wireless are off, and the I/O control module is in both lists.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.NVM;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    /// <summary>
    /// Unité I/O Intelligente secteur
    /// </summary>
    [Serializable]
    public class SoteriaIntelIoUnitMains : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x6861 differs from SoteriaIntelIoUnit's 0x6821 only in bit 6 (0x40). Both decode to
            // protocol 3, and ApolloCode here is 0x0861.
            get { return 0x6861; }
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
                    case 1036: return "Intelligent main switch I/O unit";  // Fr
                    case 1033: return "Intelligent main switch I/O unit"; // Gb
                    case 1043: return "Intelligent main switch I/O unit"; // NL
                }
                return "Intelligent main switch I/O unit";
            }
        }
        #endregion
        #region Methods
        /// Constructeur
        public SoteriaIntelIoUnitMains()
        {
            // Using Io2NVM instead of IoNVM is the one construction difference from the plain I/O
            // unit.
            this.NVM = new Io2NVM();
            this.Module = true;
            this.Led = false;
            this.Wireless = false;

            // ControlModules and ControlModulesV3 take values of separate types, so each list
            // needs its own I/O entry. The base constructor has already created both lists.
            this.ControlModules.Add(ControlModule.IO_UNIT);
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_IO);
        }
        #endregion
    }
}
