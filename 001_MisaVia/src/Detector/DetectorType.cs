using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MisaVia.Protocol;
using MisaVia.Detector.NVM;

namespace MisaVia.Detector
{
    /// <summary>
    /// Type detecteur
    /// </summary>
    [Serializable]
    public abstract class DetectorType
    {
        #region Properties
        /// <summary>
        /// Code type du detecteur
        /// </summary>
        public abstract int TypeCode { get; }
        /// <summary>
        /// Code Apollo detecteur
        /// </summary>
        public int ApolloCode
        {
            // Low 13 bits of TypeCode. Example: 0x7402 gives 0x1402.
            get { return (TypeCode & 0x1FFF); }
        }
        /// <summary>
        /// Code protocole Apollo detecteur
        /// </summary>
        public int AppoloProtocolCode
        {
            // Bits 13 to 15 of TypeCode, so the result is 0 to 7. Example: 0x7402 gives 3 and
            // 0x12400 gives 1. The ProtocolName switch only has cases 0 to 4; 5 to 7 show as
            // "UNKNOWN".
            get { return (TypeCode >> 13) & 0x7; }
        }
        /// <summary>
        /// Code full-Apollo detecteur
        /// </summary>
        public int ApolloFullCode
        {
            // Low 16 bits: the protocol bits plus ApolloCode, without the Weldenix bits.
            get { return (TypeCode & 0xFFFF); }
        }
        /// <summary>
        /// Code Weldenix du detecteur
        /// </summary>
        public int WeldenixCode
        {
            // Bits 16 to 18 of TypeCode. Example: 0x22800 gives 2 and 0x7402 gives 0.
            get { return (TypeCode >> 16) & 0x7; }
        }
        /// <summary>
        /// Image du detecteur
        /// </summary>
        public abstract DetectorTypeIcon Image { get; }
        /// <summary>
        /// Scan alarme par defaut
        /// </summary>
        public int DefaultScanning
        {
            get
            {
                int value = 0;
                // Call points always get 1, whatever their protocol. Other types get 4 under
                // protocol 3 and 2 otherwise.
                if (this.Image == DetectorTypeIcon.MCP)
                {
                    value = 1;
                }
                else
                {
                    if (this.AppoloProtocolCode == 3) value = 4;
                    else value = 2;
                };
                return value;
            }
        }
        /// <summary>
        /// Nom du detecteur
        /// </summary>
        public string Name
        {
            // Example: protocol 3 with NameIntern "Optical" gives "[CORE] Optical". The name text
            // follows the culture of the thread reading it.
            get { return string.Format("{0}{1}", this.ProtocolName, this.NameIntern); }
        }
        /// <summary>
        /// Nom protocole du detecteur
        /// </summary>
        protected string ProtocolName
        {
            get
            {
                string value = string.Empty;
                switch (this.AppoloProtocolCode)
                {
                    case 0: value = "S90"; break;
                    case 1: value = "XP"; break;
                    case 2: value = "Discovery"; break;
                    case 3: value = "CORE"; break;
                    case 4: value = "/"; break;
                    default: value = "UNKNOWN"; break;
                }
                // The trailing space separates the bracketed protocol from NameIntern inside Name.
                return string.Format("[{0}] ", value);
            }
        }
        /// <summary>
        /// Nom interne du type du detecteur
        /// </summary>
        protected abstract string NameIntern { get; }
        /// <summary>
        /// Led presente ou non
        /// </summary>
        public bool Led { get; protected set; }
        /// <summary>
        /// Isolation
        /// </summary>
        public bool Isolator
        {
            // Bit 0 of ApolloCode decides this. Odd codes such as 0x7401 are isolators and even
            // codes such as 0x7400 are not.
            get { return Utils.CheckBit(this.ApolloCode, 0); }
        }
        /// <summary>
        /// Soteria
        /// </summary>
        public bool Soteria
        {
            // Soteria is tied to protocol code 3, the same value that ProtocolName shows as
            // "CORE".
            get { return (this.AppoloProtocolCode == 3); }
        }
        /// <summary>
        /// Type de detecteur if isolateur
        /// </summary>
        public bool IS { get; protected set; }
        /// <summary>
        /// Est un module
        /// </summary>
        public bool Module { get; protected set; }
        /// <summary>
        /// Supporte le groupe de sirenes
        /// </summary>
        public bool SireneGroup { get; protected set; }
        /// <summary>
        /// Sans fils
        /// </summary>
        public bool Wireless { get; protected set; }
        /// <summary>
        /// Doit etre en langage client 2
        /// </summary>
        public bool CustomerCodeCheck { get; protected set; }
        /// <summary>
        /// NVM liée au type de detecteur
        /// </summary>
        public SoteriaNVM NVM { get; protected set; }
        /// <summary>
        /// Modules de controle
        /// </summary>
        public List<ControlModule> ControlModules { get; private set; }
        /// <summary>
        /// Modules de controle V3
        /// </summary>
        public List<ControlModuleV3> ControlModulesV3 { get; private set; }
        /// <summary>
        /// Modes de controle Soteria
        /// </summary>
        public List<SoteriaMode> SoteriaModes { get; private set; }
        #endregion
        #region Methods
        /// <summary>
        /// Constructeur
        /// </summary>
        protected DetectorType()
        {
            // These defaults are set before the derived constructor runs, so each subclass only
            // overrides what differs. Wireless and Led start true.
            this.Led = true;
            this.IS = false;
            this.Module = false;
            this.SireneGroup = false;
            this.Wireless = true;
            this.CustomerCodeCheck = false;
            this.ControlModules = new List<ControlModule>();
            this.ControlModulesV3 = new List<ControlModuleV3>();
            this.SoteriaModes = new List<SoteriaMode>();
            // Always 16 modes, numbered 0 to 15. Each is created with true and named by its own
            // number.
            for (int i = 0; i < 16; i++) this.SoteriaModes.Add(new SoteriaMode((byte)i, true) { Name = i.ToString() });
        }
        #endregion
    }
}
