/*
 * Represents a device whose type code is given at run time, so ApolloCode, the protocol prefix,
 * the Weldenix bits and DefaultScanning all follow the value passed in. LED and wireless are
 * turned off.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MisaVia.Detector.Sensor;
using MisaVia.Detector.NVM;

namespace MisaVia.Detector
{
    [Serializable]
    public class Other : DetectorType
    {
        #region Members
        private int mTypeCode;
        #endregion
        #region Methods
        public Other(int typecode)
        {
            // This must be stored before AppoloProtocolCode is read below. That property decodes
            // TypeCode, which returns this field, so reading it first would still see 0.
            this.mTypeCode = typecode;
            this.Led = false;
            this.Wireless = false;
            // Example: 0x7000 >> 13 & 7 is 3, so an OtherNVM is attached. Any other protocol
            // leaves NVM null.
            if (this.AppoloProtocolCode == 3)
                this.NVM = new OtherNVM();
        }
        #endregion
        #region Overrides DetectorType
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public override int TypeCode
        {
            get { return this.mTypeCode; }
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
                    case 1036: return "Inconnu";  // Fr
                    case 1033: return "Unknown"; // Gb
                    case 1043: return "Onbekend"; // NL
                }
                return "Unknown";
            }
        }
        #endregion
    }
}
