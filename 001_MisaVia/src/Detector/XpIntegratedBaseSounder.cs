using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Protocol;
using MisaVia.Detector.NVM;
using MisaVia.Detector.Sensor;

namespace MisaVia.Detector
{
    /// <summary>
    /// Code 0x32400 decodes to protocol 1, ApolloCode 0x0400 and Weldenix 3. It is the same Apollo
    /// code as Xp100DbSounder; only the Weldenix bits differ.
    /// </summary>
    [Serializable]
    public class XpIntegratedBaseSounder : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return 0x32400; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.SOUNDER; }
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
                    case 1036: return "Integrated base sounder";  // Fr
                    case 1033: return "Integrated base sounder"; // Gb
                    case 1043: return "Integrated base sounder"; // NL
                }
                return "Integrated base sounder";
            }
        }
        #endregion
        #region Methods
        public XpIntegratedBaseSounder()
        {
            // Same flags and modules as Xp100DbSounder. Wireless stays at the base default of
            // true.
            this.Module = true;
            this.Led = false;
            this.SireneGroup = true;
            this.ControlModules.Add(ControlModule.Intern1);
            this.ControlModules.Add(ControlModule.Intern2);
            this.ControlModulesV3.Add(ControlModuleV3.Intern1);
            this.ControlModulesV3.Add(ControlModuleV3.Intern2);
        }
        #endregion
    }
}
