/*
 * Fixed type for a protocol 0 optical detector, shown as "[S90] Optical", with the base defaults:
 * LED and wireless on, and no NVM.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.Sensor;
using MisaVia.Detector.NVM;

namespace MisaVia.Detector
{
    [Serializable]
    public class S90Optical : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            // ApolloCode is 0x1400 and the protocol is 0, so DefaultScanning is 2. SoteriaOptical
            // uses the same low 13 bits with protocol 3, so only the prefix tells their names
            // apart.
            get { return 0x1400; }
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
                    case 1036: return "Optique";  // Fr
                    case 1033: return "Optical"; // Gb
                    case 1043: return "Optisch"; // NL
                }
                return "Optical";
            }
        }
        #endregion
    }
}
