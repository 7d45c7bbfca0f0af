/*
 * Fixed type for a protocol 0 ionisation detector. 0x0C00 is below 0x2000, so the protocol bits
 * are 0 and Name reads "[S90] Ionisation detector". No constructor changes anything, so LED and
 * wireless stay on and NVM stays null.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.Sensor;
using MisaVia.Detector.NVM;

namespace MisaVia.Detector
{
    [Serializable]
    public class S90Ionic : DetectorType
    {
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return 0x0C00; }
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
                // Only the exact French, US English and Dutch LCIDs match. Any other culture, even
                // another French or Dutch one, falls through to the English text.
                switch (Thread.CurrentThread.CurrentCulture.LCID)
                {
                    case 1036: return "Detecteur ionique";  // Fr
                    case 1033: return "Ionisation detector"; // Gb
                    case 1043: return "Ionisatie detector"; // NL
                }
                return "Ionisation detector";
            }
        }
        #endregion
    }
}
