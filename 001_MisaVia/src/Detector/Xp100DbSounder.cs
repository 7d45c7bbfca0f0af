using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Protocol;
using MisaVia.Detector.NVM;
using MisaVia.Detector.Sensor;

namespace MisaVia.Detector
{
    /// <summary>
    /// Code 0x12400 decodes to protocol 1 ("[XP] "), ApolloCode 0x0400 and Weldenix 1. Default
    /// scanning is 2.
    /// </summary>
    [Serializable]
    public class Xp100DbSounder : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code Type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return 0x12400; }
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
                    case 1036: return "100db sounder";  // Fr
                    case 1033: return "100db sounder"; // Gb
                    case 1043: return "100db sounder"; // NL
                }
                return "100db sounder";
            }
        }
        #endregion
        #region Methods
        public Xp100DbSounder()
        {
            // Unlike the other XP sounders, Wireless is not cleared and stays true. Two control
            // modules are offered, in the same order in both lists.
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
