/*
 * Modbus module settings held as typed properties, read from a string dictionary and written back
 * under the same five keys. The constructor parses each value, so a missing key throws
 * KeyNotFoundException and bad text throws FormatException. Packet writes with ToString, so the
 * bool becomes "True" or "False", which bool.Parse reads back. Gui builds a new page every time it
 * is read.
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
    public class ParameterUIModuleModbus : ParameterUIModule
    {
        #region Properties
        public bool TimeOut { get; set; }
        public int Port { get; set; }
        public int MaxClient { get; set; }
        public int Offset { get; set; }
        public int TimeOutValue { get; set; }
        public override string ModuleName
        {
            get
            {
                return "modbus";
            }
        }
        public override UserControlModuleBase Gui
        {
            get
            {
                return new PageModuleModbus(this);
            }
        }
        #endregion
        
        #region Constructor
        /// <summary>
        /// The base class receives the whole dictionary as well; this constructor reads only the
        /// five Modbus keys.
        /// </summary>
        public ParameterUIModuleModbus(Dictionary<string, string> data) : base(false, data)
        {
            TimeOut = bool.Parse(data["timeout"]);
            Port = int.Parse(data["port"]);
            MaxClient = int.Parse(data["max_client"]);
            Offset = int.Parse(data["offset"]);
            TimeOutValue = int.Parse(data["timeout_value"]);
        }
        #endregion
        
        #region Functions
        public override Dictionary<string, string> Packet()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("timeout", TimeOut.ToString());
            data.Add("port", Port.ToString());
            data.Add("max_client", MaxClient.ToString());
            data.Add("offset", Offset.ToString());
            data.Add("timeout_value", TimeOutValue.ToString());
            return data;
        }
        #endregion
    }
    #endregion
}
