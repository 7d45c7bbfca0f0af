/*
 * Settings for the SMS generator module, converted between a flat string dictionary and typed
 * properties. Location, pin, repeat count and the enable flag are plain strings. Cyclic time,
 * contacts and order are JSON text inside their dictionary values. The constructor parses all of
 * these and Packet serializes them back under the same keys. CheckErrors adds a warning when the
 * pager is disabled, and Gui creates a new page on each read.
 */
#region Using_Directives
using System.Collections.Generic;
using System.Text.Json;
using MD2400v3.Data.Gui;
using MD2400v3.ProgramUI.Gui.UserControls;
using MD2400v3.ProgramUI.Gui.Pages;
#endregion

namespace MD2400v3.ProgramUI.Data.Parameters
{
    #region Structs
    [System.Serializable]
    public class ParameterUIModuleSmsGenerator : ParameterUIModule
    {
        #region Properties
        public bool Enable { get; set; }
        public string PinCode { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// Order and Contacts are created once in the constructor and can only be edited in place,
        /// not replaced from outside.
        /// </summary>
        public List<int> Order { get; private set; }
        public List<ParameterUIModuleSmsGeneratorContact> Contacts { get; private set; }
        public int CyclicRepeat { get; set; }
        public int CyclicTimeHours { get; set; }
        public int CyclicTimeMinutes { get; set; }

        public override string ModuleName
        {
            get
            {
                return "sms_generator";
            }
        }
        public override UserControlModuleBase Gui
        {
            get
            {
                return new PageModuleSmsGenerator(this);
            }
        }
        #endregion

        #region Constructors
        public ParameterUIModuleSmsGenerator(Dictionary<string, string> data) : base(false, data)
        {
            Order = new List<int>();
            Contacts = new List<ParameterUIModuleSmsGeneratorContact>();

            Location = data["location"];
            PinCode = data["pin"];
            CyclicRepeat = int.Parse(data["cyclic_repeat"]);
            Enable = bool.Parse(data["enable_pager"]);
            // cyclic_time is a JSON integer array with hours first and minutes second; "[6,30]"
            // gives 6 hours and 30 minutes. An array with fewer than two entries throws
            // ArgumentOutOfRangeException.
            List<int> time = JsonSerializer.Deserialize<List<int>>(data["cyclic_time"]);
            CyclicTimeHours = time[0];
            CyclicTimeMinutes = time[1];
            // Each contact value is deserialized as object, which System.Text.Json delivers as a
            // JsonElement. That is why every value is turned into text with ToString and parsed
            // again. A contact missing any of the seven keys throws KeyNotFoundException.
            List<Dictionary<string, object>> contacts = JsonSerializer.Deserialize<List<Dictionary<string, object>>>(data["contacts"]);
            foreach (Dictionary<string, object> item in contacts)
            {
                Contacts.Add(new ParameterUIModuleSmsGeneratorContact(item["name"].ToString(), item["number"].ToString(), bool.Parse(item["alarm"].ToString()), bool.Parse(item["interrupt"].ToString()), bool.Parse(item["technician"].ToString()), bool.Parse(item["cyclic"].ToString()), item["cyclictext"].ToString()));
            }
            // Order is read last and taken as the JSON integer list as it stands, with no check
            // against the number of contacts.
            Order.AddRange(JsonSerializer.Deserialize<List<int>>(data["order"]));
        }
        #endregion

        #region Functions
        public override Dictionary<string, string> Packet()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();

            data.Add("location", Location);
            data.Add("pin", PinCode);
            data.Add("cyclic_repeat", CyclicRepeat.ToString());
            data.Add("enable_pager", Enable.ToString());
            // Writes hours before minutes, the same order the constructor reads.
            data.Add("cyclic_time", JsonSerializer.Serialize(new List<int>() { CyclicTimeHours, CyclicTimeMinutes }));
            List<Dictionary<string, object>> contacts = new List<Dictionary<string, object>>();
            foreach (ParameterUIModuleSmsGeneratorContact contact in Contacts)
            {
                Dictionary<string, object> item = new Dictionary<string, object>();
                item.Add("name", contact.Name);
                item.Add("number", contact.Number);
                // The flags are added as bool objects rather than strings, so they serialize as
                // JSON true/false, which the constructor reads back.
                item.Add("alarm", contact.Alarm);
                item.Add("interrupt", contact.Interrupt);
                item.Add("technician", contact.Technician);
                item.Add("cyclic", contact.Cyclic);
                item.Add("cyclictext", contact.CyclicText);
                contacts.Add(item);
            }
            data.Add("contacts", JsonSerializer.Serialize(contacts));
            data.Add("order", JsonSerializer.Serialize(Order));

            return data;
        }
        public override List<SendMessage> CheckErrors()
        {
            List<SendMessage> messages = new List<SendMessage>();
            // Only a disabled pager produces a message; otherwise the returned list is empty.
            if (Enable == false)
            {
                messages.Add(new SendMessage(PcConfig.Instance.GetString("warning_pager_disabled"), null, this, null));
            }
            return messages;
        }
        #endregion
    }
    #endregion
}
