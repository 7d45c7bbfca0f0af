using System;
using System.Windows.Forms;
using System.Threading;

namespace MisaVia.Detector
{
    /// <summary>
    /// Code 0x3600 decodes to protocol 1 with Weldenix 0 and is even, so it is not an isolator.
    /// Default scanning is 2.
    /// </summary>
    [Serializable]
    public class XpDualTripleFlame : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return 0x3600; }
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
                    case 1036: return "Dual/triple flame";  // Fr
                    case 1033: return "Dual/triple flame"; // Gb
                    case 1043: return "Dual/triple flame"; // NL
                }
                return "Dual/triple flame";
            }
        }
        #endregion
        #region Methods
        public XpDualTripleFlame()
        {
            // Led stays true. Only Wireless is cleared.
            this.Wireless = false;
        }
        #endregion
    }
}
