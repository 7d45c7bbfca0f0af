/*
 * Holds one action target (central, zone, address, module kind, relay, name) plus a packed Value
 * integer, and renders it as display text and as a dictionary. NO, NC and Voltage have no fields
 * of their own: they read and write bits of Value, so assigning Value directly, as the constructor
 * does, sets all three at once. Each text method switches on Module to pick a layout. Module
 * labels come from Singleton<PcConfig>.Instance.GetString by key, and GetFullName and Json reuse
 * GetVoltageString for the voltage part.
 */
namespace MD2400v3.Data.Parameters
{
    using System;
    using System.Collections.Generic;

    using MisaVia;
    using MisaVia.Protocol;

    /// <summary>
    /// The action value.
    /// </summary>
    [Serializable]
    public class ActionValue
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// Gets or sets the central.
        /// </summary>
        public int Central { get; set; }

        /// <summary>
        /// Gets or sets the module.
        /// </summary>
        public ControlModuleV3 Module { get; set; }

        /// <summary>
        /// Gets or sets the relay.
        /// </summary>
        public int Relay { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Gets or sets the zone.
        /// </summary>
        public int Zone { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether no.
        /// </summary>
        public bool NO
        {
            // Reads bit 0 of Value, the same bit the setter writes.
            get
            {
                return Value.CheckBit(0);
            }

            // Only bit 0 changes; NC and the voltage bits in Value keep their state.
            set
            {
                this.Value = Value.SetBit(0, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether check remove.
        /// </summary>
        public bool CheckRemove
        {
            // True only when all of these hold: Name is null or empty, neither contact bit is set,
            // and Voltage is not the enum's zero value. Any name, or either NO or NC, makes it
            // false.
            get
            {
                return string.IsNullOrEmpty(this.Name) && (!this.NC && !this.NO && this.Voltage != 0);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether nc.
        /// </summary>
        public bool NC
        {
            // Reads bit 1 of Value; the setter below changes only that bit.
            get
            {
                return Value.CheckBit(1);
            }

            set
            {
                this.Value = Value.SetBit(1, value);
            }
        }

        /// <summary>
        /// Gets or sets the voltage.
        /// </summary>
        public VoltageValue Voltage
        {
            // Takes every bit of Value from bit 2 upward. For Value 22 (binary 10110), NO is
            // false, NC is true, and Voltage is 22 >> 2 = 5 cast to VoltageValue. The setter
            // writes only bits 2 to 4, so any higher bits in Value also reach this result.
            get
            {
                return (VoltageValue)(this.Value >> 2);
            }

            set
            {
                // Copies the low three bits of the enum into bits 2, 3 and 4 of Value one at a
                // time, leaving bits 0 and 1 as they are. For example, Value 1 set to voltage 3
                // becomes 1 + 4 + 8 = 13.
                int val = (int)value;
                this.Value = this.Value.SetBit(2, val.CheckBit(0));
                this.Value = this.Value.SetBit(3, val.CheckBit(1));
                this.Value = this.Value.SetBit(4, val.CheckBit(2));
            }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionValue"/> class.
        /// </summary>
        public ActionValue()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionValue"/> class.
        /// </summary>
        /// <param name="central">
        /// The central.
        /// </param>
        /// <param name="zone">
        /// The zone.
        /// </param>
        /// <param name="address">
        /// The address.
        /// </param>
        /// <param name="module">
        /// The module.
        /// </param>
        /// <param name="relay">
        /// The relay.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        public ActionValue(
            int central,
            int zone,
            int address,
            ControlModuleV3 module,
            int relay,
            int value,
            string name)
        {
            // Value is stored as given, so the NO, NC and Voltage properties take their state from
            // its bits.
            this.Address = address;
            this.Central = central;
            this.Module = module;
            this.Value = value;
            this.Relay = relay;
            this.Zone = zone;
            this.Name = name;
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The check relay module.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CheckRelayModule()
        {
            // Stays false for every module not listed below, including the IO, output and siren
            // modules.
            bool ret = false;
            switch (this.Module)
            {
                case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                case ControlModuleV3.CONTROL_MODULE_RELAIS_10:
                case ControlModuleV3.UniversalExtender:
                case ControlModuleV3.Intern1:
                    ret = true;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// The get module name.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetModuleName()
        {
            // Modules with no case here, such as UniversalExtender, Intern1 and SoftwareSiren, get
            // an empty string.
            var ret = string.Empty;
            switch (this.Module)
            {
                case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                case ControlModuleV3.CONTROL_MODULE_RELAIS_10:
                    ret = string.Format("{0}", Singleton<PcConfig>.Instance.GetString("relay_card"));
                    break;
                case ControlModuleV3.CONTROL_MODULE_IO:
                    ret = string.Format("{0}", Singleton<PcConfig>.Instance.GetString("io_unit"));
                    break;
                case ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP:
                    ret = string.Format("{0}", Singleton<PcConfig>.Instance.GetString("sirene_group"));
                    break;
                case ControlModuleV3.CONTROL_MODULE_OUTPUT:
                    ret = string.Format("{0}", Singleton<PcConfig>.Instance.GetString("output_unit"));
                    break;
                case ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH:
                    ret = string.Format("{0}", Singleton<PcConfig>.Instance.GetString("sirene"));
                    break;
            }

            return ret;
        }

        /// <summary>
        /// The get full module.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetFullModule()
        {
            // Layouts differ by module. Relay cards show the label, Address, the relay label and
            // Relay, e.g. Address 3 and Relay 5 give "<relay_card> 3 <relay> 5". IO and siren
            // group show the label then Zone.Address. Output and flash siren put Zone.Address
            // first. Any other module gets only Zone.Address, e.g. "2.7".
            var ret = string.Empty;
            switch (this.Module)
            {
                case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                case ControlModuleV3.CONTROL_MODULE_RELAIS_10:
                    ret = string.Format(
                        "{0} {1} {2} {3}",
                        Singleton<PcConfig>.Instance.GetString("relay_card"),
                        this.Address,
                        Singleton<PcConfig>.Instance.GetString("relay"),
                        this.Relay);
                    break;
                case ControlModuleV3.CONTROL_MODULE_IO:
                    ret = string.Format(
                        "{0} {1}.{2}",
                        Singleton<PcConfig>.Instance.GetString("io_unit"),
                        this.Zone,
                        this.Address);
                    break;
                case ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP:
                    ret = string.Format(
                        "{0} {1}.{2}",
                        Singleton<PcConfig>.Instance.GetString("sirene_group"),
                        this.Zone,
                        this.Address);
                    break;
                case ControlModuleV3.CONTROL_MODULE_OUTPUT:
                    // The placeholder order puts zone and address before the label, e.g. Zone 2
                    // and Address 7 give "2.7 <output_unit>".
                    ret = string.Format(
                        "{1}.{2} {0}",
                        Singleton<PcConfig>.Instance.GetString("output_unit"),
                        this.Zone,
                        this.Address);
                    break;
                case ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH:
                    ret = string.Format(
                        "{1}.{2} {0}",
                        Singleton<PcConfig>.Instance.GetString("sirene"),
                        this.Zone,
                        this.Address);
                    break;
                default:
                    ret = string.Format(
                        "{0}.{1}",
                        this.Zone,
                        this.Address);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// The get full name.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetFullName()
        {
            // Relay cards, UniversalExtender and Intern1 get " NO" and " NC" suffixes when those
            // bits are set, plus the voltage text. For example, Name "Door" with bit 0 set and
            // VOLT_12 gives "Door NO 12V". The IO, output and siren modules get only the name.
            // Unlisted modules return an empty string. A null Name formats as empty.
            var ret = string.Empty;
            switch (this.Module)
            {
                case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                case ControlModuleV3.CONTROL_MODULE_RELAIS_10:
                    // The relay-card case and the extender case below build the same string.
                    ret = string.Format("{0}{1}{2}{3}", this.Name, this.NO ? " NO" : string.Empty, this.NC ? " NC" : string.Empty, this.GetVoltageString());
                    break;
                case ControlModuleV3.UniversalExtender:
                case ControlModuleV3.Intern1:
                    ret = string.Format("{0}{1}{2}{3}", this.Name, this.NO ? " NO" : string.Empty, this.NC ? " NC" : string.Empty, this.GetVoltageString());
                    break;
                case ControlModuleV3.CONTROL_MODULE_OUTPUT:
                case ControlModuleV3.CONTROL_MODULE_IO:
                case ControlModuleV3.SoftwareSiren:
                case ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH:
                case ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP:
                    ret = string.Format("{0}", this.Name);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// The get voltage string.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string GetVoltageString()
        {
            // Each value carries a leading space so it can be appended straight after the name and
            // suffixes in GetFullName. A voltage with no case here, such as a value above bit 4
            // range, yields an empty string.
            string ret = string.Empty;
            switch (this.Voltage)
            {
                case VoltageValue.ZERO:
                    ret = " 0V";
                    break;
                case VoltageValue.VOLT_12:
                    ret = " 12V";
                    break;
                case VoltageValue.VOLT_24:
                    ret = " 24V";
                    break;
                case VoltageValue.OTHER:
                    ret = " OTHER";
                    break;
            }

            return ret;
        }
        
        /// <summary>
        /// Builds a key/value map with module label, Address as "number" and Name for every module.
        /// Only the two relay-card modules add relay, nc, no and voltage. All other modules add
        /// zone instead, including UniversalExtender and Intern1, even though CheckRelayModule
        /// returns true for those two.
        /// </summary>
        public Dictionary<string, object> Json()
        {
            var obj = new Dictionary<string, object>();
            // Uses the label only, so modules that GetModuleName does not list get an empty string
            // here.
            obj.Add("module", GetModuleName());
            obj.Add("number", this.Address);
            obj.Add("Name", this.Name);
            switch (this.Module)
            {
                case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                case ControlModuleV3.CONTROL_MODULE_RELAIS_10:
                    obj.Add("relay", this.Relay);
                    obj.Add("nc", this.NC);
                    obj.Add("no", this.NO);
                    // Trim drops the leading space that GetVoltageString adds for display.
                    obj.Add("voltage", GetVoltageString().Trim());
                    break;
                default:
                    obj.Add("zone", this.Zone);
                    break;
            }

            return obj;
        }
        #endregion
    }
}
