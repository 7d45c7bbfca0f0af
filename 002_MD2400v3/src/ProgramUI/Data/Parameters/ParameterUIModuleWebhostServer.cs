/*
 * One entry of the multi-webhost server list: a name, a server address and an out-of-service flag.
 * The full constructor fills all three, while the empty one leaves the strings null and the flag
 * false.
 */
#region Using_Directives
#endregion

namespace MD2400v3.ProgramUI.Data.Parameters
{
    #region Structs
    [System.Serializable]
    public class ParameterUIModuleWebhostServer
    {
        #region Properties
        public string Name { get; set; }
        public string Server { get; set; }
        public bool OutService { get; set; }
        #endregion
        
        #region Construction
        public ParameterUIModuleWebhostServer()
        {
        }
        public ParameterUIModuleWebhostServer(string name, string server, bool outService)
        {
            Name = name;
            Server = server;
            OutService = outService;
        }
        #endregion
    }
    #endregion
}
