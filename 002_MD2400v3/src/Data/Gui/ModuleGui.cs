using MisaVia.Protocol;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Class containing extra information for modules
    /// </summary>
    public class ModuleGui
    {
        /// <summary>
        /// Old module with old debug information
        /// </summary>
        public ControlModuleV3 Module { get; private set; }
        /// <summary>
        /// Name of the module determined when testing the network
        /// </summary>
        public string FullName { get; set; }
        /// <summary>
        /// Central number where the module is located
        /// </summary>
        public int Central { get; private set; }
        /// <summary>
        /// Zone number where the module is located
        /// </summary>
        public int Zone { get; private set; }
        /// <summary>
        /// address number where the module is located
        /// </summary>
        public int Address { get; private set; }

        /// <summary>
        /// Central, zone and address are fixed here and can't be changed later; FullName can be set
        /// afterwards.
        /// </summary>
        public ModuleGui(ControlModuleV3 module, int central, int zone, int address)
        {
            Module = module;

            Central = central;
            Zone = zone;
            Address = address;
        }
    }
}
