/*
 * Fixed protocol 3 type for a reflective beam that turns wireless off. Unlike the other protocol 3
 * types here, it attaches no NVM, so NVM stays null.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace MisaVia.Detector
{
    [Serializable]
    public class SoteriaIntelReflectBeam : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // 0x7501 decodes to protocol 3 and ApolloCode 0x1501. XpIntelReflectBeam has the same
            // name text but uses code 0x3500, which is protocol 1.
            get { return 0x7501; }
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
        /// <summary>
        /// The LED keeps its base default of on, and no control module is listed.
        /// </summary>
        public SoteriaIntelReflectBeam()
        {
            this.Wireless = false;
        }
        #endregion
    }
}
