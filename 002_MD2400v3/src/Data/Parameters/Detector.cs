/*
 * Holds the full configuration of one detector: addressing, name, type, behaviour, grouping,
 * dependencies and a set of boolean options. The constructors either fill defaults, taking the
 * name from the shared PcConfig strings, or take every field explicitly. Packet encodes the fields
 * into a byte list in a fixed order. Json builds a name/value dictionary, and the Check methods
 * tell from Behaviour which settings apply. CheckValidDetectorAddress is a static range test that
 * does not depend on any instance.
 */
using MisaVia;
using MisaVia.Detector;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class Detector
    {
        #region Properties

        /// <summary>
        /// V3 Active flag
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// V3 Alarm 2 requirement flag
        /// </summary>
        public bool Alarm2 { get; set; }

        /// <summary>
        /// V3 LED Blink flag
        /// </summary>
        public bool Led { get; set; }

        /// <summary>
        /// V3 RF Addressing
        /// </summary>
        public bool Wireless { get; set; }

        /// <summary>
        /// V3.1 Customer code capable flag
        /// </summary>
        public bool CustomerCodeCheck { get; set; }

        /// <summary>
        /// True if detector is an ISafe module (Loop powered)
        /// </summary>
        public bool IS { get; set; }

        /// <summary>
        /// True if initiation in relevant detection determines RWA.
        /// </summary>
        public bool RWA { get; set; }

        /// <summary>
        /// Determines whether zone general alarm is triggered in the pc program
        /// </summary>
        public bool NoGeneralAlarm { get; set; }

        /// <summary>
        /// V3 Zone Number
        /// </summary>
        public int Zone { get; set; }

        /// <summary>
        /// V3 Address
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// V3 Behaviour Code
        /// </summary>
        public DetectorBehaviourV3 Behaviour { get; set; }

        /// <summary>
        /// V3 Control Value
        /// </summary>
        public int Control { get; set; }

        /// <summary>
        /// Number of the detector that this detector is dependant on
        /// </summary>
        public int DetectordependantDetector { get; set; }

        /// <summary>
        /// Zone of the detector that this detector is dependant on
        /// </summary>
        public int DetectordependantZone { get; set; }

        /// <summary>
        /// Evacuation and intervention type
        /// </summary>
        public int EvacuationIntervention { get; set; }

        /// <summary>
        /// ESPA 4.4.4 message number
        /// </summary>
        public int EspaMessageNumber { get; set; }

        /// <summary>
        /// Group this detector belongs to
        /// </summary>
        public int Group { get; set; }

        /// <summary>
        /// Group number, whose detectors this device is dependant on for alarms
        /// </summary>
        public int Groupdependant { get; set; }

        /// <summary>
        /// Level this detector uses
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Group number of sirens this detector should trigger
        /// </summary>
        public int SireneGroup { get; set; }

        /// <summary>
        /// Scans required for alarm
        /// </summary>
        public int Scans { get; set; }

        /// <summary>
        /// If set, detector is removed from service for the specified period after an alarm
        /// </summary>
        public int TemporaryOutOfService { get; set; }

        /// <summary>
        /// The detector type. Packet sends its TypeCode and Equals compares its TypeCode and
        /// CustomerCodeCheck.
        /// </summary>
        public DetectorType Type { get; set; }

        /// <summary>
        /// Has this detector been scanned recently?
        /// </summary>
        public ScannedStatus Scanned { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Address followed by Name. For example, address 15 named "Hall" gives "15 Hall".
        /// </summary>
        public string NumberName
        {
            get
            {
                return $"{Address} {Name}";
            }
        }

        /// <summary>
        /// Zone, a dot, then Address and Name. For example, zone 2, address 15 and "Hall" give
        /// "2.15 Hall".
        /// </summary>
        public string ZoneNumberName
        {
            get
            {
                return $"{Zone}.{Address} {Name}";
            }
        }

        #endregion Properties

        #region Constructors

        public Detector()
        {
        }

        /// <summary>
        /// Builds a default detector: XpOptical type, standard behaviour, 2 scans, level 1, active
        /// with the LED on, evacuation/intervention 5, and no dependencies.
        /// </summary>
        public Detector(int zone, int address, bool init = true)
        {
            Zone = zone;
            Address = address;
            // The name is the PcConfig "detector" string followed by the address, passed through
            // ReplaceInvalidChars. For example, address 7 gives that string plus " 7".
            Name = GeneralUtilities.ReplaceInvalidChars($"{Singleton<PcConfig>.Instance.GetString("detector")} {address}");
            Scans = 2;
            Type = new XpOptical();
            Behaviour = DetectorBehaviourV3.DETECTOR_BEHAVIOUR_STANDARD;
            // With init the detector's group equals its zone. Otherwise it is group 0.
            Group = init ? zone : 0;
            Control = 0;
            Level = 1;
            Active = true;
            Wireless = false;
            Led = true;
            Alarm2 = false;
            IS = false;
            RWA = false;
            NoGeneralAlarm = false;
            // Copied from the default XpOptical type. Type must therefore be assigned before this
            // line.
            CustomerCodeCheck = Type.CustomerCodeCheck;
            DetectordependantZone = 0;
            DetectordependantDetector = 0;
            Groupdependant = 0;
            EvacuationIntervention = 5;
            TemporaryOutOfService = 0;
            SireneGroup = 0;
            EspaMessageNumber = 0;
            Scanned = ScannedStatus.NOT;
        }

        /// <summary>
        /// Takes every field as given, except that the name is passed through ReplaceInvalidChars.
        /// Scanned always starts as NOT.
        /// </summary>
        public Detector(int zone, int address, string name, int scans, DetectorType type,
            DetectorBehaviourV3 behaviour, int group, int control, int level, bool active,
            bool wireless, bool LED, bool alarm2, bool isafe, bool rwa, bool checkcustomercode, bool nogeneralalarm,
            int detectordependantzone, int detectordependantdetector, int groupdependant, int evacuationintervention,
            int sirenegroup, int temporaryoutofservice, int espamessagenumber)
        {
            Zone = zone;
            Address = address;
            Name = GeneralUtilities.ReplaceInvalidChars(name);
            Scans = scans;
            Type = type;
            Behaviour = behaviour;
            Group = group;
            Control = control;
            Level = level;
            Active = active;
            Wireless = wireless;
            Led = LED;
            Alarm2 = alarm2;
            IS = isafe;
            RWA = rwa;
            CustomerCodeCheck = checkcustomercode;
            NoGeneralAlarm = nogeneralalarm;
            DetectordependantZone = detectordependantzone;
            DetectordependantDetector = detectordependantdetector;
            Groupdependant = groupdependant;
            EvacuationIntervention = evacuationintervention;
            TemporaryOutOfService = temporaryoutofservice;
            SireneGroup = sirenegroup;
            EspaMessageNumber = espamessagenumber;
            Scanned = ScannedStatus.NOT;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The behaviour entry is the Name of the PcConfig.Behaviour item whose Value equals
        /// Behaviour, so it needs such an item to exist. The type entry is Type.Name.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> Json()
        {
            var val = new System.Collections.Generic.Dictionary<string, object>();
            val.Add("address", Address);
            val.Add("active", Active);
            val.Add("zone", Zone);
            val.Add("name", Name);
            val.Add("type", Type.Name);
            val.Add("behaviour", Singleton<PcConfig>.Instance.Behaviour.Find(db => db.Value == Behaviour).Name);
            val.Add("control", Control);
            val.Add("group", Group);
            val.Add("level", Level);
            val.Add("scans", Scans);
            val.Add("evacuation_intervention", EvacuationIntervention);
            return val;
        }

        /// <summary>
        /// Returns false for the battery, OutMulti, Socket, IsafeRelay, IRemote and ManualControl
        /// behaviours, and true for all others.
        /// </summary>
        public bool CheckDependantDetector()
        {
            var show = true;
            switch (Behaviour)
            {
                case DetectorBehaviourV3.BatteryPlug:       // Fall Through
                case DetectorBehaviourV3.Battery:           // Fall Through
                case DetectorBehaviourV3.BatteryHood:       // Fall Through
                case DetectorBehaviourV3.OutMulti:          // Fall Through
                case DetectorBehaviourV3.Socket:            // Fall Through
                case DetectorBehaviourV3.IsafeRelay:        // Fall Through
                case DetectorBehaviourV3.IRemote:           // Fall Through
                case DetectorBehaviourV3.ManualControl:     // Fall Through
                    show = false;
                    break;

                default:
                    break;
            }
            return show;
        }

        /// <summary>
        /// Same behaviours as CheckDependantDetector, except that OutMulti and Socket return true
        /// here.
        /// </summary>
        public bool CheckDependantGroup()
        {
            var show = true;
            switch (Behaviour)
            {
                case DetectorBehaviourV3.BatteryPlug:       // Fall Through
                case DetectorBehaviourV3.Battery:           // Fall Through
                case DetectorBehaviourV3.BatteryHood:       // Fall Through
                case DetectorBehaviourV3.IsafeRelay:        // Fall Through
                case DetectorBehaviourV3.IRemote:           // Fall Through
                case DetectorBehaviourV3.ManualControl:     // Fall Through
                    show = false;
                    break;

                default:
                    break;
            }
            return show;
        }

        /// <summary>
        /// Returns false for the battery behaviours, Sounder, IRemote and ManualControl. Unlike the
        /// two methods above, IsafeRelay returns true here.
        /// </summary>
        public bool CheckEvacuationIntervention()
        {
            var show = true;
            switch (Behaviour)
            {
                case DetectorBehaviourV3.BatteryPlug:       // Fall Through
                case DetectorBehaviourV3.Battery:           // Fall Through
                case DetectorBehaviourV3.Sounder:           // Fall Through
                case DetectorBehaviourV3.BatteryHood:       // Fall Through
                case DetectorBehaviourV3.IRemote:           // Fall Through
                case DetectorBehaviourV3.ManualControl:     // Fall Through
                    show = false;
                    break;

                default:
                    break;
            }
            return show;
        }

        /// <summary>
        /// Returns true only when Behaviour is IsafeRelay.
        /// </summary>
        public bool CheckTempOutOfService()
        {
            var show = true;
            if (Behaviour != DetectorBehaviourV3.IsafeRelay)
            {
                show = false;
            }

            return show;
        }

        /// <summary>
        /// Writes, in order: Zone as one byte, index, Address, Name in a 28-wide field, Scans,
        /// TypeCode as nibbles, Behaviour, Group, Control, Level, one flags byte, and then the
        /// dependency, evacuation, siren group, out-of-service and ESPA fields.
        /// </summary>
        public List<byte> Packet(int index)
        {
            var packet = new List<byte>();
            var flags = 0;
            // Zone comes before the index here. ControlLine.Packet puts its index first.
            packet.Add((byte)this.Zone);
            packet.AddRange(Utils.SplitValue(index));
            packet.AddRange(Utils.SplitValue(Address));
            packet.AddRange(Utils.GetByteListFromString(Name, 28, 0));
            packet.Add((byte)Scans);
            packet.AddRange(GeneralUtilities.SplitShortSingleByteToNibbles(Type.TypeCode));
            packet.Add((byte)Behaviour);
            packet.AddRange(Utils.SplitValue(Group));
            // NoGeneralAlarm travels in bit 13 of the Control field. Control itself is not
            // changed, because SetBit's result is passed on directly.
            packet.AddRange(Utils.SplitValue(Utils.SetBit(Control, 13, NoGeneralAlarm)));
            packet.Add((byte)Level);
            // Bits 0-6 hold Active, Wireless, Led, Alarm2, IS, RWA and CustomerCodeCheck. For
            // example, only Active and Led set gives 5. The property CustomerCodeCheck is sent,
            // while Equals compares Type.CustomerCodeCheck.
            flags = 0;
            flags = Utils.SetBit(flags, 0, Active);
            flags = Utils.SetBit(flags, 1, Wireless);
            flags = Utils.SetBit(flags, 2, Led);
            flags = Utils.SetBit(flags, 3, Alarm2);
            flags = Utils.SetBit(flags, 4, IS);
            flags = Utils.SetBit(flags, 5, RWA);
            flags = Utils.SetBit(flags, 6, CustomerCodeCheck);
            packet.Add((byte)(flags));
            // Single-byte fields are cast to byte, so values above 255 keep only their low 8 bits.
            packet.Add((byte)DetectordependantZone);
            packet.AddRange(Utils.SplitValue(DetectordependantDetector));
            packet.AddRange(Utils.SplitValue(Groupdependant));
            packet.Add((byte)EvacuationIntervention);
            packet.Add((byte)SireneGroup);
            packet.Add((byte)TemporaryOutOfService);
            packet.Add((byte)EspaMessageNumber);
            return packet;
        }

        /// <summary>
        /// Returns true for any address up to 254, including 0 and negatives, and for 1025 to 1278.
        /// For example, 254 and 1025 are valid, while 300 and 1024 are not.
        /// </summary>
        public static bool CheckValidDetectorAddress(int address)
        {
            var valid = false;

            if (address <= 254)
                valid = true;
            if (address > 1024 && address <= 1278)
                valid = true;

            return valid;
        }

        /// <summary>
        /// Compares the address, name, type code, behaviour, grouping, dependency and option
        /// fields, and the type's CustomerCodeCheck. Zone, NoGeneralAlarm, the CustomerCodeCheck
        /// property and Scanned are not compared, so detectors that differ only in these are equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }
            // If parameter cannot be cast to Detector return false.
            var p = obj as Detector;
            if ((System.Object)p == null)
            {
                return false;
            }
            // Return true if the fields match:
            if (p.Address != Address)
            {
                return false;
            }
            if (p.Name != Name)
            {
                return false;
            }
            if (p.Scans != Scans)
            {
                return false;
            }
            if (p.Type.TypeCode != Type.TypeCode)
            {
                return false;
            }
            if (p.Behaviour != Behaviour)
            {
                return false;
            }
            if (p.Group != Group)
            {
                return false;
            }
            if (p.Control != Control)
            {
                return false;
            }
            if (p.Level != Level)
            {
                return false;
            }
            if (p.Active != Active)
            {
                return false;
            }
            if (p.Wireless != Wireless)
            {
                return false;
            }
            if (p.Led != Led)
            {
                return false;
            }
            if (p.Alarm2 != Alarm2)
            {
                return false;
            }
            if (p.IS != IS)
            {
                return false;
            }
            if (p.RWA != RWA)
            {
                return false;
            }
            if (p.DetectordependantZone != DetectordependantZone)
            {
                return false;
            }
            if (p.DetectordependantDetector != DetectordependantDetector)
            {
                return false;
            }
            if (p.Groupdependant != Groupdependant)
            {
                return false;
            }
            if (p.EvacuationIntervention != EvacuationIntervention)
            {
                return false;
            }
            if (p.TemporaryOutOfService != TemporaryOutOfService)
            {
                return false;
            }
            if (p.EspaMessageNumber != EspaMessageNumber)
            {
                return false;
            }
            if (p.SireneGroup != SireneGroup)
            {
                return false;
            }
            if (p.Type.CustomerCodeCheck != Type.CustomerCodeCheck)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Methods
    }
}
