using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.Sensor;
using MisaVia.Detector.NVM;
namespace MisaVia.Detector
{
    /// <summary>
    /// Code 0x18000 has low 16 bits 0x8000. That gives protocol 4 (shown as "[/] "), ApolloCode 0
    /// and Weldenix 1.
    /// </summary>
    [Serializable]
    public class Virtual : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return 0x18000; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public override DetectorTypeIcon Image
        {
            get { return DetectorTypeIcon.OTHER; }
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
                    case 1036: return "Virtuel";  // Fr
                    case 1033: return "Virtual"; // Gb
                    case 1043: return "Virtueel"; // NL
                }
                return "Virtual";
            }
        }
        #endregion
        #region Methods
        public Virtual()
        {
            // It has no LED and is not wireless. NVM stays null.
            this.Led = false;
            this.Wireless = false;
        }
        #endregion
    }
}
