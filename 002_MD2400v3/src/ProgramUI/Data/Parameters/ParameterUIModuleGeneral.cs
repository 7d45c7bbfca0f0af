#region Using_Directives
using System.Collections.Generic;

using MD2400v3.ProgramUI.Gui.Pages;
using MD2400v3.ProgramUI.Gui.UserControls;
#endregion

namespace MD2400v3.ProgramUI.Data.Parameters
{
    #region Structs
    /// <summary>
    /// The general section: network, the bus and address on the central, the program running and
    /// the central timeout.
    /// </summary>
    [System.Serializable]
    public class ParameterUIModuleGeneral : ParameterUIModule
    {
        #region Properties
        public string IpAddress { get; set; }
        public string Netmask { get; set; }
        public string Gateway { get; set; }
        public bool EAM { get; private set; }
        public bool LCD { get; private set; }
        public int RawAddress { get; private set; }
        public string ProgramRunning { get; set; }
        public int TimeoutCentralMinutes { get; set; }
        public override string ModuleName
        {
            get
            {
                return "general";
            }
        }
        public override UserControlModuleBase Gui
        {
            get
            {
                return new PageModuleGeneral(this);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// "timeout_central" is only read from version 0.2 on, the version from which the page
        /// shows it.
        /// </summary>
        public ParameterUIModuleGeneral(Dictionary<string, string> data) : base(true, data)
        {
            IpAddress = data["ip"];
            Netmask = data["netmask"];
            Gateway = data["gateway"];
            SetAddress(bool.Parse(data["eam"]), bool.Parse(data["lcd"]), int.Parse(data["address"]));
            ProgramRunning = data["program"];
            if (VersionNumber >= 0.2)
            {
                TimeoutCentralMinutes = int.Parse(data["timeout_central"]);
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Bus (EAM or IO), panel type on the IO bus (LCD or control panel) and address 1..8.
        /// </summary>
        public void SetAddress(bool eam, bool lcd, int address)
        {
            EAM = eam;
            LCD = lcd;
            RawAddress = address;
        }

        public override Dictionary<string, string> Packet()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("ip", IpAddress);
            data.Add("netmask", Netmask);
            data.Add("gateway", Gateway);
            data.Add("eam", EAM.ToString());
            data.Add("lcd", LCD.ToString());
            data.Add("address", RawAddress.ToString());
            data.Add("program", ProgramRunning);
            if (VersionNumber >= 0.2)
            {
                data.Add("timeout_central", TimeoutCentralMinutes.ToString());
            }
            return data;
        }
        #endregion
    }
    #endregion
}
