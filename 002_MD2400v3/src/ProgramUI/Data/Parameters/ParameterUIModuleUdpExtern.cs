/*
 * UDP extern module settings, mapped to and from a string dictionary. Server and port are always
 * read and written. Interval, max count and the fault flag are handled only when the base
 * VersionNumber is at least 1.2. Below that version those three properties stay at 0, 0 and false
 * and are left out of Packet. IoEnabled is always false for this module.
 */
#region Using_Directives
using System.Collections.Generic;

using MD2400v3.ProgramUI.Gui.Pages;
using MD2400v3.ProgramUI.Gui.UserControls;
#endregion

namespace MD2400v3.ProgramUI.Data.Parameters
{
    #region Structs
    [System.Serializable]
    public class ParameterUIModuleUdpExtern : ParameterUIModule
    {
        #region Properties
        public bool EnableFault { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public int Interval { get; set; }
        public int MaxCount { get; set; }
        public override string ModuleName
        {
            get
            {
                return "udp_extern";
            }
        }
        public override UserControlModuleBase Gui
        {
            get
            {
                return new PageModuleUdpExtern(this);
            }
        }
        public override bool IoEnabled
        {
            get
            {
                return false;
            }
        }
        #endregion
        
        #region Constructor
        public ParameterUIModuleUdpExtern(Dictionary<string, string> data) : base(false, data)
        {
            Server = data["server"];
            Port = int.Parse(data["port"]);
            // Example: at version 1.1 the three keys are skipped and need not exist in data; at
            // 1.2 all three are required and a missing one throws KeyNotFoundException.
            if (VersionNumber >= 1.2)
            {
                Interval = int.Parse(data["interval"]);
                MaxCount = int.Parse(data["max_count"]);
                EnableFault = bool.Parse(data["enable_fault"]);
            }
        }
        #endregion
        
        #region Functions
        public override Dictionary<string, string> Packet()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("server", Server);
            data.Add("port", Port.ToString());
            // Uses the same version test as the constructor, so a dictionary written by Packet
            // reads back with the same set of keys.
            if (VersionNumber >= 1.2)
            {
                data.Add("interval", Interval.ToString());
                data.Add("max_count", MaxCount.ToString());
                data.Add("enable_fault", EnableFault.ToString());
            }
            return data;
        }
        #endregion
    }
    #endregion
}
