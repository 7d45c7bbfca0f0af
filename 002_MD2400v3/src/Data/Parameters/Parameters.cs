using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MisaVia;
using MisaVia.Detector;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Utilities;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// The whole configuration of one panel: what a project file holds and what goes to and comes
    /// from the panel. Packet* and Parse* share the record layouts of the per-item classes; a
    /// download body holds the packet number (2 bytes) and the parameter code before the data.
    /// </summary>
    [Serializable]
    public partial class Parameters
    {
        #region Variables
        /// <summary>
        /// A group record: number, name, flags, control, delay, wait time, alarm units and
        /// suppressed peripheries.
        /// </summary>
        private const int GROUP_SIZE = 119;
        private const int GROUP_ALARM_UNITS = 8;
        private const int GROUP_SUPPRESSED = 32;
        #endregion

        #region Getter/Setter
        public General General { get; private set; }

        public Token Token { get; private set; }

        public Blob Blob { get; private set; }

        public List<Zone> Zones { get; private set; }

        public List<Group> Groups { get; private set; }

        public List<DetectorLevel> Levels { get; private set; }

        public List<Detector> Detectors { get; private set; }

        public List<ControlLine> ControlLines { get; private set; }

        /// <summary>
        /// Changed since the last save, upload or download.
        /// </summary>
        public bool Dirty { get; set; }

        /// <summary>
        /// The set was received from (or last sent to) the panel, so a partial upload can follow.
        /// </summary>
        public bool FromCentral { get; set; }

        public DateTime? LastReceived { get; set; }

        /// <summary>
        /// Version the central reported for itself (periphery group 0, address 0); 0 when unknown.
        /// </summary>
        public double VersionCentral { get; private set; }

        /// <summary>
        /// Still the blank configuration: no detector has been added.
        /// </summary>
        public bool Default => Detectors.Count == 0;

        /// <summary>
        /// Detectors found per zone against the count the wizard expects there.
        /// </summary>
        public List<ZoneStatus> Status => Zones.Select(z => new ZoneStatus(z.Address, z.Name, Detectors.Count(d => d.Zone == z.Address), z.WizardCount)).ToList();
        #endregion

        #region Functions
        public Parameters()
        {
            General = new General();
            Token = new Token();
            Blob = new Blob();
            Zones = new List<Zone>();
            Groups = new List<Group>();
            Levels = new List<DetectorLevel>();
            Detectors = new List<Detector>();
            ControlLines = new List<ControlLine>();
        }

        #region Configuration
        /// <summary>
        /// Resets the chosen parts to the factory minimum: zone 1, group 1, the default level and
        /// the default user.
        /// </summary>
        public void InitMinimalConfiguration(bool zones, bool groups, bool levels, bool users)
        {
            if (zones)
            {
                Zones.Clear();
                Zones.Add(new Zone(1));
            }
            if (groups)
            {
                Groups.Clear();
                AddGroups(new List<int>() { 1 });
            }
            if (levels)
            {
                Levels.Clear();
                Levels.Add(new DetectorLevel(1, Singleton<PcConfig>.Instance.GetString("default"), 0, 8, 50, 55, 100, 128, false));
            }
            if (users)
            {
                General.Users.Clear();
                General.Users.Add(new User("User", "123456", Level.Normal));
            }
        }

        /// <summary>
        /// The factory evacuation control: control 1 drives the sirene relay of the central's own
        /// control module (address 1) on the evacuate-sirenes flag.
        /// </summary>
        public void FactoryEvacuationControl(int central)
        {
            ControlLines.RemoveAll(l => IsFactoryLine(l, central));
            ControlLine line = new ControlLine(1, central);
            line.Module = ControlModuleV3.CONTROL_MODULE_RELAIS_10;
            line.Address = 1;
            line.Flags = Utils.SetBit(0, (int)ControlFlagValueV3.FLAG_EVAC_SIRENES, true);
            line.Values[0] = ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE;
            ControlLines.Insert(0, line);
            Blob.SetControlName(1, Singleton<PcConfig>.Instance.GetString("evacuation"));
        }

        /// <summary>
        /// The factory lines with the flags (Item2) and relays (Item3) that may not be changed;
        /// such a line can be neither removed nor moved to another module.
        /// </summary>
        public List<Tuple<ControlLine, List<int>, List<int>>> GetSpecialControlLines()
        {
            return ControlLines.FindAll(l => IsFactoryLine(l, Token.CentralNumber))
                               .Select(l => Tuple.Create(l, new List<int>() { (int)ControlFlagValueV3.FLAG_EVAC_SIRENES }, new List<int>() { 1 }))
                               .ToList();
        }

        private static bool IsFactoryLine(ControlLine line, int central)
        {
            return line.Control == 1 && line.Module == ControlModuleV3.CONTROL_MODULE_RELAIS_10 && line.Address == 1 && line.Central == central;
        }

        /// <summary>
        /// Folds two V2 controls into one: the result has the lines of both and a joined name. A
        /// pair merged before gives the same control again. Control 1 is never the result: the
        /// V2 import reserves it for the merged silence and general controls.
        /// </summary>
        public int MergeControlsV2(List<Tuple<int, int, int>> merged, int control1, int control2, List<string> warnings)
        {
            if (control2 == 0 || control1 == control2)
                return control1;
            if (control1 == 0)
                return control2;

            var found = merged.Find(m => (m.Item1 == control1 && m.Item2 == control2) || (m.Item1 == control2 && m.Item2 == control1));
            if (found != null)
                return found.Item3;

            int control = Enumerable.Range(2, Constants.CENTRAL_MAX_CONTROL_LINES - 1)
                                    .First(c => !ControlLines.Exists(l => l.Control == c) && !Blob.ControlNames.Exists(n => n.Control == c) && !merged.Exists(m => m.Item3 == c));
            foreach (ControlLine l in ControlLines.FindAll(l => l.Control == control1 || l.Control == control2))
            {
                ControlLines.Add(new ControlLine(control, l.Module, l.Central, l.Address, l.Zone, l.Flags, l.Values, l.TimerValues));
            }
            Blob.ControlNames.Add(new ControlName(control, string.Format("{0} + {1}", GetControlNameOrNumber(control1), GetControlNameOrNumber(control2))));
            merged.Add(Tuple.Create(control1, control2, control));
            warnings.Add(string.Format(Singleton<PcConfig>.Instance.GetString("warning_controls_merged_x_y_z"), control1, control2, control));
            return control;
        }

        private string GetControlNameOrNumber(int control)
        {
            string name = GetControlName(control);
            return string.IsNullOrEmpty(name) ? string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("control"), control) : name;
        }
        #endregion

        #region Detectors
        /// <summary>
        /// Adds found detectors (a scan): one already at the address is replaced, and scans follow
        /// the type's default.
        /// </summary>
        public bool AddDetectors(Zone zone, List<Detector> detectors)
        {
            return AddDetectors(zone, detectors, true, false, true);
        }

        /// <summary>
        /// Adds the detectors to the zone in address order. An occupied address is skipped unless
        /// replace is set (keepSettings then keeps the old detector's settings, new type and scan
        /// state). Returns false at the first detector the zone cannot take.
        /// </summary>
        public bool AddDetectors(Zone zone, List<Detector> detectors, bool replace, bool keepSettings, bool defaultScans)
        {
            bool result = true;
            foreach (Detector detector in detectors)
            {
                detector.Zone = zone.Address;
                Detector old = Detectors.Find(d => d.Zone == zone.Address && d.Address == detector.Address);
                if (old != null)
                {
                    if (!replace)
                        continue;
                    if (keepSettings)
                    {
                        old.Type = detector.Type;
                        old.CustomerCodeCheck = detector.CustomerCodeCheck;
                        old.Scanned = detector.Scanned;
                        if (defaultScans)
                            old.Scans = old.Type.DefaultScanning;
                        continue;
                    }
                    Detectors.Remove(old);
                }
                if (!ValidAddress(detector.Address, detector.Type.Soteria) || Detectors.Count(d => d.Zone == zone.Address) >= (Singleton<PcConfig>.Instance.Legacy ? Constants.CENTRAL_MAX_DETECTORS_LEGACY : Constants.CENTRAL_MAX_DETECTORS))
                {
                    result = false;
                    break;
                }
                if (defaultScans)
                    detector.Scans = detector.Type.DefaultScanning;
                Detectors.Add(detector);
            }
            Detectors.Sort((x, y) => x.Zone != y.Zone ? x.Zone.CompareTo(y.Zone) : x.Address.CompareTo(y.Address));
            return result;
        }

        /// <summary>
        /// Removes the detectors and the dependencies other detectors had on them.
        /// </summary>
        public bool RemoveDetectors(List<Detector> detectors)
        {
            int removed = Detectors.RemoveAll(d => detectors.Exists(r => ReferenceEquals(r, d)));
            foreach (Detector detector in Detectors.FindAll(d => detectors.Exists(r => r.Zone == d.DetectordependantZone && r.Address == d.DetectordependantDetector)))
            {
                detector.DetectordependantZone = 0;
                detector.DetectordependantDetector = 0;
            }
            return removed > 0;
        }

        /// <summary>
        /// The address is in the range of the panel (or of a Soteria device) and no detector or
        /// sirene group of the zone uses it.
        /// </summary>
        public bool FreeValidAddress(int zone, int address, bool soteria)
        {
            return ValidAddress(address, soteria) && !Detectors.Exists(d => d.Zone == zone && (d.Address == address || d.SireneGroup == address));
        }

        private bool ValidAddress(int address, bool soteria)
        {
            int max = Singleton<PcConfig>.Instance.Soteria || soteria ? Constants.CENTRAL_MAX_DETECTOR_ADDRESS_NEW : Constants.CENTRAL_MAX_DETECTOR_ADDRESS_OLD;
            return address >= 1 && address <= max && Detector.CheckValidDetectorAddress(address);
        }

        /// <summary>
        /// Gives the detector its own copy of the type and drops the settings the type does not
        /// support. Refused (false) for the same type or an address the type cannot have.
        /// </summary>
        public bool ChangeDetectorType(Detector detector, DetectorType type, bool defaultScans)
        {
            if (type == null || detector.Type.TypeCode == type.TypeCode || !ValidAddress(detector.Address, type.Soteria))
                return false;

            detector.Type = ObjectUtilities.CloneObject(type);
            detector.CustomerCodeCheck = type.CustomerCodeCheck;
            if (defaultScans)
                detector.Scans = type.DefaultScanning;
            if (!CanHaveNonStandardBehaviour(type))
            {
                detector.Behaviour = DetectorBehaviourV3.DETECTOR_BEHAVIOUR_STANDARD;
                detector.Groupdependant = 0;
                detector.DetectordependantZone = 0;
                detector.DetectordependantDetector = 0;
                detector.Alarm2 = false;
                detector.NoGeneralAlarm = false;
            }
            if (!type.SireneGroup)
                detector.SireneGroup = 0;
            if (!type.IS)
                detector.IS = false;
            if (!type.Wireless)
                detector.Wireless = false;
            return true;
        }

        public void ChangeGroup(List<Detector> detectors, int group)
        {
            detectors.ForEach(d => d.Group = group);
        }

        /// <summary>
        /// Input devices (detectors, call points, input units) take behaviours and dependencies;
        /// sounders and unknown devices stay standard.
        /// </summary>
        public bool CanHaveNonStandardBehaviour(DetectorType type)
        {
            return type.Image == DetectorTypeIcon.DETECTOR || type.Image == DetectorTypeIcon.MCP || type.Image == DetectorTypeIcon.PCB;
        }

        public bool CanHaveGroupDependancy(DetectorBehaviourV3 behaviour)
        {
            return new Detector() { Behaviour = behaviour }.CheckDependantGroup();
        }

        public bool CanHaveDetectorDependancy(DetectorBehaviourV3 behaviour)
        {
            return new Detector() { Behaviour = behaviour }.CheckDependantDetector();
        }

        public bool CanHaveEvacIntervention(DetectorBehaviourV3 behaviour)
        {
            return new Detector() { Behaviour = behaviour }.CheckEvacuationIntervention();
        }

        /// <summary>
        /// The Alarm2 flag belongs to standard detectors and, as silence in control, to behaviour
        /// 12.
        /// </summary>
        public bool CanHaveAlarm2Property(DetectorBehaviourV3 behaviour)
        {
            return behaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_STANDARD || behaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_BUTTON_SILENCE;
        }

        /// <summary>
        /// Behaviours that react to another group being out of service: that group cannot be the
        /// detector's own.
        /// </summary>
        public bool CanNotHaveSameDependancyGroup(DetectorBehaviourV3 behaviour)
        {
            return behaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_ALARM_GROUP_OUT_SERVICE || behaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_ALARM_GROUP_TEMP_OUT_SERVICE;
        }

        public string GetDetectorName(int zone, int address)
        {
            return Detectors.Find(d => d.Zone == zone && d.Address == address)?.Name ?? string.Empty;
        }

        public List<DetectorTypeIcon> GetDetectorGeneralTypes()
        {
            return Detectors.Select(d => d.Type.Image).Distinct().OrderBy(i => i).ToList();
        }

        /// <summary>
        /// Detector count per type, for the whole central, per zone or per group (parts without
        /// detectors are left out).
        /// </summary>
        public List<Tuple<string, Dictionary<DetectorType, int>>> GetDetectorCount(GroupingDetectorTypes grouping)
        {
            var parts = new List<Tuple<string, List<Detector>>>();
            switch (grouping)
            {
                case GroupingDetectorTypes.CENTRAL:
                    parts.Add(Tuple.Create(General.CentralName, Detectors));
                    break;
                case GroupingDetectorTypes.ZONE:
                    Zones.ForEach(z => parts.Add(Tuple.Create(z.NumberName, Detectors.FindAll(d => d.Zone == z.Address))));
                    break;
                case GroupingDetectorTypes.GROUP:
                    Groups.ForEach(g => parts.Add(Tuple.Create(g.FullName, Detectors.FindAll(d => d.Group == g.Number))));
                    break;
            }
            return parts.FindAll(p => p.Item2.Count > 0)
                        .Select(p => Tuple.Create(p.Item1, p.Item2.GroupBy(d => d.Type.TypeCode).OrderBy(t => t.First().Type.Name).ToDictionary(t => t.First().Type, t => t.Count())))
                        .ToList();
        }
        #endregion

        #region Groups and levels
        /// <summary>
        /// Adds a group for every number not yet used; true when at least one was added.
        /// </summary>
        public bool AddGroups(List<int> numbers)
        {
            bool added = false;
            foreach (int number in numbers.Distinct())
            {
                if (!Groups.Exists(g => g.Number == number))
                {
                    Groups.Add(new Group(number, GeneralUtilities.ReplaceInvalidChars(string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("group"), number)), false, 0, 0, 0, new List<int>(), new List<Periphery>()));
                    added = true;
                }
            }
            Groups.Sort((x, y) => x.Number.CompareTo(y.Number));
            return added;
        }

        public int GetFirstFreeGroup()
        {
            return FirstFree(Groups.Select(g => g.Number));
        }

        public int GetFirstFreeDetectorLevel()
        {
            return FirstFree(Levels.Select(l => l.Number));
        }

        public int GetFirstFreeControl()
        {
            return FirstFree(ControlLines.Select(l => l.Control));
        }

        private static int FirstFree(IEnumerable<int> used)
        {
            int number = 1;
            while (used.Contains(number))
                number++;
            return number;
        }
        #endregion

        #region Controls and modules
        /// <summary>
        /// The stored name of a control, empty when it has none.
        /// </summary>
        public string GetControlName(int control)
        {
            return Blob.ControlNames.FirstOrDefault(cn => cn.Control == control)?.Name ?? string.Empty;
        }

        /// <summary>
        /// "none" (0) followed by every control that has lines, in number order.
        /// </summary>
        public List<NameValue<int>> GetControlValues()
        {
            var values = new List<NameValue<int>>() { new NameValue<int>(0, "none", true, true) };
            foreach (int control in ControlLines.Select(l => l.Control).Distinct().OrderBy(c => c))
            {
                values.Add(new NameValue<int>(control, GetControlName(control), false, false));
            }
            return values;
        }

        /// <summary>
        /// Modules lines can drive on this central: its own control module, the relay cards, the
        /// outputs of the detectors, the sirene groups in use and the test entries.
        /// </summary>
        public List<ModuleGui> GetModules()
        {
            int central = Token.CentralNumber;
            var modules = new List<ModuleGui>() { new ModuleGui(ControlModuleV3.CONTROL_MODULE_RELAIS_10, central, 0, 1) };
            foreach (Relay relay in General.Periphery.OfType<Relay>())
            {
                modules.Add(new ModuleGui(ControlModuleV3.CONTROL_MODULE_RELAIS_16, central, 0, relay.Address));
            }
            foreach (Detector detector in Detectors)
            {
                detector.Type.ControlModulesV3.ForEach(m => modules.Add(new ModuleGui(m, central, detector.Zone, detector.Address)));
            }
            foreach (var sirene in Detectors.FindAll(d => d.SireneGroup != 0).Select(d => Tuple.Create(d.Zone, d.SireneGroup)).Distinct())
            {
                modules.Add(new ModuleGui(ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP, central, sirene.Item1, sirene.Item2));
            }
            modules.Add(new ModuleGui(ControlModuleV3.CyclicTest, central, 0, 0));
            modules.Add(new ModuleGui(ControlModuleV3.EngineResetTest, central, 0, 0));
            modules.ForEach(m => m.FullName = GetModuleName(m.Central, m.Module, m.Zone, m.Address, false));
            return modules;
        }

        /// <summary>
        /// Text of a module: its kind and place, with the detector's name when one of this central
        /// is there; showCentral puts the central in front.
        /// </summary>
        public string GetModuleName(int central, ControlModuleV3 module, int zone, int address, bool showCentral)
        {
            string name;
            switch (module)
            {
                case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                    name = string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("relay_card"), address);
                    break;
                case ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP:
                    name = string.Format("{0} {1}.{2}", Singleton<PcConfig>.Instance.GetString("sirene_group"), zone, address);
                    break;
                case ControlModuleV3.CONTROL_MODULE_RELAIS_10:
                    name = string.Format("{0} {1}", Singleton<PcConfig>.Instance.GetString("control_general"), address);
                    break;
                default:
                    Detector detector = central == Token.CentralNumber ? Detectors.Find(d => d.Zone == zone && d.Address == address) : null;
                    name = string.Format("{0}.{1} {2}", zone, address, detector != null ? detector.Name : module.ToString());
                    break;
            }
            return showCentral ? string.Format("{0} {1} - {2}", Singleton<PcConfig>.Instance.GetString("central"), central, name) : name;
        }

        /// <summary>
        /// The ESPA messages that match, as number/name pairs; addNone puts "none" (0) first.
        /// </summary>
        public List<NameValue<int>> GetEspaMessages(Func<EspaMessage, bool> filter, bool addNone)
        {
            var values = new List<NameValue<int>>();
            if (addNone)
                values.Add(new NameValue<int>(0, "none", true, true));
            if (General.Periphery.FirstOrDefault(p => p.Group == 22) is ESPA espa)
            {
                values.AddRange(espa.Messages.Where(filter).OrderBy(m => m.Number).Select(m => new NameValue<int>(m.Number, m.Name, false, true)));
            }
            return values;
        }
        #endregion

        #region Periphery
        /// <summary>
        /// Stores a reported state and version on the zone or periphery it belongs to; group 0
        /// address 0 is the central itself.
        /// </summary>
        public void SetPeripheryVersion(byte group, byte address, AskPeriphery ask)
        {
            Periphery periphery = Zones.Cast<Periphery>().Concat(General.Periphery).FirstOrDefault(p => p.Group == group && p.Address == address);
            if (periphery != null)
                periphery.AskPeriphery = ask;
            else if (group == (byte)ProtocolGroup.GROUP_GENERAL && address == 0)
                VersionCentral = ask.Version;
        }
        #endregion

        #region Checks
        /// <summary>
        /// Errors (Error set) stop an upload, warnings ask first. errorsOnly leaves the warnings
        /// out; checkCentral compares the token's central number with the connected one.
        /// </summary>
        public List<SendMessage> CheckErrorBehaviour(bool errorsOnly, double version, bool checkCentral, int central)
        {
            var messages = new List<SendMessage>();
            PcConfig pc = Singleton<PcConfig>.Instance;
            Action<string, ParameterType, object, Action> error = (text, type, item, callBack) => messages.Add(new SendMessage(text, type, item, callBack) { Error = true });

            if (version > 0 && version < Constants.MAIN_VERSION)
                error(string.Format(pc.GetString("error_central_version_x"), version), ParameterType.General, null, null);

            // Names the panel cannot show; the correction replaces the characters.
            CheckName(messages, General.CentralName, ParameterType.General, General, () => General.CentralName = GeneralUtilities.ReplaceInvalidChars(General.CentralName));
            CheckName(messages, General.ProjectName, ParameterType.General, General, () => General.ProjectName = GeneralUtilities.ReplaceInvalidChars(General.ProjectName));
            Zones.ForEach(z => CheckName(messages, z.Name, ParameterType.Zone, z, () => z.Name = GeneralUtilities.ReplaceInvalidChars(z.Name)));
            Groups.ForEach(g => CheckName(messages, g.Name, ParameterType.Group, g, () => g.Name = GeneralUtilities.ReplaceInvalidChars(g.Name)));
            Levels.ForEach(l => CheckName(messages, l.Name, ParameterType.Level, l, () => l.Name = GeneralUtilities.ReplaceInvalidChars(l.Name)));
            Detectors.ForEach(d => CheckName(messages, d.Name, ParameterType.Detector, d, () => d.Name = GeneralUtilities.ReplaceInvalidChars(d.Name)));

            foreach (Detector detector in Detectors)
            {
                if (detector.Group != 0 && !Groups.Exists(g => g.Number == detector.Group))
                    error(string.Format(pc.GetString("error_detector_group_x"), detector.ZoneNumberName), ParameterType.Detector, detector, null);
                if (!Levels.Exists(l => l.Number == detector.Level))
                    error(string.Format(pc.GetString("error_detector_level_x"), detector.ZoneNumberName), ParameterType.Detector, detector, null);
                if (CanNotHaveSameDependancyGroup(detector.Behaviour) && detector.Groupdependant == detector.Group)
                    error(string.Format("{0} ({1})", pc.GetString("error_detector_group_dependant"), detector.ZoneNumberName), ParameterType.Detector, detector, null);
                if (detector.SireneGroup != 0 && Detectors.Exists(d => d.Zone == detector.Zone && d.Address == detector.SireneGroup))
                    error(string.Format("{0} ({1})", pc.GetString("error_detector_sirenegroup_address"), detector.ZoneNumberName), ParameterType.Detector, detector, null);
            }

            if (!errorsOnly)
            {
                foreach (Zone zone in Zones.FindAll(z => !Detectors.Exists(d => d.Zone == z.Address)))
                    messages.Add(new SendMessage(string.Format(pc.GetString("warning_zone_no_detectors_x"), zone.NumberName), ParameterType.Zone, zone));
                var controls = Detectors.Select(d => d.Control).Concat(Groups.Select(g => g.Control)).Append(General.Control);
                foreach (int control in controls.Where(c => c != 0 && !ControlLines.Exists(l => l.Control == c)).Distinct().OrderBy(c => c))
                    messages.Add(new SendMessage(string.Format(pc.GetString("warning_control_no_lines_x"), control), ParameterType.Control, control));
                if (checkCentral && Token.CentralNumber != central)
                    messages.Add(new SendMessage(string.Format(pc.GetString("warning_token_central_x_y"), Token.CentralNumber, central), ParameterType.Token, Token));
            }
            return messages;
        }

        private static void CheckName(List<SendMessage> messages, string name, ParameterType type, object item, Action correction)
        {
            if (name != null && GeneralUtilities.ReplaceInvalidChars(name) != name)
                messages.Add(new SendMessage(string.Format(Singleton<PcConfig>.Instance.GetString("error_name_invalid_chars_x"), name), type, item, correction) { Error = true });
        }
        #endregion

        #region Packets
        /// <summary>
        /// All zones in one packet: their count, then a zone record each.
        /// </summary>
        public List<byte> PacketZone()
        {
            return Batch(Zones.Select(z => z.Packet()).ToList(), Constants.CENTRAL_MAX_ZONES).FirstOrDefault() ?? new List<byte>() { 0 };
        }

        public List<List<byte>> PacketGroup()
        {
            return Batch(Groups.Select(PacketGroup).ToList(), Constants.GROUP_MAX_SEND);
        }

        /// <summary>
        /// Number, name, flags (bit 0 evacuation delayed), control, delay, wait time, then the
        /// alarm units and the suppressed peripheries (group, address) padded with zeros.
        /// </summary>
        private static List<byte> PacketGroup(Group group)
        {
            var packet = new List<byte>();
            packet.AddRange(Utils.SplitValue(group.Number));
            packet.AddRange(Utils.GetByteListFromString(GeneralUtilities.Truncate(group.Name ?? string.Empty, 32), 32, 0));
            packet.Add((byte)Utils.SetBit(0, 0, group.EvacDelayed));
            packet.AddRange(Utils.SplitValue(group.Control));
            packet.Add((byte)group.Delay);
            packet.Add((byte)group.EvsWaitTime);
            for (int i = 0; i < GROUP_ALARM_UNITS; i++)
                packet.AddRange(Utils.SplitValue(i < group.AlarmUnits.Count ? group.AlarmUnits[i] : 0));
            for (int i = 0; i < GROUP_SUPPRESSED; i++)
            {
                packet.Add((byte)(i < group.SupressedPeriphery.Count ? group.SupressedPeriphery[i].Group : 0));
                packet.Add((byte)(i < group.SupressedPeriphery.Count ? group.SupressedPeriphery[i].Address : 0));
            }
            return packet;
        }

        public List<byte> PacketDetectorLevel()
        {
            return Batch(Levels.Select(l => l.Packet()).ToList(), Constants.CENTRAL_MAX_DETECTOR_LEVELS).FirstOrDefault() ?? new List<byte>() { 0 };
        }

        public List<List<byte>> PacketControlLines()
        {
            return Batch(ControlLines.Select((l, i) => l.Packet(i)).ToList(), Constants.CONTROLLINE_MAX_SEND);
        }

        public List<List<byte>> PacketDetectors()
        {
            return Batch(Detectors.Select((d, i) => d.Packet(i)).ToList(), Constants.DETECTOR_MAX_SEND);
        }

        /// <summary>
        /// Every writable NVM value of every detector that has an NVM, numbered in send order.
        /// </summary>
        public List<List<byte>> PacketDetectorNVMs()
        {
            var records = new List<List<byte>>();
            foreach (Detector detector in Detectors.FindAll(d => d.Type.NVM != null))
            {
                foreach (var value in detector.Type.NVM.Values.SelectMany(v => v).Where(v => v.Writable))
                {
                    records.Add(new DetectorNVM(records.Count, detector.Zone, detector.Address, value.Page, value.Position, value.Value).Packet());
                }
            }
            return Batch(records, Constants.DETECTOR_NVM_MAX_SEND);
        }

        /// <summary>
        /// Packets of at most max records, each led by its record count.
        /// </summary>
        private static List<List<byte>> Batch(List<List<byte>> records, int max)
        {
            var packets = new List<List<byte>>();
            for (int i = 0; i < records.Count; i += max)
            {
                var packet = new List<byte>() { (byte)Math.Min(max, records.Count - i) };
                records.Skip(i).Take(max).ToList().ForEach(packet.AddRange);
                packets.Add(packet);
            }
            return packets;
        }
        #endregion

        #region Parsers
        /// <summary>
        /// The records of a download body: count at byte 3, records from byte 4.
        /// </summary>
        private static IEnumerable<List<byte>> Records(IoPacket packet, int size)
        {
            for (int i = 0; i < packet.Body[3]; i++)
                yield return packet.Body.GetRange(4 + (i * size), size);
        }

        private static string Text(List<byte> record, int index, int count)
        {
            return Encoding.ASCII.GetString(record.GetRange(index, count).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
        }

        public void ParseZone(IoPacket packet)
        {
            foreach (var r in Records(packet, Constants.ZONE_BULK_SIZE))
            {
                Zones.Add(new Zone(r[0], Text(r, 1, 32), Utils.CheckBit(r[33], 1), Utils.CheckBit(r[33], 2), Utils.CheckBit(r[33], 3), Utils.CheckBit(r[33], 4), r[34]));
            }
        }

        /// <summary>
        /// Suppressed peripheries are looked up among the zones and peripheries already received.
        /// </summary>
        public void ParseGroup(IoPacket packet)
        {
            foreach (var r in Records(packet, GROUP_SIZE))
            {
                var alarmUnits = new List<int>();
                for (int i = 0; i < GROUP_ALARM_UNITS && Utils.MergeValue(r[39 + (i * 2)], r[40 + (i * 2)]) != 0; i++)
                    alarmUnits.Add(Utils.MergeValue(r[39 + (i * 2)], r[40 + (i * 2)]));
                var suppressed = new List<Periphery>();
                for (int i = 0; i < GROUP_SUPPRESSED && (r[55 + (i * 2)] != 0 || r[56 + (i * 2)] != 0); i++)
                {
                    byte group = r[55 + (i * 2)], address = r[56 + (i * 2)];
                    Periphery periphery = Zones.Cast<Periphery>().Concat(General.Periphery).FirstOrDefault(p => p.Group == group && p.Address == address) ?? Singleton<PcConfig>.Instance.GetPeriphery(group, address);
                    if (periphery != null)
                        suppressed.Add(periphery);
                }
                Groups.Add(new Group(Utils.MergeValue(r[0], r[1]), Text(r, 2, 32), Utils.CheckBit(r[34], 0), Utils.MergeValue(r[35], r[36]), r[37], r[38], alarmUnits, suppressed));
            }
        }

        public void ParseDetectorLevel(IoPacket packet)
        {
            foreach (var r in Records(packet, Constants.DETECTORLEVEL_BULK_SIZE))
            {
                Levels.Add(new DetectorLevel(r[0], Text(r, 1, 32), Utils.MergeNibbles(r[33], r[34]), Utils.MergeNibbles(r[35], r[36]), Utils.MergeNibbles(r[37], r[38]),
                                             Utils.MergeNibbles(r[39], r[40]), Utils.MergeNibbles(r[41], r[42]), Utils.MergeNibbles(r[43], r[44]), Utils.CheckBit(r[45], 1)));
            }
        }

        public void ParseControlLine(IoPacket packet)
        {
            foreach (var r in Records(packet, Constants.CONTROLLINE_BULK_SIZE))
            {
                int flags = (r[9] << 21) | (r[10] << 14) | (r[11] << 7) | r[12];
                var values = r.GetRange(13, Constants.CONTROL_LINE_VALUES).Select(v => (ControlRelayValueV3)v).ToList();
                var timers = Enumerable.Range(0, Constants.CONTROL_LINE_VALUES).Select(i => Utils.MergeValue(r[29 + (i * 2)], r[30 + (i * 2)])).ToList();
                ControlLines.Add(new ControlLine(Utils.MergeValue(r[2], r[3]), (ControlModuleV3)r[4], r[5], Utils.MergeValue(r[6], r[7]), r[8], flags, values, timers));
            }
        }

        /// <summary>
        /// The type comes from the catalogue by its code (each detector gets its own copy); an
        /// unknown code gives an Other type.
        /// </summary>
        public void ParseDetector(IoPacket packet)
        {
            foreach (var r in Records(packet, Constants.DETECTOR_BULK_SIZE))
            {
                int typeCode = Utils.MergeNibblesToShortAndSingleByte(r[34], r[35], r[36], r[37], r[38]);
                DetectorType known = Singleton<PcConfig>.Instance.Detectors.Find(t => t.TypeCode == typeCode);
                DetectorType type = known != null ? ObjectUtilities.CloneObject(known) : new Other(typeCode);
                int control = Utils.MergeValue(r[42], r[43]);
                Detectors.Add(new Detector(r[0], Utils.MergeValue(r[3], r[4]), Text(r, 5, 28), r[33], type, (DetectorBehaviourV3)r[39], Utils.MergeValue(r[40], r[41]),
                                           Utils.SetBit(control, 13, false), r[44], Utils.CheckBit(r[45], 0), Utils.CheckBit(r[45], 1), Utils.CheckBit(r[45], 2),
                                           Utils.CheckBit(r[45], 3), Utils.CheckBit(r[45], 4), Utils.CheckBit(r[45], 5), Utils.CheckBit(r[45], 6), Utils.CheckBit(control, 13),
                                           r[46], Utils.MergeValue(r[47], r[48]), Utils.MergeValue(r[49], r[50]), r[51], r[52], r[53], r[54]));
            }
        }

        /// <summary>
        /// Writes each value into the NVM of the detector it names; values of unknown detectors
        /// are dropped.
        /// </summary>
        public void ParseDetectorNVM(IoPacket packet)
        {
            foreach (var r in Records(packet, Constants.DETECTOR_NVM_BULK_SIZE))
            {
                Detector detector = Detectors.Find(d => d.Zone == r[2] && d.Address == Utils.MergeValue(r[3], r[4]));
                detector?.Type.NVM?.SetValue(r[5] & 0x7, (r[5] >> 3) & 0xF, Utils.MergeNibbles(r[6], r[7]), Utils.MergeValue(r[0], r[1]));
            }
        }
        #endregion
        #endregion
    }
}
