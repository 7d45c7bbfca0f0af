using MD2400v3.Data.Gui;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace MD2400v3.ProgramCloud.Data.Parameters
{
    [Serializable]
    public class ParametersCloud
    {
        /// <summary>
        /// Enables SSH
        /// </summary>
        public bool SSH { get; set; }
        /// <summary>
        /// Enables timeout reset for Ethernet connection with Cloud
        /// </summary>
        public bool NetworkTimeoutEnable { get; set; }
        /// <summary>
        /// Enables DHCP
        /// </summary>
        public bool DHCP { get; set; }
        /// <summary>
        /// Enables receive DNS server address automatically from DHCP
        /// </summary>
        public bool DnsAutomatic { get; set; }
        /// <summary>
        /// Enables Cloud ping Server.
        /// </summary>
        public bool Ping { get; set; }
        /// <summary>
        /// Server Cloud modbus address
        /// </summary>
        public int Address { get; set; }
        /// <summary>
        /// Server cloud timeout
        /// </summary>
        public int TimeOut { get; set; }
        /// <summary>
        /// Server Ethernet connection reset timeout
        /// </summary>
        public int NetworkTimeOut { get; set; }
        /// <summary>
        /// Cloud software library version
        /// </summary>
        public double Version { get; private set; }
        /// <summary>
        /// Server cloud ip address
        /// </summary>
        public string IpAddress { get; set; }
        /// <summary>
        /// Network Gateway
        /// </summary>
        public string Gateway { get; set; }
        /// <summary>
        /// Network Netmask
        /// </summary>
        public string Netmask { get; set; }
        /// <summary>
        /// DNS server address one
        /// </summary>
        public string Dns1 { get; set; }
        /// <summary>
        /// DNS server address two
        /// </summary>
        public string Dns2 { get; set; }
        /// <summary>
        /// Cloud server ethernet mac address
        /// </summary>
        public string MacAddress { get; private set; }
        /// <summary>
        /// Cloud software access id.
        /// </summary>
        public string AccessId { get; private set; }
        /// <summary>
        /// Cloud server serial number
        /// </summary>
        public string SerialNumber { get; private set; }
        /// <summary>
        /// Cloud server configuration file name.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Cloud server ethernet speed
        /// </summary>
        public EthernetSpeed Speed { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ParametersCloud()
        {
            FileName = string.Empty;
        }

        /// <summary>
        /// Constructor with packet parameter
        /// </summary>
        /// <param name="packet">The packet to process</param>
        public ParametersCloud(List<byte> packet)
        {
            // The packet must be an ASCII JSON object of objects with string values; a missing
            // "general" section throws, and any non-string value fails deserialization.
            Dictionary<string, Dictionary<string, string>> TempSettings = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(Encoding.ASCII.GetString(packet.ToArray()));
            Dictionary<string, string> General = TempSettings["general"];
            if (General.ContainsKey("version"))
            {
                // The version arrives as a JSON array of integers inside a string; only the first
                // two are used, so [3,2] becomes 3.2, and fewer than two elements throws.
                List<int> temp = JsonSerializer.Deserialize<List<int>>(General["version"]);
                // Invariant culture keeps the dot as decimal separator, so parsing does not depend
                // on the PC's regional settings.
                Version = double.Parse(string.Format("{0}.{1}", temp[0], temp[1]), CultureInfo.InvariantCulture);
            }
            if (General.ContainsKey("ip"))
            {
                // An ip value without a slash is ignored entirely, leaving IpAddress and Netmask
                // null.
                if (General["ip"].Contains('/'))//New version use CIDR notation.
                {
                    string[] IpAdrress = General["ip"].Split('/');
                    if (IpAdrress.Length == 2)
                    {
                        IpAddress = IpAdrress[0];
                        Netmask = GeneralUtilities.GetNetmaskCidr(int.Parse(IpAdrress[1]));
                    }
                }
            }
            // Every key is optional; an absent key leaves the property at its default. Present
            // values must parse exactly or the constructor throws.
            if (General.ContainsKey("ssh"))
                SSH = bool.Parse(General["ssh"]);
            if (General.ContainsKey("dhcp"))
                DHCP = bool.Parse(General["dhcp"]);
            if (General.ContainsKey("address"))
                Address = int.Parse(General["address"]);
            if (General.ContainsKey("timeout"))
                TimeOut = int.Parse(General["timeout"]);
            if (General.ContainsKey("networktimeout"))
                NetworkTimeOut = int.Parse(General["networktimeout"]);
            if (General.ContainsKey("networktimeoutenable"))
                NetworkTimeoutEnable = bool.Parse(General["networktimeoutenable"]);
            if (General.ContainsKey("gateway"))
                Gateway = General["gateway"];
            if (General.ContainsKey("dnsautomatic"))
                DnsAutomatic = bool.Parse(General["dnsautomatic"]);
            if (General.ContainsKey("dns1"))
                Dns1 = General["dns1"];
            if (General.ContainsKey("dns2"))
                Dns2 = General["dns2"];
            if (General.ContainsKey("mac"))
                MacAddress = General["mac"];
            if (General.ContainsKey("accessid"))
                AccessId = General["accessid"];
            if (General.ContainsKey("serialnumber"))
                SerialNumber = General["serialnumber"];
            if (General.ContainsKey("speed"))
                Speed = (EthernetSpeed)(byte)int.Parse(General["speed"]);
            if (General.ContainsKey("ping"))
                Ping = bool.Parse(General["ping"]);

            // Set so FileName is never null after either constructor.
            FileName = string.Empty;
        }

        /// <summary>
        /// Generates a list of bytes with all information for transmission to Cloud Server
        /// </summary>
        /// <returns>A list of user settings</returns>
        public List<byte> Packet()
        {
            Dictionary<string, Dictionary<string, string>> TempSettings = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> General = new Dictionary<string, string>();
            // Booleans are sent lowercase to match the "true"/"false" form the device uses in
            // JSON.
            General.Add("ssh", SSH.ToString().ToLower());
            General.Add("dhcp", DHCP.ToString().ToLower());
            General.Add("address", Address.ToString());
            General.Add("timeout", TimeOut.ToString());
            General.Add("networktimeout", NetworkTimeOut.ToString());
            General.Add("networktimeoutenable", NetworkTimeoutEnable.ToString().ToLower());
            // Sent as "address/prefix", or an empty string when either part is missing, so the
            // device never gets a half-formed entry.
            General.Add("ip", string.IsNullOrEmpty(IpAddress) || string.IsNullOrEmpty(Netmask) ? string.Empty : string.Format("{0}/{1}", IpAddress, Netmask.GetCidrFromNetmask()));//New version use CIDR notation.
            General.Add("gateway", Gateway);
            General.Add("dnsautomatic", DnsAutomatic.ToString().ToLower());
            General.Add("dns1", Dns1);
            General.Add("dns2", Dns2);
            General.Add("speed", ((byte)Speed).ToString());
            // Like the other booleans this one is lowercased and goes out as "true" or
            // "false".
            General.Add("ping", Ping.ToString().ToLower());
            TempSettings.Add("general", General);

            // Null strings such as Gateway or Dns1 serialize as JSON null. MacAddress, AccessId,
            // SerialNumber and Version are read-only on the device and are not sent.
            return Encoding.ASCII.GetBytes(JsonSerializer.Serialize(TempSettings)).ToList();
        }

        /// <summary>
        /// Checks for any logical errors in the user parameter.
        /// </summary>
        /// <returns>A list of errors.</returns>
        public List<SendMessage> CheckErrors()
        {
            List<SendMessage> errors = new List<SendMessage>();
            // Always returns an empty list, so callers treat the parameters as valid.
            return errors;
        }
    }
}
