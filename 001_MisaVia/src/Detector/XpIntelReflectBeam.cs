using System;
using System.Windows.Forms;
using System.Threading;

namespace MisaVia.Detector
{
    /// <summary>
    /// Code 0x3500 decodes to protocol 1, ApolloCode 0x1500 and Weldenix 0. It has the same name as
    /// SoteriaIntelReflectBeam, and only the protocol prefix tells them apart.
    /// </summary>
    [Serializable]
    public class XpIntelReflectBeam : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return 0x3500; }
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
                    case 1036: return "Intelligent reflective beam";  // Fr
                    case 1033: return "Intelligent reflective beam"; // Gb
                    case 1043: return "Intelligent reflective beam"; // NL
                }
                return "Intelligent reflective beam";
            }
        }
        #endregion
        #region Methods
        public XpIntelReflectBeam()
        {
            // Led stays true.
            this.Wireless = false;
        }
        #endregion
    }
}
