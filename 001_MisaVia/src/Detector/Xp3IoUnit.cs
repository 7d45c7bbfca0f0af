using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.NVM;
using MisaVia.Protocol;

namespace MisaVia.Detector
{
    /// <summary>
    /// Code 0x22800 decodes to protocol 1, ApolloCode 0x0800 and Weldenix 2.
    /// </summary>
    [Serializable]
    public class Xp3IoUnit : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return 0x22800; }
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
                    case 1036: return "3 channel I/O unit";  // Fr
                    case 1033: return "3 channel I/O unit"; // Gb
                    case 1043: return "3 channel I/O unit"; // NL
                }
                return "3 channel I/O unit";
            }
        }
        #endregion
        #region Methods
        ///Constructeur
        public Xp3IoUnit()
        {
            this.Module = true;
            this.Led = false;
            this.Wireless = false;

            // Only the V3 list gets a module, TRIPLE_CHANNEL_IO. ControlModules stays empty.
            this.ControlModulesV3.Add(ControlModuleV3.CONTROL_MODULE_TRIPLE_CHANNEL_IO);
        }
        #endregion
    }
}
