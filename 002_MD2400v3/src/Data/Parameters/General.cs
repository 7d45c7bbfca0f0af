/*
 * Holds the panel-wide settings: names, option flags, the evacuation switch time, up to ten users,
 * the list of connected periphery, and the alarm messages of an ESPA periphery. Parse and Packet
 * share one fixed byte layout in opposite directions, and ParsePeriphery/PacketPeriphery and
 * ParseEspaMessages/PacketEspaGroup do the same for multi-record packets split into counted
 * chunks. Reset, called by the constructor, sets the defaults and gives Periphery and Users new
 * empty lists. The Parse methods append to those lists without clearing them, so Reset must run
 * before a fresh load. SetPeriphery and setEAM keep Periphery unique and sorted, and Equals
 * depends on that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.Json;
using MisaVia;
using MisaVia.Protocol;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class General
    {
        public string CentralName { get; set; }

        public string ProjectName { get; set; }

        public string SerialNumber { get; set; }

        public bool AutomaticReset { get; set; }

        public bool Backbeep { get; set; }

        public bool SwitchEvacuationDirect { get; set; }

        public bool WinterSummer { get; set; }

        public bool AdvancedSwitchoverOnlyDelay { get; set; }

        public bool AdvancedSirenesStartStop { get; set; }

        public bool AdvancedSirenesOutServiceEvacSirenes { get; set; }

        public bool AdvancedSirenesOutServiceEvacSilenceReset { get; set; }

        public bool AdvancedEvacGeneralAlarmEvacKey { get; set; }

        public bool AdvancedEvacGeneralAlarmEvacDetector { get; set; }

        public bool AdvancedLogbookTechnician { get; set; }

        public int Control { get; set; }

        public int EvacuationReaction { get; set; }

        public int SwitchEvacuationHour { get; set; }

        public int SwitchEvacuationMinute { get; set; }

        /// <summary>
        /// Sorted by Group, then Address, when items are added through setEAM or SetPeriphery.
        /// ParsePeriphery appends in packet order without sorting or duplicate checks, and Equals
        /// compares this list position by position.
        /// </summary>
        public List<Periphery> Periphery { get; private set; }

        /// <summary>
        /// Parse appends here without clearing, so parsing twice without Reset duplicates users.
        /// </summary>
        public List<User> Users { get; private set; }

        public General()
        {
            Reset();
        }

        /// <summary>
        /// Reads fixed offsets of the body and leaves bytes 0 to 2 unread: 3 to 22 central name, 23
        /// to 54 project name, 55 and 56 Control, 57 flag byte, 58 and 59 advanced word, 60
        /// direct-evacuation flag, 61 hour, 62 minute, 63 reaction, then ten 27-byte user records
        /// from 64. The body needs at least 334 bytes, or GetRange and the indexer throw.
        /// </summary>
        public void Parse(IoPacket packet)
        {
            CentralName = Encoding.ASCII.GetString(packet.Body.GetRange(3, 20).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            ProjectName = Encoding.ASCII.GetString(packet.Body.GetRange(23, 32).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            // Two bytes combined by Utils.MergeValue; Packet writes them back with
            // Utils.SplitValue, so the two helpers must keep the same byte order.
            Control = Utils.MergeValue(packet.Body[55], packet.Body[56]);
            Backbeep = Utils.CheckBit(packet.Body[57], 0);
            WinterSummer = Utils.CheckBit(packet.Body[57], 1);
            AutomaticReset = Utils.CheckBit(packet.Body[57], 2);

            // Only bits 0 to 6 of this word are used; the other bits are dropped and Packet writes
            // them as zero.
            int advancedParameters = Utils.MergeValue(packet.Body[58], packet.Body[59]);
            AdvancedSwitchoverOnlyDelay = Utils.CheckBit(advancedParameters, 0);
            AdvancedSirenesStartStop = Utils.CheckBit(advancedParameters, 1);
            AdvancedSirenesOutServiceEvacSirenes = Utils.CheckBit(advancedParameters, 2);
            AdvancedSirenesOutServiceEvacSilenceReset = Utils.CheckBit(advancedParameters, 3);
            AdvancedEvacGeneralAlarmEvacKey = Utils.CheckBit(advancedParameters, 4);
            AdvancedEvacGeneralAlarmEvacDetector = Utils.CheckBit(advancedParameters, 5);
            AdvancedLogbookTechnician = Utils.CheckBit(advancedParameters, 6);

            SwitchEvacuationDirect = Utils.CheckBit(packet.Body[60], 0);
            SwitchEvacuationHour = packet.Body[61];
            SwitchEvacuationMinute = packet.Body[62];
            EvacuationReaction = packet.Body[63];

            // Each record is 20 name bytes, 6 code bytes and one rights byte. For user 2 the
            // record starts at 64 + 54 = 118: name 118 to 137, code 138 to 143, rights at 144. A
            // slot whose rights byte is 0 is skipped, so later users move down to fill the gaps in
            // the list.
            for (short user = 0; user < 10; user++)
            {
                if (packet.Body[(64 + (user * 27)) + 20 + 6] > 0)
                    Users.Add(new User(Encoding.ASCII.GetString(packet.Body.GetRange(64 + (user * 27), 20).ToArray()).Trim(ProtocolConstants.TRIMCHARS), Encoding.ASCII.GetString(packet.Body.GetRange((64 + (user * 27)) + 20, 6).ToArray()).Trim(ProtocolConstants.TRIMCHARS), packet.Body[(64 + (user * 27)) + 20 + 6]));
            }
        }

        /// <summary>
        /// Body byte 3 gives the record count, and each record is 257 bytes. For record i = 1,
        /// bytes 262 and 263 pick the periphery, 264 holds its general options and 265 to 517 are
        /// its 253-byte body. The byte before each record (4 + i * 257) is not read.
        /// </summary>
        public void ParsePeriphery(IoPacket packet)
        {
            for (int i = 0; i < packet.Body[3]; i++)
            {
                // The instance comes from the shared PcConfig singleton, so that object is the one
                // modified and added below. Records it does not recognise (null) are skipped
                // entirely.
                Periphery? periphery = Singleton<PcConfig>.Instance.GetPeriphery(packet.Body[5 + (i * 257)], packet.Body[6 + (i * 257)]);
                if (periphery != null)
                {
                    periphery.ParseGeneralOptions(packet.Body[7 + (i * 257)]);
                    // Only groups 16, 17, 20 and 22 get their 253-byte body parsed. Every other
                    // group, listed or not, keeps just the general options.
                    switch (periphery.Group)
                    {
                        case 17:
                            periphery.Parse(packet.Body.GetRange((8 + (i * 257)), 253));
                            break;

                        case 16:
                            periphery.Parse(packet.Body.GetRange((8 + (i * 257)), 253));
                            break;

                        case 20:
                            periphery.Parse(packet.Body.GetRange((8 + (i * 257)), 253));
                            break;

                        case 22:    //espa
                            periphery.Parse(packet.Body.GetRange((8 + (i * 257)), 253));
                            break;

                        case 9:
                            break;

                        case 10:
                            break;

                        case 11:
                            break;

                        case 12:
                            break;

                        case 13:
                            break;

                        case 14:
                            break;

                        case 15:
                            break;

                        case 23:
                            break;
                    }
                    this.Periphery.Add(periphery);
                }
            }
        }
        /// <summary>
        /// Acts only when the first group-22 periphery is an ESPA, and otherwise leaves everything
        /// unchanged. Byte 3 is the record count and each record is 35 bytes. For i = 1 it spans 39
        /// to 73: flag at 40 (true only when exactly 1), two 15-character texts at 41 and 56, and
        /// single bytes at 71, 72 and 73.
        /// </summary>
        public void ParseEspaMessages(IoPacket packet)
        {
            Periphery? periphery = this.Periphery.FirstOrDefault(p => p.Group == 22);
            if (periphery is ESPA)
            {
                ESPA esp = periphery as ESPA;
                for (int i = 0; i < packet.Body[3]; i++)
                {
                    EspaMessage message = new EspaMessage(EspaMessageType.ALARM,packet.Body[5 + i*35] == 1,packet.Body[4 + i * 35],packet.Body[38 + i*35],packet.Body[36 + i*35], packet.Body[37 + i*35], Encoding.ASCII.GetString( packet.Body.GetRange(6 + i * 35,15).ToArray()).Trim(ProtocolConstants.TRIMCHARS), Encoding.ASCII.GetString( packet.Body.GetRange(21 + i * 35,15).ToArray()).Trim(ProtocolConstants.TRIMCHARS));
                    // An existing ALARM message with the same Number is removed and the new one
                    // appended at the end. A re-sent message therefore replaces the old one but
                    // moves to the back of the list.
                    EspaMessage? m1 = esp.Messages.FirstOrDefault(m => m.Type == EspaMessageType.ALARM && m.Number == message.Number);
                    if (m1 != null)
                        esp.Messages.Remove(m1);
                    esp.Messages.Add(message);
                }
            }
        }

        /// <summary>
        /// EvacuationReaction 2 is the only non-zero numeric default. Fresh lists are created
        /// rather than cleared, so callers holding the old Periphery or Users lists keep their old
        /// contents.
        /// </summary>
        public void Reset()
        {
            Backbeep = false;
            WinterSummer = false;
            AutomaticReset = false;
            SwitchEvacuationDirect = false;
            AdvancedSwitchoverOnlyDelay = false;
            AdvancedSirenesStartStop = false;
            AdvancedSirenesOutServiceEvacSirenes = false;
            AdvancedSirenesOutServiceEvacSilenceReset = false;
            AdvancedEvacGeneralAlarmEvacKey = false;
            AdvancedEvacGeneralAlarmEvacDetector = false;
            AdvancedLogbookTechnician = false;
            Control = 0;
            SwitchEvacuationHour = 0;
            SwitchEvacuationMinute = 0;
            EvacuationReaction = 2;

            ProjectName = "project";
            CentralName = "MD2400";
            SerialNumber = string.Empty;

            Periphery = new List<Periphery>();
            Users = new List<User>();
            Periphery.Clear();
            Users.Clear();
        }

        /// <summary>
        /// An EAM is group 0 with the given number as its address. Adding an address that is
        /// already present does nothing. Removal drops every match and leaves the order intact, so
        /// no re-sort is needed.
        /// </summary>
        public void setEAM(int number, bool add)
        {
            if (add)
            {
                if (!Periphery.Exists(item => (item.Address == number) && (item.Group == 0)))
                {
                    Periphery.Add(new EAM(number));
                    SortPeriphery();
                }
            }
            else
            {
                Periphery.RemoveAll(item => (item.Address == number) && (item.Group == 0));
            }
        }

        /// <summary>
        /// Identity is the Group and Address pair, not the object reference. Adding a different
        /// object with a pair already present is ignored, and removal matches any item with the
        /// passed object's pair.
        /// </summary>
        public void SetPeriphery(Periphery periphery, bool add)
        {
            if (add)
            {
                if (!Periphery.Exists(p => (p.Group == periphery.Group) && (p.Address == periphery.Address)))
                {
                    Periphery.Add(periphery);
                    SortPeriphery();
                }
            }
            else
            {
                Periphery.RemoveAll(p => (p.Group == periphery.Group) && (p.Address == periphery.Address));
            }
        }

        public bool CheckPeriphery(int group, int address)
        {
            return Periphery.Exists(p => (p.Group == group) && (p.Address == address));
        }

        /// <summary>
        /// The advanced flags and the periphery are not exported. The time is zero-padded, so hour
        /// 7 and minute 5 become "07:05". The users entry is a deferred LINQ sequence that is
        /// evaluated only when it is enumerated.
        /// </summary>
        public Dictionary<string, object> Json()
        {
            return new Dictionary<string, object>
            {
                { "central_name", CentralName },
                { "serial_number", SerialNumber },
                { "project_name", ProjectName },
                { "control", Control },
                { "backbeep", Backbeep },
                { "winter_summer", WinterSummer },
                { "automatic_reset_fault", AutomaticReset },
                { "users", Users.Select(u => u.Json()) },
                { "evacuation_direct", SwitchEvacuationDirect },
                { "evacuation_direct_time", string.Format("{0:00}:{1:00}",SwitchEvacuationHour,SwitchEvacuationMinute) },
                { "evacuation_reaction", EvacuationReaction }
            };
        }

        /// <summary>
        /// Writes the fields in the same order Parse reads them, beginning at Parse's offset 3.
        /// SerialNumber is not written, and the leading bytes Parse skips are left for the caller
        /// to add.
        /// </summary>
        public List<byte> Packet()
        {
            List<byte> buff = new List<byte>();
            buff.AddRange(Utils.GetByteListFromString(CentralName, 20));
            buff.AddRange(Utils.GetByteListFromString(ProjectName, 32));
            buff.AddRange(Utils.SplitValue(Control));

            int value = 0;
            value = Utils.SetBit(value, 0, Backbeep);
            value = Utils.SetBit(value, 1, WinterSummer);
            value = Utils.SetBit(value, 2, AutomaticReset);
            // Bits 0 to 2 map to Backbeep, WinterSummer and AutomaticReset, matching Parse on body
            // byte 57.
            buff.Add((byte)value);

            value = 0;
            value = Utils.SetBit(value, 0, AdvancedSwitchoverOnlyDelay);
            value = Utils.SetBit(value, 1, AdvancedSirenesStartStop);
            value = Utils.SetBit(value, 2, AdvancedSirenesOutServiceEvacSirenes);
            value = Utils.SetBit(value, 3, AdvancedSirenesOutServiceEvacSilenceReset);
            value = Utils.SetBit(value, 4, AdvancedEvacGeneralAlarmEvacKey);
            value = Utils.SetBit(value, 5, AdvancedEvacGeneralAlarmEvacDetector);
            value = Utils.SetBit(value, 6, AdvancedLogbookTechnician);
            buff.AddRange(Utils.SplitValue(value));

            // Written as 0 or 1, and Parse tests only bit 0. The byte casts that follow keep only
            // the low 8 bits, so values above 255 wrap.
            buff.Add(SwitchEvacuationDirect ? (byte)1 : (byte)0);
            buff.Add((byte)SwitchEvacuationHour);
            buff.Add((byte)SwitchEvacuationMinute);
            buff.Add((byte)EvacuationReaction);
            // Exactly ten slots are always written. Users beyond the tenth are dropped, and
            // missing slots get empty strings and rights 0, which Parse then skips.
            for (int i = 0; i < 10; i++)
            {
                if (i < Users.Count)
                {
                    buff.AddRange(Utils.GetByteListFromString(Users[i].Name, 20));
                    buff.AddRange(Utils.GetByteListFromString(Users[i].Code, 6));
                    buff.Add((byte)Users[i].Rights);
                } else
                {
                    buff.AddRange(Utils.GetByteListFromString(string.Empty, 20));
                    buff.AddRange(Utils.GetByteListFromString(string.Empty, 6));
                    buff.Add(0);
                }
            }
            return buff;
        }

        /// <summary>
        /// Groups up to three periphery records per chunk and puts the record count in front of
        /// each chunk. With 7 items, the counter flushes at i = 2 and i = 5 with prefix 3, and at
        /// the last item with prefix 1, giving chunks of 3, 3 and 1. An empty list yields no
        /// chunks.
        /// </summary>
        public List<List<byte>> PacketPeriphery()
        {
            int period_counter = 0;
            List<List<byte>> buffs = new List<List<byte>>();
            List<byte> buff = new List<byte>();
            for (int i = 0; i < Periphery.Count; i++)
            {
                // The index passed is the position in the whole list, not within the chunk.
                buff.AddRange(Periphery[i].Packet(i));
                if ((period_counter < 2) && (i < Periphery.Count - 1))
                    period_counter++;
                else
                {
                    buff.Insert(0, (byte)(period_counter + 1));
                    buffs.Add(new List<byte>(buff));
                    buff.Clear();
                    period_counter = 0;
                }
            }
            return buffs;
        }

        /// <summary>
        /// Sends only the ALARM messages of the first group-22 periphery, up to 24 per chunk, each
        /// chunk prefixed with its count. Thirty messages give chunks of 24 and 6. Without a
        /// group-22 periphery the result is empty.
        /// </summary>
        public List<List<byte>> PacketEspaGroup()
        {
            int messages_counter = 0;
            List<List<byte>> buffs = new List<List<byte>>();
            List<byte> buff = new List<byte>();
            if (this.Periphery.Exists(p => p.Group == 22))
            {
                List<EspaMessage> messages = (this.Periphery.FirstOrDefault(p => p.Group == 22) as  ESPA).Messages.FindAll(m => m.Type == EspaMessageType.ALARM);
                for (int i = 0; i < messages.Count; i++)
                {
                    buff.AddRange(messages[i].Packet());
                    if ((messages_counter < 23) && (i < messages.Count - 1))
                        messages_counter++;
                    else
                    {
                        buff.Insert(0, (byte)(messages_counter + 1));
                        buffs.Add(new List<byte>(buff));
                        buff.Clear();
                        messages_counter = 0;
                    }
                }
            }
            return buffs;
        }

        /// <summary>
        /// SerialNumber is not compared. Periphery must match position by position on Group and
        /// Address only, so the same set in a different order is unequal. Users are matched by
        /// name, code and rights regardless of order.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            General? param = obj as General;
            if (param == null)
                return false;
            if (param.Backbeep != Backbeep)
                return false;
            if (param.WinterSummer != WinterSummer)
                return false;
            if (param.AutomaticReset != AutomaticReset)
                return false;
            if (param.SwitchEvacuationDirect != SwitchEvacuationDirect)
                return false;
            if (param.Control != Control)
                return false;
            if (param.AdvancedLogbookTechnician != AdvancedLogbookTechnician)
                return false;
            if (param.AdvancedSwitchoverOnlyDelay != AdvancedSwitchoverOnlyDelay)
                return false;
            if (param.AdvancedSirenesStartStop != AdvancedSirenesStartStop)
                return false;
            if (param.AdvancedSirenesOutServiceEvacSirenes != AdvancedSirenesOutServiceEvacSirenes)
                return false;
            if (param.AdvancedSirenesOutServiceEvacSilenceReset != AdvancedSirenesOutServiceEvacSilenceReset)
                return false;
            if (param.AdvancedEvacGeneralAlarmEvacKey != AdvancedEvacGeneralAlarmEvacKey)
                return false;
            if (param.AdvancedEvacGeneralAlarmEvacDetector != AdvancedEvacGeneralAlarmEvacDetector)
                return false;
            if (param.SwitchEvacuationHour != SwitchEvacuationHour)
                return false;
            if (param.SwitchEvacuationMinute != SwitchEvacuationMinute)
                return false;
            if (param.EvacuationReaction != EvacuationReaction)
                return false;
            if ((param.ProjectName != ProjectName) || (param.CentralName != CentralName))
                return false;

            if (param.Periphery.Count != Periphery.Count)
                return false;
            for (int i = 0; i < param.Periphery.Count; i++)
            {
                if ((param.Periphery[i].Group != Periphery[i].Group) || (param.Periphery[i].Address != Periphery[i].Address))
                    return false;
            }

            if (param.Users.Count != Users.Count)
                return false;
            for (int i = 0; i < param.Users.Count; i++)
            {
                if (!param.Users.Exists(u => (u.Name == Users[i].Name) && (u.Code == Users[i].Code) && (u.Rights == Users[i].Rights)))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Orders ascending by Group, then by Address. For example, (1,5), (0,3), (1,2) becomes
        /// (0,3), (1,2), (1,5).
        /// </summary>
        void SortPeriphery()
        {
            Periphery.Sort(delegate (Periphery x, Periphery y)
            {
                int result = x.Group.CompareTo(y.Group);
                return result == 0 ? x.Address.CompareTo(y.Address) : result;
            });
        }
    }
}
