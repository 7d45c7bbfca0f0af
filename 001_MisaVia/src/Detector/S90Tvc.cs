/*
 * Fixed type for a protocol 0 device named "TVC", with code 0x1800 and every base default kept.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace MisaVia.Detector
{
    [Serializable]
    public class S90Tvc : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x1800 is 6144, which is under 0x2000, so the protocol is 0. SoteriaTvc reuses
            // ApolloCode 0x1800 with protocol 3.
            get { return 0x1800; }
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
                // The name is the same in every culture, so the LCID only decides which of several
                // identical branches returns it.
                switch (Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "TVC";  // Fr
                    case 1033: return "TVC"; // Gb
                    case 1043: return "TVC"; // NL
                }
                return "TVC";
            }
        }
        #endregion
    }
}
