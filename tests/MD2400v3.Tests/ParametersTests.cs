/*
 * Checks that the panel configuration survives each route it takes. A sample Parameters is turned
 * into upload frames and read back through the download parsers, saved and reopened as a project
 * file, and built from a hand-made V2 file. Other tests cover the send-time error and warning
 * checks, which sections a partial upload holds, and that detector types taken from the catalogue
 * are separate objects. Upload and Download mirror each other: the section code sits at body index
 * 2, and each blob chunk carries its length and offset before its data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;
using MisaVia;
using MisaVia.Detector;
using MisaVia.Protocol;
using Xunit;
using MessageType = MD2400v3.Data.EspaMessageType;
using ParameterType = MD2400v3.Data.ParameterType;
using Relay = MD2400v3.Data.Parameters.Relay;

namespace MD2400v3.Tests
{
    /// <summary>
    /// The panel configuration as the upload and download windows, the project file, the V2
    /// import and the send checks handle it.
    /// </summary>
    public class ParametersTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so PcConfig.Instance.Init() runs before each
        /// one, including those that replace the singleton's parameters.
        /// </summary>
        public ParametersTests()
        {
            PcConfig.Instance.Init();
        }

        /// <summary>
        /// Touches every section the upload sends, so the round-trip and project-file tests compare
        /// a configuration where no section is empty.
        /// </summary>
        private static Parameters Sample()
        {
            Parameters p = new Parameters();
            p.InitMinimalConfiguration(true, true, true, true);
            p.FactoryEvacuationControl(p.Token.CentralNumber);
            p.General.CentralName = "Central";
            p.General.Backbeep = true;
            p.Token.Enabled = true;
            // PageParameterToken sets the type, then the number.
            p.Token.TokenNew = true;
            p.Token.CentralNumber = 3;
            p.Zones.Add(new Zone(2, "Hall", true, false, false, true, 3));
            // The same Relay instance goes into the periphery and into the second group's
            // suppressed list, so the round trip also covers a group referring to a periphery
            // unit.
            Relay relay = new Relay(2);
            p.General.SetPeriphery(relay, true);
            ESPA espa = new ESPA() { BaudRate = 5 };
            espa.Messages.Add(new EspaMessage(MessageType.ALARM, true, 3, 2, 1, 1, "Fire", "123"));
            // Texts take 15 characters on the panel.
            espa.Messages.ForEach(m => m.Announce = m.Type.ToString());
            p.General.SetPeriphery(espa, true);
            p.AddGroups(new List<int>() { 2 });
            // Indexing the new group as Groups[1] only works because one group is already present
            // before AddGroups.
            p.Groups[1].EvacDelayed = true;
            p.Groups[1].Control = 2;
            p.Groups[1].AlarmUnits.Add(5);
            p.Groups[1].SupressedPeriphery.Add(relay);
            p.Levels.Add(new DetectorLevel(2, "Kitchen", 0, 9, 40, 60, 90, 120, true));
            // This Soteria detector at address 5 carries NVM mode 5, which
            // UploadFramesComeBackThroughTheDownloadParsers reads back after the round trip.
            Detector soteria = new Detector(1, 5, true) { Type = new SoteriaOptical(), Level = 2, Control = 2, NoGeneralAlarm = true, EspaMessageNumber = 3 };
            soteria.Type.NVM.Mode = 5;
            p.AddDetectors(p.Zones[0], new List<Detector>() { soteria, new Detector(1, 6, true) });
            // The zone 2 detector is placed in group 2, the group added above.
            p.AddDetectors(p.Zones[1], new List<Detector>() { new Detector(2, 1, false) { Group = 2 } });
            // A 16-relay control module, every relay set to pulse and mapped to outputs 0 to 15.
            p.ControlLines.Add(new ControlLine(2, ControlModuleV3.CONTROL_MODULE_RELAIS_16, 3, 2, 0, 0x4001, Enumerable.Repeat(ControlRelayValueV3.CONTROL_RELAY_PULSE, 16).ToList(), Enumerable.Range(0, 16).ToList()));
            // Notes and the customer's first name are the blob fields that AssertSame compares.
            p.Blob.Notes = "Notes";
            p.Blob.Customer.FirstName = "Ann";
            return p;
        }

        /// <summary>
        /// The ParameterData frames of a full upload, in WindowUpload's order.
        /// </summary>
        private static List<List<byte>> Upload(Parameters p)
        {
            // Each body is paired with its section code; the order of the add calls below becomes
            // the frame order and so the sequence numbers.
            var bodies = new List<Tuple<PcConfigParameterV3, List<byte>>>();
            Action<PcConfigParameterV3, IEnumerable<List<byte>>> add = (code, list) => bodies.AddRange(list.Select(b => Tuple.Create(code, b)));
            add(PcConfigParameterV3.GENERAL, new[] { p.General.Packet() });
            add(PcConfigParameterV3.PERIPHERY, p.General.PacketPeriphery());
            add(PcConfigParameterV3.ZONE, new[] { p.PacketZone() });
            add(PcConfigParameterV3.GROUP, p.PacketGroup());
            add(PcConfigParameterV3.DETECTOR_LEVEL, new[] { p.PacketDetectorLevel() });
            add(PcConfigParameterV3.TOKEN, new[] { p.Token.Packet() });
            add(PcConfigParameterV3.ESPA_MESSAGES, p.General.PacketEspaGroup());
            add(PcConfigParameterV3.CONTROL_LINE, p.PacketControlLines());
            add(PcConfigParameterV3.DETECTOR, p.PacketDetectors());
            add(PcConfigParameterV3.DETECTOR_NVM, p.PacketDetectorNVMs());
            List<byte> blob = p.Blob.Packet();
            // The blob is cut into chunks of at most 950 bytes, each sent as count, offset, then
            // data. A 2000-byte blob gives chunks at offsets 0, 950 and 1900 with lengths 950, 950
            // and 100. An empty blob gives no BLOB frame at all.
            for (int offset = 0; offset < blob.Count; offset += 950)
            {
                List<byte> chunk = blob.Skip(offset).Take(950).ToList();
                add(PcConfigParameterV3.BLOB, new[] { Utils.SplitValue(chunk.Count).Concat(Utils.SplitValue(offset)).Concat(chunk).ToList() });
            }
            // Sequence numbers start at 1 and follow the order of bodies; the section code is
            // narrowed to one byte.
            return bodies.Select((b, i) => PcConfigV3.ParameterData(32, 0, i + 1, (byte)b.Item1, b.Item2).Data).ToList();
        }

        /// <summary>
        /// The frames handed to the parsers as WindowDownload does, the blob parsed at the end.
        /// </summary>
        private static Parameters Download(List<List<byte>> frames)
        {
            Parameters p = new Parameters();
            List<byte> blob = new List<byte>();
            foreach (IoPacket io in frames.Select(f => new IoPacket(f)))
            {
                // The section code at body index 2 picks the parser; a code that matches no case
                // is skipped.
                switch ((PcConfigParameterV3)io.Body[2])
                {
                    case PcConfigParameterV3.GENERAL: p.General.Parse(io); break;
                    case PcConfigParameterV3.PERIPHERY: p.General.ParsePeriphery(io); break;
                    case PcConfigParameterV3.ZONE: p.ParseZone(io); break;
                    case PcConfigParameterV3.GROUP: p.ParseGroup(io); break;
                    case PcConfigParameterV3.DETECTOR_LEVEL: p.ParseDetectorLevel(io); break;
                    case PcConfigParameterV3.TOKEN: p.Token.Parse(io); break;
                    case PcConfigParameterV3.ESPA_MESSAGES: p.General.ParseEspaMessages(io); break;
                    case PcConfigParameterV3.CONTROL_LINE: p.ParseControlLine(io); break;
                    case PcConfigParameterV3.DETECTOR: p.ParseDetector(io); break;
                    case PcConfigParameterV3.DETECTOR_NVM: p.ParseDetectorNVM(io); break;
                    // The chunk length is merged from body bytes 3 and 4 and the data is read from
                    // byte 7. The offset bytes are not read, so chunks are joined in arrival
                    // order, which is the order Upload wrote them.
                    case PcConfigParameterV3.BLOB: blob.AddRange(io.Body.GetRange(7, Utils.MergeValue(io.Body[3], io.Body[4]))); break;
                }
            }
            // Parsing waits until every chunk is joined, because a 950-byte cut can fall anywhere
            // inside the blob.
            p.Blob.Parse(blob);
            return p;
        }

        private static void AssertSame(Parameters expected, Parameters actual)
        {
            Assert.Equal(expected.General, actual.General);
            Assert.Equal(expected.Token, actual.Token);
            Assert.Equal(expected.Zones, actual.Zones);
            Assert.Equal(expected.Groups, actual.Groups);
            Assert.Equal(expected.Levels, actual.Levels);
            Assert.Equal(expected.Detectors, actual.Detectors);
            Assert.Equal(expected.ControlLines, actual.ControlLines);
            Assert.Equal(expected.General.Periphery.OfType<ESPA>().Single(), actual.General.Periphery.OfType<ESPA>().Single());
            // NVM?.Mode lets a detector whose type has no NVM settings compare as null instead of
            // throwing.
            Assert.Equal(expected.Detectors.Select(d => d.Type.NVM?.Mode), actual.Detectors.Select(d => d.Type.NVM?.Mode));
            Assert.Equal(new[] { expected.Blob.Notes, expected.Blob.Customer.FirstName }, new[] { actual.Blob.Notes, actual.Blob.Customer.FirstName });
            Assert.Equal(expected.Blob.ControlNames.Select(c => c.Name), actual.Blob.ControlNames.Select(c => c.Name));
        }

        [Fact]
        public void UploadFramesComeBackThroughTheDownloadParsers()
        {
            Parameters sent = Sample();
            Parameters received = Download(Upload(sent));

            AssertSame(sent, received);
            // Address 5 is the Soteria detector from Sample, whose NVM mode was set to 5.
            Assert.Equal(5, received.Detectors.Single(d => d.Address == 5).Type.NVM.Mode);
            Assert.Equal(new object[] { true, true, 3 }, new object[] { received.Token.Enabled, received.Token.TokenNew, received.Token.CentralNumber });
        }

        [Fact]
        public void ProjectFileGivesTheSameParameters()
        {
            Parameters saved = Sample();
            // GetTempFileName creates an empty file. The finally block deletes it even when an
            // assertion fails.
            string path = Path.GetTempFileName();
            try
            {
                Assert.True(FileUtilities.SaveObjectToFile(path, saved));
                Assert.True(FileUtilities.GetObjectFromFile(path, out Parameters opened));
                AssertSame(saved, opened);
                // A file holding any other kind of object is not read back.
                Assert.True(FileUtilities.SaveObjectToFile(path, new Version(1, 0)));
                // The same file now holds a Version, so reading it as object must still fail.
                Assert.False(FileUtilities.GetObjectFromFile(path, out object other));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A V2 file: header with its version, then sections opened by 0xEE and their tag.
        /// </summary>
        private static string WriteV2File(string version, byte[] groups = null, byte[] controls = null)
        {
            // The header is ASCII, starting with a double quote, then "MD24 V " and the version
            // under test.
            var file = new List<byte>(Encoding.ASCII.GetBytes("\"MD24 V " + version));
            // Every section is written as 0xEE, its tag byte, then its raw record with no length
            // field.
            Action<byte, byte[]> section = (tag, data) => { file.Add(0xEE); file.Add(tag); file.AddRange(data); };
            byte[] central = new byte[130];
            Encoding.ASCII.GetBytes("CENTRAL").CopyTo(central, 0);
            Encoding.ASCII.GetBytes("111111").CopyTo(central, 43);
            Encoding.ASCII.GetBytes("222222").CopyTo(central, 121);
            section(67, central);
            // A 39-byte zone record: number in byte 0 and name from byte 1, read back as "HALL".
            byte[] zone = new byte[39];
            zone[0] = 1;
            Encoding.ASCII.GetBytes("HALL").CopyTo(zone, 1);
            section(90, zone);
            // Without an explicit group list, one group numbered 1 named "GROUP ONE" is written,
            // with both controls 0.
            section(71, groups ?? Group(1, "GROUP ONE", 0, 0));
            // With no controls given, the control section is still written, but with no data after
            // its tag.
            section(69, controls ?? new byte[0]);
            // Level key 1: rest 10, prealarm 45, alarm 55 and 100, short 128, as high/low nibbles.
            byte[] level = new byte[32];
            level[0] = 1;
            Encoding.ASCII.GetBytes("LEVEL A").CopyTo(level, 1);
            // Each pair is read high nibble first: 8,0 gives 128 (short), 6,4 gives 100, 3,7 gives
            // 55, 2,13 gives 45 and 0,10 gives 10. That is the listed values in reverse order.
            new byte[] { 8, 0, 6, 4, 3, 7, 2, 13, 0, 10 }.CopyTo(level, 22);
            section(76, level);
            // Detector at zone 1 address 3: XP optical, group 1, level key 1, 2 scans.
            byte[] detector = new byte[] { 3, 2, 0, 1, 1, 2, 0, 1, 0, 1, 0, 0, 0, 0, 0, 0, 8 }.Concat(Encoding.ASCII.GetBytes("Hall det")).ToArray();
            section(68, detector);
            // The notes section, which OldV2FileIsImported reads back as Blob.Notes "Hello".
            section(70, new byte[] { 0, 60, (byte)'0', (byte)'0', (byte)'0', (byte)'5', (byte)'H', (byte)'e', (byte)'l', (byte)'l', (byte)'o', 0 });
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        /// <summary>
        /// A V2 group record: number, name, switching control, flashing control.
        /// </summary>
        private static byte[] Group(byte number, string name, byte switching, byte flashing)
        {
            // A name longer than 38 bytes makes CopyTo throw. One longer than 33 bytes is
            // overwritten by the control bytes at 34 and 36.
            byte[] group = new byte[39];
            group[0] = number;
            Encoding.ASCII.GetBytes(name).CopyTo(group, 1);
            group[34] = switching;
            group[36] = flashing;
            return group;
        }

        /// <summary>
        /// A V2 control record with one output unit (type 3) at address 1 in its first slot.
        /// </summary>
        private static byte[] Control(byte number)
        {
            // A 149-byte control record: the number in byte 0, the first slot's unit type in byte
            // 23 and its address in byte 24.
            byte[] control = new byte[149];
            control[0] = number;
            control[23] = 3;
            control[24] = 1;
            return control;
        }

        [Fact]
        public void OldV2FileIsImported()
        {
            // Version 2.05 is read, while 1.50 is refused in V2FileOfAnOlderVersionIsRefused.
            string path = WriteV2File("2.05");
            var chunks = new List<List<byte>>();
            var errors = new List<string>();
            // GetChunksV2File splits the file into section chunks and reports problems through
            // errors; ParseOldFile then builds the parameters from those chunks.
            Assert.True(FileUtilities.GetChunksV2File(path, chunks, errors));
            File.Delete(path);

            Parameters p = new Parameters();
            Assert.True(p.ParseOldFile(chunks, new List<string>()));
            Assert.Equal("CENTRAL", p.General.CentralName);
            Assert.Equal("HALL", p.Zones.Single().Name);
            Assert.Equal("GROUP ONE", p.Groups.Single().Name);
            DetectorLevel level = p.Levels.Single(l => l.Name == "LEVEL A");
            Assert.Equal(new[] { 10, 45, 55, 100, 128 }, new[] { level.Rest, level.PreAlarm, level.Alarm1, level.Alarm2, level.Short });
            Detector detector = p.Detectors.Single();
            // The detector's level is compared with the imported level's Number, not with the
            // file's level key 1.
            Assert.Equal(new object[] { 1, 3, "Hall det", 1, level.Number, typeof(XpOptical) }, new object[] { detector.Zone, detector.Address, detector.Name, detector.Group, detector.Level, detector.Type.GetType() });
            Assert.Equal("Hello", p.Blob.Notes);
        }

        [Fact]
        public void V2ImportKeepsMergedControlLinesAndAlarmUnitsPerGroup()
        {
            // Group 1 switches control 2 and flashes control 3. Group 2 switches control 2 and has
            // no flashing. Controls 2 and 3 each hold one output unit.
            string path = WriteV2File("2.05", Group(1, "SIRENS", 2, 3).Concat(Group(2, "OTHER", 2, 0)).ToArray(), Control(2).Concat(Control(3)).ToArray());
            var chunks = new List<List<byte>>();
            Assert.True(FileUtilities.GetChunksV2File(path, chunks, new List<string>()));
            File.Delete(path);

            Parameters p = new Parameters();
            Assert.True(p.ParseOldFile(chunks, new List<string>()));
            // The group's sirens (control 2) and flash (control 3) stand on one merged control.
            Assert.Equal(2, p.ControlLines.Count(l => l.Control == p.Groups[0].Control));
            // Adding an alarm unit to the first group must leave the second group's list empty, so
            // the two groups cannot share one AlarmUnits list.
            p.Groups[0].AlarmUnits.Add(5);
            Assert.Empty(p.Groups[1].AlarmUnits);
        }

        [Fact]
        public void V2FileOfAnOlderVersionIsRefused()
        {
            string path = WriteV2File("1.50");
            var errors = new List<string>();
            Assert.False(FileUtilities.GetChunksV2File(path, new List<List<byte>>(), errors));
            File.Delete(path);
            // Exactly one error is expected, in the current language's text for the version error.
            Assert.Equal(new[] { PcConfig.Instance.GetString("error_version_v2_import") }, errors);
        }

        [Fact]
        public void CheckErrorBehaviourReportsAnErrorAndAWarning()
        {
            Parameters p = new Parameters();
            p.InitMinimalConfiguration(true, true, true, true);
            Zone empty = new Zone(2);
            p.Zones.Add(empty);
            // Level 9 is the setting expected to raise the error on this detector; the empty zone
            // 2 is expected to raise the warning.
            Detector detector = new Detector(1, 1, true) { Level = 9 };
            p.AddDetectors(p.Zones[0], new List<Detector>() { detector });

            List<SendMessage> messages = p.CheckErrorBehaviour(false, 3.0, false, 0);

            SendMessage error = messages.Single(m => m.Error);
            Assert.Equal(new object[] { ParameterType.Detector, detector }, new[] { error.ParameterType, error.Parameter });
            SendMessage warning = messages.Single(m => !m.Error);
            Assert.Equal(new object[] { ParameterType.Zone, empty }, new[] { warning.ParameterType, warning.Parameter });
            // With the first argument true, the same configuration yields no warnings.
            Assert.Empty(p.CheckErrorBehaviour(true, 3.0, false, 0).Where(m => !m.Error));
        }

        /// <summary>
        /// The sections of a partial upload, zone first, as WindowUpload.CheckPartial collects them.
        /// </summary>
        private static List<List<byte>> PartialSections()
        {
            // Zone comes first so that PartialUploadGivesOnlyTheChangedSection can read it as
            // sections[0].
            return new[] { ParameterUtils.PartialZone(), ParameterUtils.PartialGeneral(), ParameterUtils.PartialPeriphery(), ParameterUtils.PartialGroup(), ParameterUtils.PartialLevel(), ParameterUtils.PartialToken(),
                ParameterUtils.PartialEspaMessages(), ParameterUtils.PartialControlLine(), ParameterUtils.PartialDetector(), ParameterUtils.PartialDetectorNVM(), ParameterUtils.PartialBlob() }.Select(s => s.ToList()).ToList();
        }

        [Fact]
        public void PartialUploadGivesOnlyTheChangedSection()
        {
            Parameters p = Sample();
            p.FromCentral = true;
            // The sample is handed to PcConfig as the configuration the panel holds; the partial
            // sections are then worked out against it.
            PcConfig.Instance.SetParameters(p, string.Empty, false, false);
            p.Zones[1].Name = "Changed";

            List<List<byte>> sections = PartialSections();
            Assert.Equal((byte)PcConfigParameterV3.ZONE, sections[0][0]);
            // A partial section is the section code, two more bytes, then the full packet, so
            // bytes from index 3 on must equal PacketZone().
            Assert.Equal(p.PacketZone(), sections[0].Skip(3));
            Assert.All(sections.Skip(1), section => Assert.Empty(section));
        }

        [Fact]
        public void UploadAfterOpeningAProjectFileSendsEverySection()
        {
            Parameters downloaded = Sample();
            downloaded.FromCentral = true;
            // As WindowDownload, then PageHome's save and open.
            PcConfig.Instance.SetParameters(downloaded, string.Empty, true, false);
            // Straight after the download no section differs, so every partial section is empty.
            Assert.All(PartialSections(), section => Assert.Empty(section));
            string path = Path.GetTempFileName();
            Assert.True(FileUtilities.SaveObjectToFile(path, PcConfig.Instance.Parameters));
            Assert.True(FileUtilities.GetObjectFromFile(path, out Parameters opened));
            File.Delete(path);
            // Once the reopened file is set with its path, every section counts as changed and is
            // sent in full.
            PcConfig.Instance.SetParameters(opened, path, false, false);

            Assert.All(PartialSections(), section => Assert.NotEmpty(section));
        }

        [Fact]
        public void ScannedDetectorsDoNotShareTheirTypeSettings()
        {
            int code = new SoteriaOptical().ApolloFullCode;
            DetectorType first = PcConfig.Instance.GetDetectorType(code)[0];
            DetectorType second = PcConfig.Instance.GetDetectorType(code)[0];
            // The catalogue entry of the same type serves as a third copy that must stay
            // untouched.
            DetectorType catalogue = PcConfig.Instance.Detectors.Single(d => d.GetType() == first.GetType());
            int mode = catalogue.NVM.Mode;
            // Changing the first scanned type's NVM mode must leave both the second scanned type
            // and the catalogue entry at the old mode.
            first.NVM.Mode = mode + 1;
            Assert.Equal(new[] { mode, mode }, new[] { second.NVM.Mode, catalogue.NVM.Mode });
        }
    }
}
