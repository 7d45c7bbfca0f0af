using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.Sensor;
using MisaVia.Detector.NVM;

namespace MisaVia.Detector
{
    /// <summary>
    /// Code 0x22D00 decodes to protocol 1, ApolloCode 0x0D00 and Weldenix 2. It keeps all base
    /// defaults, with LED and wireless on and NVM null.
    /// </summary>
    [Serializable]
    public class XpCO : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return 0x22D00; }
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
                    case 1036: return "CO";  // Fr
                    case 1033: return "CO"; // Gb
                    case 1043: return "CO"; // NL
                }
                return "CO";
            }
        }
        #endregion
    }
}
