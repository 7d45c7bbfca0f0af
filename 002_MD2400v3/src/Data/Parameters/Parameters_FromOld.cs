/*
 * Rebuilds this Parameters object from a legacy configuration file that arrives already split into
 * byte sections, filling general and token settings, zones, control lines, groups, detector
 * levels, detectors, relay outputs, ESPA settings and notes. Each section is found by its second
 * byte, and a version number read from the first section picks one of two byte layouts for most
 * records. The order of the passes matters: control lines exist before groups, detectors and
 * panels merge into or update them; levels exist before detectors look theirs up by delay value;
 * detectors exist before relay outputs check for matching devices. Afterwards control 1 may move
 * to a free number, and the silence and general controls named in the control-unit section are
 * folded into it. Non-fatal problems go to Warnings, and any exception makes the method return
 * false.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using MisaVia;
using MisaVia.Detector;
using MisaVia.Protocol;

namespace MD2400v3.Data.Parameters
{
    public partial class Parameters
    {
        /// <summary>
        /// Chunks holds one byte list per section, and Warnings receives messages looked up through
        /// PcConfig for content that could not be carried over. Objects are added to the existing
        /// lists as each pass runs, so a failure part-way leaves the earlier additions in place
        /// while the method returns false.
        /// </summary>
        public bool ParseOldFile(List<List<byte>> Chunks, List<string> Warnings)
        {
            // Missing sections, records that run past the end of their section, and unparsable
            // numbers all raise exceptions and end in the catch block rather than being checked
            // one by one.
            try
            {
                int i = 0;
                // The version is built as text from one character at offset 8, a dot, and two
                // characters at offsets 10 and 11 of the first section, then parsed with the
                // invariant culture so the dot is the decimal separator in any locale. For example
                // '2' and '05' give 2.05; every later test compares against 2.0 to choose the
                // newer layout.
                double Version = double.Parse(Encoding.ASCII.GetString(Chunks[0].ToArray(), 8, 1) + "." + Encoding.ASCII.GetString(Chunks[0].ToArray(), 10, 2), CultureInfo.InvariantCulture);
                // FindIndex gives the first section whose byte 1 matches, or -1 when none does.
                // Only the workflow, relay, eams and ESPA indexes are checked for -1 below; the
                // others are used directly as list indexes, so a missing one throws and the parse
                // returns false.
                int DetectorsIndex = Chunks.FindIndex(c => c[1] == 68);
                int LevelsIndex = Chunks.FindIndex(c => c[1] == 76);
                int ZonesIndex = Chunks.FindIndex(c => c[1] == 90);
                int GroupsIndex = Chunks.FindIndex(c => c[1] == 71);
                int CUIndex = Chunks.FindIndex(c => c[1] == 67);
                int ControlsIndex = Chunks.FindIndex(c => c[1] == 69);
                int RelaysIndex = Chunks.FindIndex(c => c[1] == 82);
                int WorkflowsIndex = Chunks.FindIndex(c => c[1] == 87);
                int ELSAIndex = Chunks.FindIndex(c => c[1] == 70);
                int eams = Chunks.FindIndex(c => c[1] == 97);
                int ESPAIndex = Chunks.FindIndex(c => c[1] == 101);
                // herby keeps the blob type of the control record numbered 1; after all passes a
                // value of 0 or 2 moves control 1 to a free number.
                int herby = 0;
                // docustring collects the text of the documentation records in the ELSA section
                // and becomes Blob.Notes at the end.
                string docustring = string.Empty;
                // mcinrees is the same list passed to every MergeControlsV2 call in the group and
                // detector passes, so the merges made there share one state.
                List<Tuple<int, int, int>> mcinrees = new List<Tuple<int, int, int>>();
                // leveldict pairs each DetectorLevel with the delay values from the level section
                // that resolve to it; the detector pass finds its level through these lists.
                List<Tuple<DetectorLevel, List<int>>> leveldict = new List<Tuple<DetectorLevel, List<int>>>();
                // ccs and scs receive control numbers from the control-unit section near the end;
                // zeros are removed and the rest are merged into control 1.
                List<int> ccs = new List<int>();
                List<int> scs = new List<int>();
                // Both names are cleared first because the loops below only append characters.
                General.CentralName = string.Empty;
                General.ProjectName = string.Empty;

                // The central name comes from bytes 2 to 22 and stops at the first zero byte, so
                // it holds at most 21 characters; the project name uses bytes 23 to 43 in the same
                // way.
                for (i = 2; i <= 22 && Chunks[CUIndex][i] != 0; i++)
                {
                    General.CentralName += Convert.ToChar(Chunks[CUIndex][i]);
                }
                for (i = 23; i <= 43 && Chunks[CUIndex][i] != 0; i++)
                {
                    General.ProjectName += Convert.ToChar(Chunks[CUIndex][i]);
                }
                // Byte 44 is a bit field: bits 0 to 6 each set one boolean option, lowest bit
                // first, and bit 7 is not read.
                General.Backbeep = ((Chunks[CUIndex][44] >> 0) & 1) == 1;
                General.AdvancedSirenesStartStop = ((Chunks[CUIndex][44] >> 1) & 1) == 1;
                General.AdvancedEvacGeneralAlarmEvacKey = ((Chunks[CUIndex][44] >> 2) & 1) == 1;
                General.AdvancedEvacGeneralAlarmEvacDetector = ((Chunks[CUIndex][44] >> 3) & 1) == 1;
                General.AdvancedSwitchoverOnlyDelay = ((Chunks[CUIndex][44] >> 4) & 1) == 1;
                General.AdvancedSirenesOutServiceEvacSirenes = ((Chunks[CUIndex][44] >> 5) & 1) == 1;
                General.AdvancedSirenesOutServiceEvacSilenceReset = ((Chunks[CUIndex][44] >> 6) & 1) == 1;
                // From version 2.0 the first user takes a six-character ASCII string at offset
                // 123; older files have no such field, so the fixed string is used instead. The
                // technician entry always reads six characters at offset 45.
                if (Version >= 2.0)
                {
                    General.Users.Add(new User("User", Encoding.ASCII.GetString(Chunks[CUIndex].ToArray(), 123, 6), 1));
                }
                else
                {
                    General.Users.Add(new User("User", "123456", 1));
                }
                General.Users.Add(new User("Technician", Encoding.ASCII.GetString(Chunks[CUIndex].ToArray(), 45, 6), 3));
                // Any nonzero byte 51 counts as true; bytes 52 and 53 are stored unchanged as hour
                // and minute.
                General.SwitchEvacuationDirect = Chunks[CUIndex][51] > 0;
                General.SwitchEvacuationHour = Chunks[CUIndex][52];
                General.SwitchEvacuationMinute = Chunks[CUIndex][53];

                // Bytes from 54 on are counts: each count adds that many peripherals of one kind,
                // numbered from 1, and a count of zero adds nothing.
                for (i = 0; i < Chunks[CUIndex][54]; i++)
                {
                    General.Periphery.Add(new LegacyControlPanel(i + 1));
                }
                for (i = 0; i < Chunks[CUIndex][55]; i++)
                {
                    General.Periphery.Add(new LegacyRepeatPanel(i + 1));
                }
                // Version 2.0 adds an LCD count at byte 56, which shifts the relay, printer,
                // supply and redundancy counts from bytes 56 to 59 up to bytes 57 to 60 and adds a
                // redundancy token flag in bit 0 of byte 61. Example: in a 2.x file byte 57 = 2
                // adds Relay 1 and Relay 2.
                if (Version >= 2.0)
                {
                    for (i = 0; i < Chunks[CUIndex][56]; i++)
                    {
                        General.Periphery.Add(new LegacyLCD(i + 1));
                    }
                    for (i = 0; i < Chunks[CUIndex][57]; i++)
                    {
                        General.Periphery.Add(new Relay(i + 1));
                    }
                    for (i = 0; i < Chunks[CUIndex][58]; i++)
                    {
                        General.Periphery.Add(new Printer(i + 1));
                    }
                    for (i = 0; i < Chunks[CUIndex][59]; i++)
                    {
                        General.Periphery.Add(new Supply(i + 1));
                    }
                    for (i = 0; i < Chunks[CUIndex][60]; i++)
                    {
                        // Redundancy entries take no number, so a count above one adds entries
                        // built the same way.
                        General.Periphery.Add(new Redundancy());
                    }
                    if (((Chunks[CUIndex][61] >> 0) & 1) == 1)
                    {
                        General.Periphery.Add(new RedundancyToken());
                    }
                }
                else
                {
                    for (i = 0; i < Chunks[CUIndex][56]; i++)
                    {
                        General.Periphery.Add(new Relay(i + 1));
                    }
                    for (i = 0; i < Chunks[CUIndex][57]; i++)
                    {
                        General.Periphery.Add(new Printer(i + 1));
                    }
                    for (i = 0; i < Chunks[CUIndex][58]; i++)
                    {
                        General.Periphery.Add(new Supply(i + 1));
                    }
                    for (i = 0; i < Chunks[CUIndex][59]; i++)
                    {
                        General.Periphery.Add(new Redundancy());
                    }
                }
                // centroless old token settings.........
                Token.MaxCentrals = Chunks[CUIndex][61] >> 1;
                // Byte 62 is zero when the token is off; otherwise it is the central number plus
                // one, so 3 gives CentralNumber 2. With the token off the central number is 0.
                Token.Enabled = Chunks[CUIndex][62] > 0;
                Token.CentralNumber = Token.Enabled ? Chunks[CUIndex][62] - 1 : 0;
                // Bytes 68 to 75 each carry a value in their other bits and a flag in bit 6. Shift
                // binds tighter than ==, so each test is true only when bit 6 is set and bit 7
                // clear; only bytes 68, 70, 72 and 74 supply these broadcast flags.
                Token.OldBroadcastAlarmFault = Chunks[CUIndex][68] >> 6 == 1;
                Token.OldBroadcastSilenceReset = Chunks[CUIndex][70] >> 6 == 1;
                Token.OldBroadcastEvacDelayed = Chunks[CUIndex][72] >> 6 == 1;
                Token.OldBroadcastOutServiceTest = Chunks[CUIndex][74] >> 6 == 1;
                // Masking with 191 clears bit 6 and keeps every other bit. Example: byte 68 = 0x45
                // gives OldAlarm 5 and, above, OldBroadcastAlarmFault true.
                Token.OldAlarm = Chunks[CUIndex][68] & 191;
                Token.OldFault = Chunks[CUIndex][69] & 191;
                Token.OldSilenceReset1 = Chunks[CUIndex][70] & 191;
                Token.OldSilenceReset2 = Chunks[CUIndex][71] & 191;
                Token.OldEvacDelayed1 = Chunks[CUIndex][72] & 191;
                Token.OldEvacDelayed2 = Chunks[CUIndex][73] & 191;
                Token.OldOutServiceTest1 = Chunks[CUIndex][74] & 191;
                Token.OldOutServiceTest2 = Chunks[CUIndex][75] & 191;
                // A masked value below 32 sets the matching send flag. Bit 7 survives the mask, so
                // any byte with bit 7 set yields at least 128 and a false flag; 5 gives true, 0x20
                // gives false.
                Token.OldSendAlarm = Token.OldAlarm < 32;
                Token.OldSendFault = Token.OldFault < 32;
                Token.OldSendSilenceReset1 = Token.OldSilenceReset1 < 32;
                Token.OldSendSilenceReset2 = Token.OldSilenceReset2 < 32;
                Token.OldSendEvacDelayed1 = Token.OldEvacDelayed1 < 32;
                Token.OldSendEvacDelayed2 = Token.OldEvacDelayed2 < 32;
                Token.OldSendOutServiceTest1 = Token.OldOutServiceTest1 < 32;
                Token.OldSendOutServiceTest2 = Token.OldOutServiceTest2 < 32;

                // The two-byte shift of the 2.0 layout moves these settings from bytes 118 and 120
                // to 120 and 122. One legacy EAM peripheral is added only when the workflow
                // section exists and its byte 2 is above zero.
                if (Version >= 2.0)
                {
                    General.EvacuationReaction = Chunks[CUIndex][120];
                    General.WinterSummer = Chunks[CUIndex][122] > 0;
                    if (WorkflowsIndex != -1 && Chunks[WorkflowsIndex][2] > 0)
                    {
                        General.Periphery.Add(new LegacyEAM(1));
                    }
                }
                else
                {
                    General.EvacuationReaction = Chunks[CUIndex][118];
                    General.WinterSummer = Chunks[CUIndex][120] > 0;
                }
                // Control is always set to 1 here, and automatic reset is on exactly when the
                // token is disabled.
                General.Control = 1;
                General.AutomaticReset = !Token.Enabled;

                int zonenr = 0;
                string zonename = string.Empty;
                bool nightops = false;
                bool nightsup = false;
                int zonegroups = 0;

                // Zone records are fixed-size: 39 bytes from version 2.0 with a 33-character name
                // at +1, flags at +34 and groups at +35, otherwise 25 bytes with a 20-character
                // name at +1, flags at +22 and groups at +23. Starting at offset 2 in a 2.x file,
                // records begin at 2, 41, 80 and so on; a trailing partial record makes the byte
                // reads throw.
                for (i = 2; i < Chunks[ZonesIndex].Count; )
                {
                    zonenr = Chunks[ZonesIndex][i];
                    if (Version >= 2.0)
                    {
                        // The name is trimmed of the characters in ProtocolConstants.TRIMCHARS, so
                        // padding at either end does not reach the zone.
                        zonename = Encoding.ASCII.GetString(Chunks[ZonesIndex].ToArray(), i + 1, 33).Trim(ProtocolConstants.TRIMCHARS);
                        // Bit 0 of the flag byte sets nightops and bit 1 sets nightsup; the other
                        // bits are ignored.
                        nightops = (Chunks[ZonesIndex][i + 34] & 1) == 1;
                        nightsup = ((Chunks[ZonesIndex][i + 34] >> 1) & 1) == 1;
                        zonegroups = Chunks[ZonesIndex][i + 35];
                        // The cursor jumps to the next record; zone numbers are taken as stored,
                        // with no check for duplicates.
                        i = i + 39;
                    }
                    else
                    {
                        zonename = Encoding.ASCII.GetString(Chunks[ZonesIndex].ToArray(), i + 1, 20).Trim(ProtocolConstants.TRIMCHARS);
                        nightops = (Chunks[ZonesIndex][i + 22] & 1) == 1;
                        nightsup = ((Chunks[ZonesIndex][i + 22] >> 1) & 1) == 1;
                        zonegroups = Chunks[ZonesIndex][i + 23];
                        i = i + 25;
                    }
                    // The two false arguments are fixed; the record supplies no value for them.
                    Zones.Add(new Zone(zonenr, zonename, nightops, nightsup, false, false, zonegroups));
                }

                // Each control record holds a control number, a 21-byte name, a blob type byte,
                // eight module slots of 14 bytes (6 before version 2.0) and a trailing 14-byte
                // output table. The loop stops once fewer than two bytes remain at the cursor.
                for (i = 2; i <= Chunks[ControlsIndex].Count - 2; )
                {
                    int blobcontrol = 0;
                    string blobtext = string.Empty;
                    int blobtype = 0;
                    blobcontrol = Chunks[ControlsIndex][i];
                    blobtype = Chunks[ControlsIndex][i + 22];
                    // This loop moves the cursor over 22 bytes: the control number (j = 0) is not
                    // added to the text, and of the next 21 bytes every nonzero one is appended
                    // while zeros are skipped rather than ending the name. Afterwards the cursor
                    // sits on the blob type byte read before the loop, and the increment below
                    // steps past it.
                    for (int j = 0; j <= 21; j++)
                    {
                        if (j > 0 && j <= 21 && Chunks[ControlsIndex][i] != 0)
                        {
                            blobtext += Convert.ToChar(Chunks[ControlsIndex][i]);
                        }
                        i++;
                    }
                    Blob.ControlNames.Add(new ControlName(blobcontrol, blobtext));
                    // If several records carry control number 1, the last one's blob type is kept.
                    if (blobcontrol == 1)
                    {
                        herby = blobtype;
                    }
                    i++;

                    // In each slot byte 0 is the module type, byte 1 the address, byte 2 the
                    // output, byte 3 the group and, with byte 4, the output value bits, byte 5 the
                    // rotate bits, and in the newer layout bytes 6 to 13 the timers.
                    for (int j = 0; j < 8; j++)
                    {
                        ControlModuleV3 typeCM = ControlModuleV3.NONE;
                        int addressCM = 0;
                        int outputCM = 0;
                        int groupCM = 0;
                        int flags = 0;
                        List<ControlRelayValueV3> valuesCM = new List<ControlRelayValueV3>();
                        List<int> delayCM = new List<int>();
                        // An address byte of 32 is replaced by this central's own token number.
                        addressCM = (Chunks[ControlsIndex][i + 1] == 32 ? Token.CentralNumber : Chunks[ControlsIndex][i + 1]);
                        outputCM = Chunks[ControlsIndex][i + 2];
                        groupCM = Chunks[ControlsIndex][i + 3];
                        // Types 5 and 9 add a warning and become NONE, as do unknown codes. Types
                        // 30 to 32 all become the 16-relay module, and their output byte is moved
                        // into the group while the output is cleared.
                        switch (Chunks[ControlsIndex][i]) //type
                        {
                            case 3: typeCM = ControlModuleV3.CONTROL_MODULE_OUTPUT; break;
                            case 4: typeCM = ControlModuleV3.CONTROL_MODULE_IO; break;
                            case 5: Warnings.Add(string.Format("{0} : {1}", PcConfig.Instance.GetString("control_module_not_supported"), PcConfig.Instance.GetString("3_channel_io_unit"))); typeCM = ControlModuleV3.NONE; break;
                            case 6: typeCM = ControlModuleV3.CONTROL_MODULE_LOOP_POWERED_BEACON; break;
                            case 7: typeCM = ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH; break;
                            case 8: typeCM = ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP; break;
                            case 9: Warnings.Add(string.Format("{0} : {1}", PcConfig.Instance.GetString("control_module_not_supported"), PcConfig.Instance.GetString("4_channel_io_unit"))); typeCM = ControlModuleV3.NONE; break;
                            case 30: typeCM = ControlModuleV3.CONTROL_MODULE_RELAIS_16; groupCM = outputCM; outputCM = 0; break;
                            case 31: typeCM = ControlModuleV3.CONTROL_MODULE_RELAIS_16; groupCM = outputCM; outputCM = 0; break;
                            case 32: typeCM = ControlModuleV3.CONTROL_MODULE_RELAIS_16; groupCM = outputCM; outputCM = 0; break;
                            default: typeCM = ControlModuleV3.NONE; break;
                        }
                        // Only a slot whose module type value is above zero produces a control
                        // line; the cursor advance after this block runs for every slot either
                        // way.
                        if (typeCM > 0)
                        {
                            // The position i + (8 - j) * step is the same for all eight slots,
                            // because i grows by one step per slot: it lands just past the slots,
                            // 112 bytes (48 before 2.0) after the first slot. So every slot reads
                            // the same six two-byte entries there and takes its own bit j.
                            // Example: high byte 1 and low byte 2 give (1 << 4) + 2 = 18, binary
                            // 00010010, so slots 1 and 4 see that output set.
                            for (int outputloop = 0; outputloop < 6; outputloop++)
                            {
                                int converted;
                                if (Version >= 2.0)
                                {
                                    converted = Chunks[ControlsIndex][i + (outputloop * 2) + 1 + ((8 - j) * 14)] + (Chunks[ControlsIndex][i + (outputloop * 2) + ((8 - j) * 14)] << 4);
                                }
                                else
                                {
                                    converted = Chunks[ControlsIndex][i + (outputloop * 2) + 1 + ((8 - j) * 6)] + (Chunks[ControlsIndex][i + (outputloop * 2) + ((8 - j) * 6)] << 4);
                                }

                                // The blob type decides where the six output bits land in flags:
                                // type 1 uses bits 0 to 5, type 2 bits 14 to 19 and type 3 bits 22
                                // to 27. Type 0 shifts outputs 0 to 4 into bits 6 to 10 and output
                                // 5 into bit 12, leaving bit 11 free; other types add nothing.
                                switch (blobtype)
                                {
                                    case 0:
                                        flags = flags | (((converted >> j) & 1) << outputloop << (outputloop == 5 ? 7 : 6));

                                        // After the sixth output, a set bit 10 is moved to bit 11
                                        // and a set bit 12 to bit 13, so the sirene and
                                        // soundbeacon positions end up as their nonsilencing
                                        // positions.
                                        if (outputloop == 5)
                                        {
                                            bool sirene = MisaVia.Utils.CheckBit(flags, 10);
                                            bool soundbeacon = MisaVia.Utils.CheckBit(flags, 12);

                                            if (sirene)
                                            {
                                                flags = MisaVia.Utils.SetBit(flags, 10, false); // sirene
                                            }
                                            if (soundbeacon)
                                            {
                                                flags = MisaVia.Utils.SetBit(flags, 12, false); // soundbeacon
                                            }
                                            if (sirene)
                                            {
                                                flags = MisaVia.Utils.SetBit(flags, 11, true); // nonsilencing
                                            }
                                            if (soundbeacon)
                                            {
                                                flags = MisaVia.Utils.SetBit(flags, 13, true); // nonsilencing
                                            }
                                        }
                                        break;
                                    case 1:
                                        flags = flags | ((converted >> j) & 1) << outputloop;
                                        break;
                                    case 2:
                                        flags = flags | ((converted >> j) & 1) << outputloop << 14;
                                        break;
                                    case 3:
                                        flags = flags | ((converted >> j) & 1) << outputloop << 22;
                                        break;
                                    default: break;
                                }
                            }

                            // Eight values and delays are built per slot. For output k, bit k of
                            // byte +5 gives ROTATE; otherwise bit k of (byte +3 << 4) + byte +4
                            // gives NC for blob type 3 and NO for the others; otherwise the output
                            // is off. Example: bytes +5 = 0, +3 = 0 and +4 = 3 make outputs 0 and
                            // 1 NO and the rest off.
                            for (int k = 0; k < 8; k++)
                            {
                                int add = 0;

                                if (((Chunks[ControlsIndex][i + 5] >> k) & 1) == 1)
                                {
                                    valuesCM.Add(ControlRelayValueV3.ROTATE); //rotate set
                                }
                                else if ((((Chunks[ControlsIndex][i + 3] << 4) + Chunks[ControlsIndex][i + 4]) >> k & 1) == 1)
                                {
                                    valuesCM.Add(blobtype == 3 ? ControlRelayValueV3.NC : ControlRelayValueV3.NO);
                                }
                                else
                                {
                                    valuesCM.Add(ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU);
                                }

                                // For the two sirene module types the first value is overwritten
                                // on every pass with byte +4 cast to the enum, or NO when that
                                // byte is zero.
                                if (typeCM == ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH || typeCM == ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP)
                                {
                                    valuesCM[0] = Chunks[ControlsIndex][i + 4] == 0 ? ControlRelayValueV3.NO : (ControlRelayValueV3)(Chunks[ControlsIndex][i + 4]);
                                }

                                // Only 2.0 files with the 16-relay module carry timers: a nonzero
                                // byte +6 + k turns an NO output into a timed one, and its delay
                                // becomes that byte times 60, so 5 gives 300. All other outputs
                                // get delay 0.
                                if (Version >= 2.0 && valuesCM[valuesCM.Count - 1] == ControlRelayValueV3.NO && typeCM == ControlModuleV3.CONTROL_MODULE_RELAIS_16)
                                {
                                    add = Chunks[ControlsIndex][i + 6 + k] * 60;
                                    if (add != 0)
                                    {
                                        valuesCM[valuesCM.Count - 1] = ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_ON;
                                    }
                                }
                                delayCM.Add(add);
                            }

                            // Padding makes each list 16 entries long with 8 off values and 8 zero
                            // delays. Module type codes below 31 put the padding after the eight
                            // read values, since index 8 is the end of the list, while codes 31
                            // and 32 put it before them, so their values occupy positions 8 to 15;
                            // the relay pass uses the same split through its offset of 8.
                            for (int k = 0; k < 8; k++)
                            {
                                valuesCM.Insert(Chunks[ControlsIndex][i] < 31 ? 8 : 0, ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU);
                                delayCM.Insert(Chunks[ControlsIndex][i] < 31 ? 8 : 0, 0);
                            }

                            ControlLines.Add(new ControlLine(blobcontrol, typeCM, addressCM, groupCM, outputCM, flags, valuesCM, delayCM));
                        }
                        // Each slot advances the cursor by its fixed size whether or not it
                        // produced a line.
                        if (Version >= 2.0)
                        {
                            i = i + 14;
                        }
                        else
                        {
                            i = i + 6;
                        }
                    }
                    // Skips the output table read by the slots above, reaching the next control
                    // record.
                    i = i + 14;
                }

                string groupname = string.Empty;
                int groupnr = 0;
                int Control = 0;
                bool silencing = false;
                int delaytime = 0;
                int switchingcontrol = 0;
                int FlashingControl = 0;
                int evslocation = 0;
                int EvsWaitTime = 0;
                List<int> alarmunits = new List<int>();

                // Group records are 39 bytes from version 2.0 (32-character name at +1) or 27
                // bytes before (20 characters). switchingcontrol and FlashingControl first hold
                // byte positions, and the bytes found there are passed to MergeControlsV2, whose
                // result becomes the group's control; silencing is any nonzero byte at +35 or +23.
                for (i = 2; i < Chunks[GroupsIndex].Count; )
                {
                    groupnr = Chunks[GroupsIndex][i];
                    groupname = Encoding.ASCII.GetString(Chunks[GroupsIndex].ToArray(), i + 1, Version >= 2.0 ? 32 : 20).Trim(ProtocolConstants.TRIMCHARS);
                    silencing = Chunks[GroupsIndex][(Version >= 2.0) ? i + 35 : i + 23] > 0;
                    switchingcontrol = Version >= 2.0 ? i + 34 : i + 22;
                    FlashingControl = Version >= 2.0 ? i + 36 : i + 24;
                    Control = MergeControlsV2(mcinrees, Chunks[GroupsIndex][switchingcontrol], Chunks[GroupsIndex][FlashingControl], Warnings);

                    if (Version >= 2.0)
                    {
                        i = i + 39;
                    }
                    else
                    {
                        i = i + 27;
                    }
                    // The delay, wait time and alarm unit list are never read from the file. Every
                    // group gets the same zero values and its own empty alarm unit list.
                    Groups.Add(new Group(groupnr, groupname, silencing, Control, delaytime, EvsWaitTime, new List<int>(alarmunits), new List<Periphery>()));
                }

                // OpenLevel is never read from the record, so it stays 0 both for the matching
                // below and for every level created here.
                int leveldelaytime = 0;
                string leveldelaytext = string.Empty;
                int OpenLevel = 0;
                int RestLevel = 0;
                int PreAlarmLevel = 0;
                int Alarm1Level = 0;
                int Alarm2Level = 0;
                int ShortCircuitLevel = 0;
                // InitMinimalConfiguration runs before the level records are read; whatever Levels
                // holds afterwards seeds leveldict with empty delay lists, and Levels.Max below
                // needs at least one entry or it throws.
                InitMinimalConfiguration(false, false, true, false);
                foreach (DetectorLevel level in Levels)
                {
                    leveldict.Add(Tuple.Create(level, new List<int>()));
                }

                // Level records are 32 bytes: a delay value at +0, a 21-character text at +1, and
                // five levels each built from two bytes as (high << 4) + low, in the order short
                // circuit, alarm 2, alarm 1, pre-alarm and rest from +22 to +31. Example: bytes 3
                // and 8 give 56.
                for (i = 2; i <= Chunks[LevelsIndex].Count - 2; )
                {
                    leveldelaytime = Chunks[LevelsIndex][i];
                    leveldelaytext = Encoding.ASCII.GetString(Chunks[LevelsIndex].ToArray(), i + 1, 21).Trim(ProtocolConstants.TRIMCHARS);
                    RestLevel = (Chunks[LevelsIndex][i + 30] << 4) + Chunks[LevelsIndex][i + 31];
                    PreAlarmLevel = (Chunks[LevelsIndex][i + 28] << 4) + Chunks[LevelsIndex][i + 29];
                    Alarm1Level = (Chunks[LevelsIndex][i + 26] << 4) + Chunks[LevelsIndex][i + 27];
                    Alarm2Level = (Chunks[LevelsIndex][i + 24] << 4) + Chunks[LevelsIndex][i + 25];
                    ShortCircuitLevel = (Chunks[LevelsIndex][i + 22] << 4) + Chunks[LevelsIndex][i + 23];
                    DetectorLevel newlevel;
                    // A record whose levels equal an existing entry only adds its delay value to
                    // that entry, so several delay values can share one level. Otherwise a new
                    // level is numbered one above the highest existing number, takes the record
                    // text as its name and is added to both leveldict and Levels; with levels 1 to
                    // 4 present the new one is 5.
                    var foundtuple = leveldict.FirstOrDefault(lvl => lvl.Item1.Open == OpenLevel && lvl.Item1.Rest == RestLevel && lvl.Item1.PreAlarm == PreAlarmLevel && lvl.Item1.Alarm1 == Alarm1Level && lvl.Item1.Alarm2 == Alarm2Level && lvl.Item1.Short == ShortCircuitLevel);

                    if (foundtuple != null)
                    {
                        foundtuple.Item2.Add(leveldelaytime);
                    }
                    else
                    {
                        newlevel = new DetectorLevel(Levels.Max(m => m.Number) + 1, leveldelaytext, OpenLevel, RestLevel, PreAlarmLevel, Alarm1Level, Alarm2Level, ShortCircuitLevel, true);
                        leveldict.Add(Tuple.Create(newlevel, new List<int>() { leveldelaytime }));
                        Levels.Add(newlevel);
                    }
                    i = i + 32;
                }

                // Detector records vary in length: a fixed header of 16 bytes from version 2.0 (14
                // before), then a length byte and that many text bytes. Example: in a 2.x file a
                // length byte of 10 at +16 puts the text at +17 to +26 and the next record at +27.
                for (i = 2; i <= Chunks[DetectorsIndex].Count - 2; )
                {
                    int loop = 0;
                    string locationtext = string.Empty;
                    DetectorType detectortype = null;
                    DetectorBehaviourV3 detectorbehaviour;
                    int InfoLocation = 0;
                    int InfoAddress = 0;
                    bool InfoMultiSensor = false;
                    bool InfoBaseDetector = false;
                    bool InfoPhotoLeakage = false;
                    int DetectorDependant = 0;
                    int threshold = 0;
                    int coverage = 0;
                    int sirenegroup = 0;
                    int temperatureoutserviceoffset = 0;
                    bool InfoReedSwitch = false;
                    bool InfoFalseAlarmInput = false;
                    bool InfoSilentButton = false;
                    bool InfoTestButton = false;
                    int nonstandardspeaker = 0;
                    bool DetectorError = false;

                    loop = Chunks[DetectorsIndex][i + 0];
                    locationtext = string.Empty;
                    // switchingcontrol is reused here for byte +3, which is written before byte +0
                    // in the warning text and, from 17 to 19, marks a panel record instead of a
                    // detector.
                    switchingcontrol = Chunks[DetectorsIndex][i + 3];
                    groupnr = Chunks[DetectorsIndex][i + 4];
                    InfoLocation = Chunks[DetectorsIndex][i + 5];
                    InfoAddress = Chunks[DetectorsIndex][i + 6];
                    // The level is the first leveldict entry whose delay list holds byte +7. When
                    // no entry holds it, FirstOrDefault returns null, the Item1 access throws, and
                    // the whole parse returns false.
                    evslocation = leveldict.FirstOrDefault(lvl => lvl.Item2.Contains(Chunks[DetectorsIndex][i + 7])).Item1.Number;
                    Control = Chunks[DetectorsIndex][i + 8];
                    InfoMultiSensor = ((Chunks[DetectorsIndex][i + 9] >> 0) & 1) == 1;
                    InfoBaseDetector = ((Chunks[DetectorsIndex][i + 9] >> 1) & 1) == 1;
                    InfoPhotoLeakage = ((Chunks[DetectorsIndex][i + 9] >> 2) & 1) == 1;
                    DetectorDependant = Chunks[DetectorsIndex][i + 10];
                    threshold = Chunks[DetectorsIndex][i + 11];
                    coverage = Chunks[DetectorsIndex][i + 12];
                    sirenegroup = Chunks[DetectorsIndex][i + 13];
                    // An unknown device type with byte +3 at 16 or below adds a warning, gets
                    // Other(0) and marks the record as an error, so no detector is created. For 17
                    // and above no warning is added and the type stays null.
                    switch (Chunks[DetectorsIndex][i + 1]) //detector.devicetype
                    {
                        case 1: detectortype = new XpIonic(); break;
                        case 2: detectortype = new XpOptical(); break;
                        case 3: detectortype = new XpTvc(); break;
                        case 4: detectortype = new XpMulti(); break;
                        case 5: detectortype = new XpMcp(); break;
                        case 6: detectortype = new XpMiniSwitch(); break;
                        case 7: detectortype = new XpIntelReflectBeam(); break;
                        case 8: detectortype = new XpDualTripleFlame(); break;
                        case 10: detectortype = new XpZoneMonitor(); break;
                        case 12: detectortype = new XpZone4InputModule(); break;
                        case 13: detectortype = new XpThermal90(); break;
                        case 15: detectortype = new XpOutputUnit(); break;
                        case 16: detectortype = new XpIoUnit(); break;
                        case 17: detectortype = new Xp3IoUnit(); break;
                        case 18: detectortype = new XpSounderControlUnit(); break;
                        case 19: detectortype = new Xp100DbSounder(); break;
                        case 20: detectortype = new XpIntelSounder(); break;
                        case 21: detectortype = new XpIntegratedBaseSounder(); break;
                        case 22: detectortype = new XpLoopPowBeacon(); break;
                        case 23: detectortype = new XpLoopPowSoundBeacon(); break;
                        case 24: detectortype = new XpMultiToneSounderBeacon(); break;
                        case 31: detectortype = new XpWireless(); break;
                        case 33: detectortype = new XpMiniSwitchBeam(); break;
                        case 34: detectortype = new XpZone4IoModule(); break;
                        case 11: detectortype = new XpCO(); break;
                        case 36: detectortype = new Virtual(); break;
                        case 32: detectortype = new Other(32768); break;
                        default:
                            {
                                if (switchingcontrol <= 16)
                                {
                                    Warnings.Add(string.Format(PcConfig.Instance.GetString("warning_detector_invalid_type_x_y"), switchingcontrol, loop));
                                    DetectorError = true;
                                    detectortype = new Other(0);
                                }
                                break;
                            }
                    }
                    // Functions 1 and 9 merge the record's control with its dependant control
                    // through MergeControlsV2; 9 then clears the dependant and keeps standard
                    // behaviour. Function 3 is standard behaviour with the reed switch flag.
                    // Function 13 reads a big-endian 16-bit value from +14 and +15, so 0x01 and
                    // 0x2C give 300.
                    switch (Chunks[DetectorsIndex][i + 2]) //detector.detectorfunction
                    {
                        case 0: detectorbehaviour = DetectorBehaviourV3.DETECTOR_BEHAVIOUR_STANDARD; break;
                        case 1: Control = MergeControlsV2(mcinrees, Control, DetectorDependant, Warnings); detectorbehaviour = DetectorBehaviourV3.ALARMUNIT; break;
                        case 2: detectorbehaviour = DetectorBehaviourV3.SILENTALARMUNIT; break;
                        case 3: detectorbehaviour = DetectorBehaviourV3.DETECTOR_BEHAVIOUR_STANDARD; InfoReedSwitch = true; break;
                        case 4: detectorbehaviour = DetectorBehaviourV3.DETECTOR_BEHAVIOUR_EVACUATION; break;
                        case 5: detectorbehaviour = DetectorBehaviourV3.ACKNOWLEDGEBUTTON; break;
                        case 6: detectorbehaviour = DetectorBehaviourV3.SIRENEONOFF; break;
                        case 7: detectorbehaviour = DetectorBehaviourV3.SILENCERESET; break;
                        case 8: detectorbehaviour = DetectorBehaviourV3.STROBEONOFF; break;
                        case 9: Control = MergeControlsV2(mcinrees, Control, DetectorDependant, Warnings); DetectorDependant = 0; detectorbehaviour = DetectorBehaviourV3.DETECTOR_BEHAVIOUR_STANDARD; break;
                        case 10: detectorbehaviour = DetectorBehaviourV3.RETEST; break;
                        case 11: detectorbehaviour = DetectorBehaviourV3.MANUALALARMBUTTON; break;
                        case 12: detectorbehaviour = DetectorBehaviourV3.MANUALFIREBUTTON; break;
                        case 13: detectorbehaviour = DetectorBehaviourV3.DETECTOR_BEHAVIOUR_ALARM_GROUP_TEMP_OUT_SERVICE; temperatureoutserviceoffset = (Chunks[DetectorsIndex][i + 14] << 8) | Chunks[DetectorsIndex][i + 15]; break;
                        case 14: detectorbehaviour = DetectorBehaviourV3.MANUALEVACBUTTONALARM; break;
                        case 15: detectorbehaviour = DetectorBehaviourV3.MANUALEVACBUTTONFIRE; break;
                        default: detectorbehaviour = DetectorBehaviourV3.DETECTOR_BEHAVIOUR_STANDARD; break;
                    }
                    // The cursor moves past the header, the length byte and the text, so a zero
                    // length gives an empty text and a record of only the header plus one byte.
                    if (Version >= 2.0)
                    {
                        locationtext = Encoding.ASCII.GetString(Chunks[DetectorsIndex].ToArray(), i + 17, Chunks[DetectorsIndex][i + 16]);
                        i = i + 17 + Chunks[DetectorsIndex][i + 16];
                    }
                    else
                    {
                        locationtext = Encoding.ASCII.GetString(Chunks[DetectorsIndex].ToArray(), i + 15, Chunks[DetectorsIndex][i + 14]);
                        i = i + 15 + Chunks[DetectorsIndex][i + 14];
                    }
                    // Panel records map to a periphery entry in group 17: the address is byte +0,
                    // plus 32 for code 18 and plus 16 for code 19, so byte +0 = 3 with code 19
                    // gives address 19. If no such entry exists or it is not a Panel, the record
                    // is dropped without a warning.
                    if (switchingcontrol >= 17 && switchingcontrol <= 19)
                    {
                        int address = loop;
                        if (switchingcontrol == 18)
                        {
                            address += 32;
                        }
                        if (switchingcontrol == 19)
                        {
                            address += 16;
                        }

                        if (General.Periphery.FirstOrDefault(p => p.Group == 17 && p.Address == address) is Panel panel)
                        {
                            panel.Name = locationtext;
                            // A group number of 0 sets EvacuateAllGroups; the number is still
                            // added to the evacuation list.
                            panel.EvacuateAllGroups = (groupnr == 0);
                            panel.EvacuationGroups.Add(groupnr);
                            panel.Control = Control;

                            // Control lines on the panel's control or its dependant control that
                            // have bit 6 of their flags set also get bit 23 set; for blob type 0,
                            // bit 6 is where output 0 was placed.
                            foreach (ControlLine dl in ControlLines.FindAll(dl => (dl.Control == Control || dl.Control == DetectorDependant) && MisaVia.Utils.CheckBit(dl.Flags, 6)))
                            {
                                dl.Flags = MisaVia.Utils.SetBit(dl.Flags, 23, true);
                            }
                        }
                    }
                    else if (!DetectorError)
                    {
                        // The offset is stored in steps of 5, rounding up: 300 becomes 60, while
                        // 302 adds a warning and becomes 61.
                        if (detectorbehaviour == DetectorBehaviourV3.DETECTOR_BEHAVIOUR_ALARM_GROUP_TEMP_OUT_SERVICE)
                        {
                            if (temperatureoutserviceoffset % (decimal)5 != 0)
                            {
                                Warnings.Add(string.Format(PcConfig.Instance.GetString("warning_temp_out_service_rounded_x"), (switchingcontrol) + "." + loop + " " + locationtext));
                            }
                            temperatureoutserviceoffset = (int)Math.Ceiling((decimal)temperatureoutserviceoffset / 5);
                        }
                        // The fixed false and zero arguments have no source in the legacy record.
                        Detectors.Add(new Detector(switchingcontrol, loop, locationtext, InfoLocation, detectortype, detectorbehaviour,
                                                   groupnr, Control, evslocation, InfoMultiSensor, InfoPhotoLeakage, InfoBaseDetector,
                                                   InfoReedSwitch, InfoFalseAlarmInput, InfoSilentButton, InfoTestButton, false, threshold,
                                                   DetectorDependant, coverage, InfoAddress, sirenegroup, temperatureoutserviceoffset,
                                                   nonstandardspeaker));
                    }
                }

                // From version 2.0 two general control numbers sit at bytes 76 and 77 and forty
                // silence control numbers at 78 to 117; before that one general number is at byte
                // 75 and the forty silence numbers at 76 to 115. Zero entries are removed so they
                // are not merged.
                if (Version >= 2.0)
                {
                    ccs.Add(Chunks[CUIndex][76]);
                    ccs.Add(Chunks[CUIndex][77]);
                    for (i = 0; i < 40; i++)
                    {
                        scs.Add(Chunks[CUIndex][78 + i]);
                    }
                }
                else if (Version < 2.0)
                {
                    ccs.Add(Chunks[CUIndex][75]);
                    for (i = 0; i < 40; i++)
                    {
                        scs.Add(Chunks[CUIndex][76 + i]);
                    }
                }
                ccs.RemoveAll(g => g == 0);
                scs.RemoveAll(g => g == 0);

                // For blob types 0 and 2, control 1 is moved to the lowest number from 1 upward
                // that no control line uses. Example: lines on 1, 2 and 3 give 4, and the name
                // entry, the lines, and then detectors and panels (type 0) or groups (type 2) on
                // control 1 are switched to 4. If 1 itself is unused, newControl is 1 and nothing
                // changes; if 1 to 4096 are all used, it ends as 4097.
                if (herby == 0 || herby == 2)
                {
                    int newControl = 0;
                    newControl = 1;

                    while (newControl <= 4096)
                    {
                        if (!ControlLines.Exists(dl => dl.Control == newControl))
                        {
                            break;
                        }
                        newControl++;
                    }

                    var res = Blob.ControlNames.FirstOrDefault(cn => cn.Control == 1);
                    if (res != null)
                    {
                        res.Control = newControl;
                    }

                    // When newControl was found unused, the swap in effect only moves lines from
                    // control 1 to newControl.
                    List<ControlLine> cls = ControlLines.FindAll(l => l.Control == 1 || l.Control == newControl);
                    foreach (ControlLine cl in cls)
                    {
                        cl.Control = cl.Control == 1 ? newControl : 1;
                    }

                    switch (herby)
                    {
                        case 0:
                            foreach (Detector detector in Detectors.FindAll(d => d.Control == 1))
                            {
                                detector.Control = newControl;
                            }
                            foreach (Panel panel in General.Periphery.FindAll(pnl => pnl is Panel).Cast<Panel>())
                            {
                                if (panel.Control == 1)
                                {
                                    panel.Control = newControl;
                                }
                            }
                            break;
                        case 2:
                            foreach (Group group in Groups.FindAll(g => g.Control == 1))
                            {
                                group.Control = newControl;
                            }
                            break;
                    }
                }
                // Control 1 needs a name entry to collect the merged names below; if none exists,
                // one is created from PcConfig's control string followed by " 1".
                var id1 = Blob.ControlNames.FirstOrDefault(cn => cn.Control == 1);
                if (id1 == null)
                {
                    ControlName name = new ControlName(1, PcConfig.Instance.GetString("control") + " 1");
                    Blob.ControlNames.Add(name);
                    id1 = name;
                }

                // Each silence control other than 1 is folded into control 1: its lines move to 1,
                // its name is appended with " + ", and its name entry is removed. Example: control
                // 1 named "Control 1" and silence control 5 named "Sirens" give "Control 1 +
                // Sirens". A number listed twice is in effect handled once, because the second
                // pass finds no lines or name left.
                foreach (int silence in scs.FindAll(s => s != 1))
                {
                    foreach (ControlLine cl in ControlLines.FindAll(l => l.Control == silence))
                    {
                        cl.Control = 1;
                    }
                    var res = Blob.ControlNames.FirstOrDefault(cn => cn.Control == silence);
                    if (res != null)
                    {
                        id1.Name = id1.Name + string.Format(" + {0}", res.Name);
                    }
                    Blob.ControlNames.RemoveAll(cn => cn.Control == silence);
                }
                // General controls are folded into control 1 in the same way, after the silence
                // controls, so their names follow those in the combined name.
                foreach (int general in ccs.FindAll(g => g != 1))
                {
                    foreach (ControlLine cl in ControlLines.FindAll(l => l.Control == general))
                    {
                        cl.Control = 1;
                    }
                    var res = Blob.ControlNames.FirstOrDefault(cn => cn.Control == general);
                    if (res != null)
                    {
                        id1.Name = id1.Name + string.Format(" + {0}", res.Name);
                    }
                    Blob.ControlNames.RemoveAll(cn => cn.Control == general);
                }

                // Relay records are 28 bytes: control, unit, type, location, address, NO and NC
                // bytes, then a 20-character description at +7. Types 3, 6 and 7 are skipped with
                // continue, which still runs the loop's step of 28.
                if (RelaysIndex != -1)
                {
                    string description = string.Empty;
                    int control = 0;
                    int unit = 0;
                    int type = 0;
                    int InfoLocation = 0;
                    int InfoAddress = 0;
                    int NO = 0;
                    int NC = 0;
                    for (i = 2; i <= Chunks[RelaysIndex].Count - 2; i = i + 28)
                    {
                        control = Chunks[RelaysIndex][i];
                        unit = Chunks[RelaysIndex][i + 1];
                        type = Chunks[RelaysIndex][i + 2];
                        InfoLocation = Chunks[RelaysIndex][i + 3];
                        InfoAddress = Chunks[RelaysIndex][i + 4];
                        NO = Chunks[RelaysIndex][i + 5];
                        NC = Chunks[RelaysIndex][i + 6];
                        description = Encoding.ASCII.GetString(Chunks[RelaysIndex].ToArray(), i + 7, 20).Trim(ProtocolConstants.TRIMCHARS);
                        ActionValue module = null;
                        switch (type)
                        {
                            case 3: continue;
                            case 6: continue;
                            case 7: continue;
                            case 30:
                            case 31:
                            case 32:
                                {
                                    // Type 30 addresses outputs 0 to 7 and types 31 and 32 outputs
                                    // 8 to 15, matching where the control pass placed their
                                    // values.
                                    int offset = (type == 30 ? 0 : 8);
                                    module = Blob.GetActionValue(ControlModuleV3.CONTROL_MODULE_RELAIS_16, Token.CentralNumber, InfoLocation /* address */, 0, NO + offset, description, true);
                                    // The NC byte is a bit field: bit 3 sets NO, bit 4 sets NC,
                                    // and the low three bits pick the voltage, with 6 and 7
                                    // leaving it unchanged.
                                    module.NO = MisaVia.Utils.CheckBit(NC, 3);
                                    module.NC = MisaVia.Utils.CheckBit(NC, 4);
                                    switch (NC & 7)
                                    {
                                        case 0: module.Voltage = VoltageValue.NONE; break;
                                        case 1: module.Voltage = VoltageValue.VOLT_24; break;
                                        case 2: module.Voltage = VoltageValue.VOLT_12; break;
                                        case 3: module.Voltage = VoltageValue.OTHER; break;
                                        case 4: module.Voltage = VoltageValue.ZERO; break;
                                        case 5: module.Voltage = VoltageValue.OTHER; break;
                                        default: break;
                                    }
                                    break;
                                }
                            case 4:
                                {
                                    // An IO output is created only when a detector at this zone
                                    // and address has a type that supports the IO control module;
                                    // type 8 likewise needs a detector in the zone with that
                                    // sirene group. Otherwise the record adds nothing and no
                                    // warning.
                                    if (Detectors.Exists(d => d.Zone == InfoLocation && d.Address == InfoAddress && d.Type.ControlModulesV3.Contains(ControlModuleV3.CONTROL_MODULE_IO)))
                                    {
                                        Blob.GetActionValue(ControlModuleV3.CONTROL_MODULE_IO, Token.CentralNumber, InfoAddress, InfoLocation, 0, description, true);
                                    }
                                    break;
                                }
                            case 5: Warnings.Add(PcConfig.Instance.GetString("warning_3_ch_io_not_supported_outputs")); break;
                            case 8:
                                {
                                    if (Detectors.Exists(d => d.Zone == InfoLocation && d.SireneGroup == InfoAddress))
                                    {
                                        Blob.GetActionValue(ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP, Token.CentralNumber, InfoAddress, InfoLocation, 0, description, true);
                                    }
                                    break;
                                }
                            case 9: Warnings.Add(PcConfig.Instance.GetString("warning_4_ch_io_not_supported_outputs")); break;
                            default: break;
                        }
                    }
                }
                // ESPA settings are read only when the eams section has 1 at byte 2 and at byte 22
                // and an ESPA section exists. All offsets below are relative to byte 2 of the ESPA
                // section.
                if (eams != -1)
                {
                    i = 2;
                    if (Chunks[eams][i] == 1 && Chunks[eams][i + 20] == 1 && ESPAIndex != -1)
                    {
                        ESPA old = new ESPA();
                        // Bits 0 to 4 of the first byte enable the alarm, pre-alarm, fault, cyclic
                        // test and test messages. Both alarm messages are read from the same
                        // bytes, so their settings always match.
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 1).Enabled = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i], 0);
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 2).Enabled = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i], 0);
                        old.Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Enabled = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i], 1);
                        old.Messages.Find(m => m.Type == EspaMessageType.FAULT).Enabled = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i], 2);
                        old.Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).Enabled = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i], 3);
                        old.Messages.Find(m => m.Type == EspaMessageType.TEST).Enabled = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i], 4);

                        // Each message block holds a 16-character announce text, a beep tone, a
                        // priority, a 16-character call number and a repeat count: alarm at +1 to
                        // +35, pre-alarm at +36 to +70, fault at +71 to +105. The cyclic test and
                        // test blocks have no priority or repeats.
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 1).Announce = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 1, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 2).Announce = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 1, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 1).BeepTone = Chunks[ESPAIndex][i + 17];
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 2).BeepTone = Chunks[ESPAIndex][i + 17];
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 1).Priority = Chunks[ESPAIndex][i + 18];
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 2).Priority = Chunks[ESPAIndex][i + 18];
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 1).CallNumber = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 19, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 2).CallNumber = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 19, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 1).Repeats = Chunks[ESPAIndex][i + 35];
                        old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 2).Repeats = Chunks[ESPAIndex][i + 35];
                        old.Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Announce = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 36, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).BeepTone = Chunks[ESPAIndex][i + 52];
                        old.Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Priority = Chunks[ESPAIndex][i + 53];
                        old.Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).CallNumber = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 54, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Repeats = Chunks[ESPAIndex][i + 70];
                        old.Messages.Find(m => m.Type == EspaMessageType.FAULT).Announce = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 71, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.FAULT).BeepTone = Chunks[ESPAIndex][i + 87];
                        old.Messages.Find(m => m.Type == EspaMessageType.FAULT).Priority = Chunks[ESPAIndex][i + 88];
                        old.Messages.Find(m => m.Type == EspaMessageType.FAULT).CallNumber = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 89, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.FAULT).Repeats = Chunks[ESPAIndex][i + 105];
                        // Single bytes at +106 and +140 to +148 hold the call spacing, cyclic test
                        // day and time, lengths, baud rate, parity and technician-mode setting;
                        // bits 0 to 4 of +145 choose which parts make up a message. Byte +149 is
                        // not read.
                        old.TimeBetweenCalls = Chunks[ESPAIndex][i + 106];
                        old.Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).Announce = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 107, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).BeepTone = Chunks[ESPAIndex][i + 123];
                        old.Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).CallNumber = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 124, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.CyclicTestDay = Chunks[ESPAIndex][i + 140];
                        old.CyclicTestHour = Chunks[ESPAIndex][i + 141];
                        old.CyclicTestMinute = Chunks[ESPAIndex][i + 142];
                        old.LengthCallNumber = Chunks[ESPAIndex][i + 143];
                        old.MaxLengthMessage = Chunks[ESPAIndex][i + 144];
                        old.StructureMessage = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i + 145], 0);
                        old.StructureAnnounce = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i + 145], 1);
                        old.StructureCentral = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i + 145], 2);
                        old.StructureGroupName = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i + 145], 3);
                        old.StructureDetectorNumber = MisaVia.Utils.CheckBit(Chunks[ESPAIndex][i + 145], 4);
                        old.BaudRate = Chunks[ESPAIndex][i + 146];
                        old.Parity = Chunks[ESPAIndex][i + 147];
                        old.MessagesTechnicianMode = Chunks[ESPAIndex][i + 148];
                        old.Messages.Find(m => m.Type == EspaMessageType.TEST).Announce = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 150, 16).Trim(ProtocolConstants.TRIMCHARS);
                        old.Messages.Find(m => m.Type == EspaMessageType.TEST).BeepTone = Chunks[ESPAIndex][i + 166];
                        old.Messages.Find(m => m.Type == EspaMessageType.TEST).CallNumber = Encoding.ASCII.GetString(Chunks[ESPAIndex].ToArray(), i + 167, 16).Trim(ProtocolConstants.TRIMCHARS);

                        // The ESPA peripheral is registered only after every field is filled.
                        General.SetPeriphery(old, true);
                        // With alarm message 2 enabled, every detector whose type allows
                        // non-standard behaviour uses message 2; with alarm message 1 enabled,
                        // every periphery entry in group 17 uses message 1. Both flags come from
                        // the same bit, so either both apply or neither.
                        if (old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 2).Enabled)
                        {
                            foreach (Detector detector in Detectors.FindAll(d => CanHaveNonStandardBehaviour(d.Type)))
                            {
                                detector.EspaMessageNumber = 2;
                            }
                        }
                        if (old.Messages.Find(m => m.Type == EspaMessageType.ALARM && m.Number == 1).Enabled)
                        {
                            foreach (Panel panel in General.Periphery.FindAll(p => p.Group == 17))
                            {
                                panel.EspaMessageNumber = 1;
                            }
                        }
                    }
                }

                // The ELSA section is a series of tagged records starting at offset 3, walked
                // until fewer than three bytes remain. Most tags store a length at +1 and take
                // length + 3 bytes; tags 40 to 59, 70 to 81, 84 and 85 store it at +2 and take
                // length + 4. Every tag except 60 to 62 is skipped without reading its content.
                for (i = 3; i < Chunks[ELSAIndex].Count - 2;)
                {
                    switch (Chunks[ELSAIndex][i])
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 15:
                        case 16:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                        case 23:
                        case 28:
                            i += Chunks[ELSAIndex][i + 1] + 3; break;
                        case 40:
                        case 41:
                        case 42:
                        case 43:
                        case 44:
                        case 45:
                        case 46:
                        case 47:
                        case 48:
                        case 49:
                        case 50:
                        case 51:
                        case 52:
                        case 53:
                        case 54:
                        case 55:
                        case 56:
                        case 57:
                        case 58:
                        case 59:
                            i += Chunks[ELSAIndex][i + 2] + 4; break;
                        // Tags 60 and 61 give their text length as four ASCII digits at +1 to +4,
                        // with the text at +5, and take length + 6 bytes; tag 62 puts the text at
                        // +6 and takes length + 7. Example: tag 60 with digits 0012 appends 12
                        // trimmed characters and moves the cursor 18 bytes. Non-digit length text
                        // makes Int32.Parse throw. Texts are appended with no separator.
                        case 60: docustring += Encoding.ASCII.GetString(Chunks[ELSAIndex].ToArray(), i + 5, Int32.Parse(Encoding.ASCII.GetString(Chunks[ELSAIndex].ToArray(), i + 1, 4))).Trim(ProtocolConstants.TRIMCHARS); i += Int32.Parse(Encoding.ASCII.GetString(Chunks[ELSAIndex].ToArray(), i + 1, 4)) + 6; break;
                        case 61: docustring += Encoding.ASCII.GetString(Chunks[ELSAIndex].ToArray(), i + 5, Int32.Parse(Encoding.ASCII.GetString(Chunks[ELSAIndex].ToArray(), i + 1, 4))).Trim(ProtocolConstants.TRIMCHARS); i += Int32.Parse(Encoding.ASCII.GetString(Chunks[ELSAIndex].ToArray(), i + 1, 4)) + 6; break;
                        case 62: docustring += Encoding.ASCII.GetString(Chunks[ELSAIndex].ToArray(), i + 6, Int32.Parse(Encoding.ASCII.GetString(Chunks[ELSAIndex].ToArray(), i + 1, 4))).Trim(ProtocolConstants.TRIMCHARS); i += Int32.Parse(Encoding.ASCII.GetString(Chunks[ELSAIndex].ToArray(), i + 1, 4)) + 7; break;
                        case 70:
                        case 71:
                        case 72:
                        case 73:
                        case 74:
                        case 75:
                        case 76:
                        case 77:
                        case 78:
                        case 79:
                        case 80:
                        case 81:
                        case 84:
                        case 85:
                            i += Chunks[ELSAIndex][i + 2] + 4; break;
                        default: i += Chunks[ELSAIndex][i + 1] + 3; break;
                    }
                }

                // Notes are limited to 7700 characters: one warning is added and the extra
                // characters are removed from the end.
                if (docustring.Length > 7700)
                {
                    Warnings.Add(PcConfig.Instance.GetString("warning_docu_truncated"));
                    while (docustring.Length > 7700)
                    {
                        docustring = docustring.Remove(docustring.Length - 1, 1);
                    }
                }

                // Reaching this line means every pass completed without an exception.
                Blob.Notes = docustring;
                return true;
            }
            catch (Exception ex)
            {
                // The message and stack trace go to the trace listeners; nothing added before the
                // failure is removed.
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
                return false;
            }
        }
    }
}
