using MisaVia;
using System;
using System.Collections.Generic;
using System.Text;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// The zone class
    /// </summary>
    [Serializable()]
    public class Zone : Periphery
    {
        public override string DisplayNumber => Address.ToString();
        public override string DisplayName => Name;

        public int WizardCount
        {
            get;
            set;
        }
        public bool AutoAddressing
        {
            get;
            set;
        }
        public bool LineFault
        {
            get;
            set;
        }
        public bool Soteria
        {
            get;
            set;
        }
        public bool Sprinkler
        {
            get;
            set;
        }
        public int Resistance
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string NumberName => string.Format("{0} {1}", Address, Name);

        /// <summary>
        /// Parameterless constructor for serialization: address zero, all flags false, Name null
        /// and WizardCount zero.
        /// </summary>
        public Zone() : base(0, EN60849.Line7)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Zone"/> class.
        /// Creates a default zone.
        /// </summary>
        /// <param name="number">The zone number.</param>
        public Zone(int number) : base(number, EN60849.Line7)
        {
            // The default name joins the translated word for zone with the number, then strips
            // invalid characters; unlike the other constructor it is not truncated.
            Name = Utilities.GeneralUtilities.ReplaceInvalidChars(string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("zone"), number));
            LineFault = true;
            Sprinkler = false;
            AutoAddressing = false;
            Soteria = false;
            Resistance = 0;
            // WizardCount starts at one here, but at zero in the other constructors.
            WizardCount = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Zone"/> class.
        /// </summary>
        /// <param name="number">The zone number.</param>
        /// <param name="name">The zone name.</param>
        /// <param name="linefault">Line fault enabled or disabled.</param>
        /// <param name="sprinkler">Sprinkler enabled or disabled.</param>
        /// <param name="autoaddressing">Auto addressing enabled or disabled.</param>
        /// <param name="soteria">Soteria enabled or disabled.</param>
        /// <param name="resistance">Resistance</param>
        public Zone(int number, string name, bool linefault, bool sprinkler, bool autoaddressing, bool soteria, int resistance) : base(number, EN60849.Line7)
        {
            // Invalid characters are replaced before truncating, so the stored name never exceeds
            // 27 characters.
            Name = Utilities.GeneralUtilities.Truncate(Utilities.GeneralUtilities.ReplaceInvalidChars(name), 27);
            LineFault = linefault;
            Sprinkler = sprinkler;
            AutoAddressing = autoaddressing;
            Resistance = resistance;
            Soteria = soteria;
        }
        
        /// <summary>
        /// Returns json representation of object.
        /// </summary>
        /// <returns>A json representation of the zone object.</returns>
        public Dictionary<string, object> Json()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("address", Address);
            data.Add("name", Name);
            data.Add("line_fault", LineFault);
            data.Add("sprinkler", Sprinkler);
            data.Add("resistance", Resistance);
            return data;
        }

        /// <summary>
        /// Returns a list of bytes representing a zone packet.
        /// </summary>
        /// <returns>List of bytes representing a zone packet.</returns>
        public List<byte> Packet()
        {
            // Layout: one address byte, a 32-byte name field, one flag byte, one resistance byte,
            // giving 35 bytes in total.
            List<byte> packet = new List<byte>();
            int bits = 0;
            // The cast keeps only the low eight bits, so addresses above 255 wrap.
            packet.Add((byte)Address);
            // The name is cut to 27 characters and placed in a 32-byte field with filler value
            // zero.
            packet.AddRange(Utils.GetByteListFromString(Utilities.GeneralUtilities.Truncate(Name, 27), 32, 0));
            bits = 0;
            // Bit 0 is always set; bits 1 to 4 carry line fault, sprinkler, auto addressing and
            // Soteria.
            bits = Utils.SetBit(bits, 0, true);
            bits = Utils.SetBit(bits, 1, LineFault);
            bits = Utils.SetBit(bits, 2, Sprinkler);
            bits = Utils.SetBit(bits, 3, AutoAddressing);
            bits = Utils.SetBit(bits, 4, Soteria);
            // Example: line fault and sprinkler on, the rest off, gives binary 00111, byte 7.
            packet.Add((byte)bits);
            // Resistance is also cut to its low eight bits.
            packet.Add((byte)Resistance);
            return packet;
        }

        /// <summary>
        /// Two zones are equal when address, all four flags, name and resistance match; WizardCount
        /// is ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            Zone zone = obj as Zone;
            if (zone == null)
                return false;
            else
            {
                if (zone.Address != Address)
                    return false;
                if (zone.LineFault != LineFault)
                    return false;
                if (zone.Sprinkler != Sprinkler)
                    return false;
                if (zone.AutoAddressing != AutoAddressing)
                    return false;
                if (zone.Soteria != Soteria)
                    return false;
                if (zone.Name != Name)
                    return false;
                if (zone.Resistance != Resistance)
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // The hash comes from the base class and does not use the fields compared in Equals.
            return base.GetHashCode();
        }
    }
}
