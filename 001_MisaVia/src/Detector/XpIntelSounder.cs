using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Protocol;
using MisaVia.Detector.NVM;
using MisaVia.Detector.Sensor;

namespace MisaVia.Detector
{
    /// <summary>
    /// Code 0x22400 decodes to protocol 1, ApolloCode 0x0400 and Weldenix 2. It shares the Apollo
    /// code with the other XP sounders.
    /// </summary>
    [Serializable]
    public class XpIntelSounder : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return 0x22400; }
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
                    case 1036: return "Intelligent base sounder";  // Fr
                    case 1033: return "Intelligent base sounder"; // Gb
                    case 1043: return "Intelligent base sounder"; // NL
                }
                return "Intelligent base sounder";
            }
        }
        #endregion
        #region Methods
        public XpIntelSounder()
        {
            // Unlike the other XP sounders, SireneGroup stays false and only Intern1 is offered.
            this.Module = true;
            this.Led = false;
            this.Wireless = false;
            this.ControlModules.Add(ControlModule.Intern1);
            this.ControlModulesV3.Add(ControlModuleV3.Intern1);
        }
        #endregion
    }
}
