/*
 * Single-server webhost settings, parsed from a string dictionary and written back under the same
 * five keys. A missing key throws KeyNotFoundException and unparsable text throws FormatException.
 * Gui returns a new PageModuleDummy instead of a module-specific page, and IoEnabled is always
 * false.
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
    public class ParameterUIModuleWebhost : ParameterUIModule
    {
        #region Properties
        public string Server { get; set; }
        public bool TimeOut { get; set; }
        public int TimeOutMaxCount { get; set; }
        public int TimeOutInterval { get; set; }
        public int Port { get; set; }
        public override bool IoEnabled
        {
            get
            {
                return false;
            }
        }
        public override string ModuleName
        {
            get
            {
                return "webhost";
            }
        }
        public override UserControlModuleBase Gui
        {
            get
            {
                return new PageModuleDummy();
            }
        }
        #endregion
        
        #region Constructors
        public ParameterUIModuleWebhost(Dictionary<string, string> data) : base(false, data)
        {
            Server = data["server"];
            // The flag is stored under "timeout_control", not "timeout" as in the Modbus module,
            // so its key must not be copied from there.
            TimeOut = bool.Parse(data["timeout_control"]);
            TimeOutMaxCount = int.Parse(data["timeout_max_count"]);
            TimeOutInterval = int.Parse(data["timeout_interval"]);
            Port = int.Parse(data["port"]);
        }
        #endregion

        #region Functions
        public override Dictionary<string, string> Packet()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("server", Server);
            data.Add("timeout_control", TimeOut.ToString());
            data.Add("timeout_max_count", TimeOutMaxCount.ToString());
            data.Add("timeout_interval", TimeOutInterval.ToString());
            data.Add("port", Port.ToString());
            return data;
        }
        #endregion
    }
    #endregion
}
