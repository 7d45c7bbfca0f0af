/*
 * Webhost settings with a list of servers. The servers are a JSON array inside the "servers"
 * value, while the timeout and port settings are plain strings under the same keys as the
 * single-server webhost. The constructor parses both kinds and Packet rebuilds the same keys.
 * CheckErrors flags repeated server addresses, and Gui builds a PageModuleWebhost on this object.
 */
#region Using_Directives
using System.Collections.Generic;
using System.Linq;

using MD2400v3.Data.Gui;
using MD2400v3.ProgramUI.Gui.Pages;
using MD2400v3.ProgramUI.Gui.UserControls;
#endregion

namespace MD2400v3.ProgramUI.Data.Parameters
{
    #region Structs
    [System.Serializable]
    public class ParameterUIModuleWebhostMulti : ParameterUIModule
    {
        #region Properties
        /// <summary>
        /// Created once in the constructor; callers add, remove and edit entries in place.
        /// </summary>
        public List<ParameterUIModuleWebhostServer> Servers { get; private set; }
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
                return "webhost_multi";
            }
        }
        public override UserControlModuleBase Gui
        {
            get
            {
                return new PageModuleWebhost(this);
            }
        }
        #endregion
        
        #region Constructors
        public ParameterUIModuleWebhostMulti(Dictionary<string, string> data) : base(false, data)
        {
            Servers = new List<ParameterUIModuleWebhostServer>();
            List<Dictionary<string, object>> servers = System.Text.Json.JsonSerializer.Deserialize<List<Dictionary<string, object>>>(data["servers"]);
            foreach (Dictionary<string, object> item in servers)
            {
                // Each entry needs the keys name, server and out_service. The values arrive as
                // JsonElement, so the flag goes through ToString before bool.Parse.
                Servers.Add(new ParameterUIModuleWebhostServer(item["name"].ToString(), item["server"].ToString(), bool.Parse(item["out_service"].ToString())));
            }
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
            List<Dictionary<string, object>> servers = new List<Dictionary<string, object>>();
            foreach (ParameterUIModuleWebhostServer server in Servers)
            {
                Dictionary<string, object> item = new Dictionary<string, object>();
                item.Add("name", server.Name);
                item.Add("server", server.Server);
                // OutService is stored as a bool object, so it serializes as JSON true/false,
                // which the constructor reads back.
                item.Add("out_service", server.OutService);
                servers.Add(item);
            }
            data.Add("servers", System.Text.Json.JsonSerializer.Serialize(servers));
            data.Add("timeout_control", TimeOut.ToString());
            data.Add("timeout_max_count", TimeOutMaxCount.ToString());
            data.Add("timeout_interval", TimeOutInterval.ToString());
            data.Add("port", Port.ToString());
            return data;
        }

        public override List<SendMessage> CheckErrors()
        {
            List<SendMessage> messages = new List<SendMessage>();
            // Compares the number of distinct server strings with the list length; any repeat
            // makes the distinct count smaller. Example: servers "a", "b", "a" give 2 distinct
            // against 3 entries, so a warning is added. Names are not compared, and only one
            // message is added however many duplicates exist.
            if (Servers.Select(s => s.Server).Distinct().Count() < Servers.Count)
            {
                messages.Add(new SendMessage(PcConfig.Instance.GetString("webhost_duplicate"), null, this, null));
            }
            return messages;
        }
        #endregion
    }
    #endregion
}
