#region Using_Directives
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

using MD2400v3.Data.Gui;
using MD2400v3.ProgramUI.Gui.UserControls;
#endregion

namespace MD2400v3.ProgramUI.Data.Parameters
{
    #region Structs
    /// <summary>
    /// One module section of the UI module configuration, read from and written to its key/value
    /// dictionary.
    /// </summary>
    [System.Serializable]
    public abstract class ParameterUIModule
    {
        #region Variables
        private bool mIoEnabled;
        private List<int> mVersion;
        #endregion

        #region Properties
        public abstract string ModuleName { get; }
        public abstract UserControlModuleBase Gui { get; }
        public virtual bool IoEnabled
        {
            get
            {
                return mIoEnabled;
            }
        }
        /// <summary>
        /// Major and minor version, for example [1,2] gives 1.2; 0 when the module sends none.
        /// </summary>
        public double VersionNumber { get; private set; }
        public string Version
        {
            get
            {
                return string.Join(".", mVersion);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// "version" is a JSON array of integers inside the string, as the cloud module sends it.
        /// </summary>
        protected ParameterUIModule(bool ioEnabled, Dictionary<string, string> data)
        {
            mIoEnabled = ioEnabled;
            mVersion = new List<int>();
            if (data.ContainsKey("version"))
            {
                mVersion = JsonSerializer.Deserialize<List<int>>(data["version"]);
                VersionNumber = double.Parse(string.Format("{0}.{1}", mVersion[0], mVersion[1]), CultureInfo.InvariantCulture);
            }
        }
        #endregion

        #region Functions
        public abstract Dictionary<string, string> Packet();

        public virtual List<SendMessage> CheckErrors()
        {
            return new List<SendMessage>();
        }

        /// <summary>
        /// Packet with the version added back, so the constructor reads the same version gates.
        /// </summary>
        public Dictionary<string, string> PacketVersion()
        {
            Dictionary<string, string> data = Packet();
            if (mVersion.Count > 0)
            {
                data["version"] = JsonSerializer.Serialize(mVersion);
            }
            return data;
        }
        #endregion
    }
    #endregion
}
