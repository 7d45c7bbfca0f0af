/*
 * Holds the whole UI module configuration and converts it to and from the ASCII JSON bytes
 * exchanged with the device. Parse decodes an object of sections, builds the general section
 * first, and then builds one typed module for each known section name. Packet walks the same
 * objects back through PacketVersion, so each section keeps its version. GetErrorsAndWarnings
 * gathers the checks of the general section first and then those of each module in list order.
 * Parse must run before Packet or GetErrorsAndWarnings, because GeneralModule stays null until
 * then.
 */
#region Using_Directives
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

using MD2400v3.Data.Gui;
#endregion

namespace MD2400v3.ProgramUI.Data.Parameters
{
    #region Structs
    /// <summary>
    /// The UI module configuration: an ASCII JSON object holding one key/value object per module,
    /// "general" plus the program modules, as the cloud module's settings are sent.
    /// </summary>
    [System.Serializable]
    public class ParametersUI
    {
        #region Properties
        public string FileName { get; set; }
        public ParameterUIModuleGeneral GeneralModule { get; private set; }
        public List<ParameterUIModule> Modules { get; private set; }
        #endregion

        #region Constructor
        public ParametersUI()
        {
            FileName = string.Empty;
            Modules = new List<ParameterUIModule>();
        }
        #endregion

        #region Functions
        /// <summary>
        /// A missing "general" section throws; sections of unknown modules are skipped.
        /// </summary>
        public void Parse(List<byte> data)
        {
            // Every section must be a flat object of string values; a number or a nested object
            // inside a section makes the deserialization throw, and bytes above 0x7F decode as
            // '?'.
            Dictionary<string, Dictionary<string, string>> sections = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(Encoding.ASCII.GetString(data.ToArray()));
            // This runs before Modules is cleared, so a missing "general" key or a failing general
            // constructor throws while GeneralModule and the old Modules list are still unchanged.
            GeneralModule = new ParameterUIModuleGeneral(sections["general"]);
            Modules.Clear();
            foreach (KeyValuePair<string, Dictionary<string, string>> section in sections)
            {
                // "general" has no case here, so it is not added to Modules a second time; other
                // unknown section names are dropped.
                switch (section.Key)
                {
                    case "modbus":
                        Modules.Add(new ParameterUIModuleModbus(section.Value));
                        break;
                    case "sms_generator":
                        Modules.Add(new ParameterUIModuleSmsGenerator(section.Value));
                        break;
                    case "udp_extern":
                        Modules.Add(new ParameterUIModuleUdpExtern(section.Value));
                        break;
                    case "webhost":
                        Modules.Add(new ParameterUIModuleWebhost(section.Value));
                        break;
                    case "webhost_multi":
                        Modules.Add(new ParameterUIModuleWebhostMulti(section.Value));
                        break;
                }
            }
        }

        public List<byte> Packet()
        {
            Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();
            // Dictionary.Add throws if a module reports a name that is already present, including
            // "general".
            sections.Add(GeneralModule.ModuleName, GeneralModule.PacketVersion());
            foreach (ParameterUIModule module in Modules)
            {
                sections.Add(module.ModuleName, module.PacketVersion());
            }
            // ASCII encoding turns any non-ASCII character in a value, for example in a location
            // text, into '?'.
            return Encoding.ASCII.GetBytes(JsonSerializer.Serialize(sections)).ToList();
        }

        public List<SendMessage> GetErrorsAndWarnings()
        {
            // The general section's list becomes the accumulator, so its messages come first and
            // each module's messages follow in Modules order.
            List<SendMessage> messages = GeneralModule.CheckErrors();
            foreach (ParameterUIModule module in Modules)
            {
                messages.AddRange(module.CheckErrors());
            }
            return messages;
        }
        #endregion
    }
    #endregion
}
