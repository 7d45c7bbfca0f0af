/*
 * Holds one set of ESPA peripheral settings and converts it to and from a fixed 139-byte parameter
 * body. Parse reads that body into scalar properties, two flag bytes and the four fixed-type
 * entries in Messages; PacketData writes the same fields back in the same order. Both locate
 * entries with Messages.Find by type, so the CYCLIC_TEST, TEST, PRE_ALARM and FAULT entries
 * created by the constructor must stay in the list. ALARM entries are not part of that body; each
 * one is serialized on its own through EspaMessage.Packet. The static Get* lists pair the stored
 * numeric codes with their labels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class ESPA : Periphery
    {
        public override string DisplayNumber => string.Empty;
        public override string DisplayName => "ESPA";

        /// <summary>
        /// True only when none of the seven structure flags (bits 0 to 6 of body byte 6) is set.
        /// </summary>
        public bool StructureEmpty => !StructureAnnounce && !StructureMessage && !StructureCentral && !StructureGroupNumber && !StructureGroupName && !StructureDetectorNumber && !StructureDetectorName;

        /// <summary>
        /// Bit 0 of body byte 0; the other bits of that byte are the enabled flags of the four
        /// fixed-type messages.
        /// </summary>
        public bool UseDefaults { get; set; }

        public bool StructureAnnounce { get; set; }
        public bool StructureMessage { get; set; }
        public bool StructureCentral { get; set; }
        public bool StructureGroupNumber { get; set; }
        public bool StructureGroupName { get; set; }
        public bool StructureDetectorNumber { get; set; }
        public bool StructureDetectorName{ get; set; }
        /// <summary>
        /// Stores a code from GetBaudRates, not a rate in bits per second; the default 3 maps to
        /// "9600".
        /// </summary>
        public int BaudRate { get; set; }
        /// <summary>
        /// Day code from GetDayWeek, 0 = sunday; the default 3 is wednesday. Hour and minute are
        /// raw byte values.
        /// </summary>
        public int CyclicTestDay { get; set; }
        public int CyclicTestHour { get; set; }
        public int CyclicTestMinute { get; set; }
        /// <summary>
        /// Code from GetTechnician (0 to 2); Parity likewise holds a GetParity code.
        /// </summary>
        public int MessagesTechnicianMode { get; set; }
        public int LengthCallNumber { get; set; }
        public int Parity { get; set; }
        public int TimeBetweenCalls { get; set; }
        public int MaxLengthMessage { get; set; }

        /// <summary>
        /// The setter is private, so the list object is fixed for the instance's lifetime, although
        /// its entries can still change. Equals compares entries by position, so their order
        /// matters.
        /// </summary>
        public List<EspaMessage> Messages { get; private set; }


        /// <summary>
        /// Builds six entries: one each of CYCLIC_TEST, TEST, PRE_ALARM and FAULT, plus ALARM
        /// numbers 1 and 2. Arguments follow the order type, enabled, number, repeats, beeptone,
        /// priority, announce, callnumber, so FAULT gets beep tone 1 and priority 3. Each announce
        /// text comes from Singleton&lt;PcConfig&gt;, so that instance must be usable before an
        /// ESPA is built. Because ALARM 1 and 2 have Number ≤ 2, they report Removable as false.
        /// </summary>
        public ESPA() : base(1, 22)
        {
            UseDefaults = false;
            StructureAnnounce = false;
            StructureMessage = false;
            StructureCentral = false;
            StructureGroupNumber = false;
            StructureGroupName = false;
            StructureDetectorNumber = false;
            StructureDetectorName = false;
            BaudRate = 3;
            CyclicTestDay = 3;
            CyclicTestHour = 8;
            CyclicTestMinute = 0;
            MessagesTechnicianMode = 0;
            LengthCallNumber = 4;
            Parity = 0;
            TimeBetweenCalls = 2;
            MaxLengthMessage = 80;
            Messages = new List<EspaMessage>();
            Messages.Add(new EspaMessage(EspaMessageType.CYCLIC_TEST, false, 0, 0, 1, 0, Singleton<PcConfig>.Instance.GetString("cyclic_test"), ""));
            Messages.Add(new EspaMessage(EspaMessageType.TEST, false, 0, 0, 1, 0, Singleton<PcConfig>.Instance.GetString("test"), ""));
            Messages.Add(new EspaMessage(EspaMessageType.PRE_ALARM, false, 0, 0, 0, 1, Singleton<PcConfig>.Instance.GetString("prealarm"), ""));
            Messages.Add(new EspaMessage(EspaMessageType.FAULT, false, 0, 0, 1, 3, Singleton<PcConfig>.Instance.GetString("fault"), ""));
            Messages.Add(new EspaMessage(EspaMessageType.ALARM, false, 1, 0, 0, 1, string.Format("{0} {1}/{2}", Singleton<PcConfig>.Instance.GetString("alarm"), Singleton<PcConfig>.Instance.GetString("token"), Singleton<PcConfig>.Instance.GetString("evacuation_console")), ""));
            Messages.Add(new EspaMessage(EspaMessageType.ALARM, false, 2, 0, 0, 1, Singleton<PcConfig>.Instance.GetString("alarm"), ""));
        }

        /// <summary>
        /// Indexes up to body[138] and reads eight 15-byte text slots, so body needs at least 139
        /// bytes or the List indexer or GetRange throws. A missing fixed-type entry makes Find
        /// return null and the assignment throw.
        /// </summary>
        public override void Parse(List<byte> body)
        {
            UseDefaults = Utils.CheckBit(body[0], 0);
            Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).Enabled = Utils.CheckBit(body[0], 1);
            Messages.Find(m => m.Type == EspaMessageType.TEST).Enabled = Utils.CheckBit(body[0], 2);
            Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Enabled = Utils.CheckBit(body[0], 3);
            Messages.Find(m => m.Type == EspaMessageType.FAULT).Enabled = Utils.CheckBit(body[0], 4);

            // Bytes 1 to 5 are stored as raw codes, with no range check against the Get* lists.
            BaudRate = body[1];
            Parity = body[2];
            TimeBetweenCalls = body[3];
            MessagesTechnicianMode = body[4];
            LengthCallNumber = body[5];

            StructureAnnounce = Utils.CheckBit(body[6], 0);
            StructureMessage = Utils.CheckBit(body[6], 1);
            StructureCentral = Utils.CheckBit(body[6], 2);
            StructureGroupNumber = Utils.CheckBit(body[6], 3);
            StructureGroupName = Utils.CheckBit(body[6], 4);
            StructureDetectorNumber = Utils.CheckBit(body[6], 5);
            StructureDetectorName = Utils.CheckBit(body[6], 6);

            // Bytes 7 to 9 hold the cyclic test time. Bytes 10 to 17 hold beep tones for the two
            // test entries, then beep tone, priority and repeats for PRE_ALARM and FAULT. The test
            // entries carry no priority or repeats here.
            CyclicTestDay = body[7];
            CyclicTestHour = body[8];
            CyclicTestMinute = body[9];
            Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).BeepTone = body[10];
            Messages.Find(m => m.Type == EspaMessageType.TEST).BeepTone = body[11];

            Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).BeepTone = body[12];
            Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Priority = body[13];
            Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Repeats = body[14];
            Messages.Find(m => m.Type == EspaMessageType.FAULT).BeepTone = body[15];
            Messages.Find(m => m.Type == EspaMessageType.FAULT).Priority = body[16];
            Messages.Find(m => m.Type == EspaMessageType.FAULT).Repeats = body[17];

            // Text slots run at 15-byte steps starting at offset 18: cyclic test announce 18–32
            // and call number 33–47, test 48–77, pre-alarm 78–107, fault 108–137. Each slot is
            // decoded as ASCII and trimmed of ProtocolConstants.TRIMCHARS.
            Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).Announce = Encoding.ASCII.GetString(body.GetRange(18, 15).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).CallNumber = Encoding.ASCII.GetString(body.GetRange(33, 15).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            Messages.Find(m => m.Type == EspaMessageType.TEST).Announce = Encoding.ASCII.GetString(body.GetRange(48, 15).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            Messages.Find(m => m.Type == EspaMessageType.TEST).CallNumber = Encoding.ASCII.GetString(body.GetRange(63, 15).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Announce = Encoding.ASCII.GetString(body.GetRange(78, 15).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).CallNumber = Encoding.ASCII.GetString(body.GetRange(93, 15).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            Messages.Find(m => m.Type == EspaMessageType.FAULT).Announce = Encoding.ASCII.GetString(body.GetRange(108, 15).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            Messages.Find(m => m.Type == EspaMessageType.FAULT).CallNumber= Encoding.ASCII.GetString(body.GetRange(123, 15).ToArray()).Trim(ProtocolConstants.TRIMCHARS);

            // The last byte, at offset 18 + 8 × 15 = 138, is the maximum message length.
            MaxLengthMessage = body[138];
        }

        /// <summary>
        /// Returns the lowest Number in 1..24 that no ALARM entry uses. With the two default alarms
        /// (1 and 2) it returns 3. If every number from 1 to 24 is taken, the loop finds nothing
        /// and the initial 1 is returned, even though 1 is in use.
        /// </summary>
        public int GetFirstFreeAlarmMessage()
        {
            int retVal = 1;

            for(int i=1; i <= 24; i++)
            {
                if (!Messages.FindAll(m => m.Type == EspaMessageType.ALARM).Exists(g => g.Number == i))
                {
                    retVal = i;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Mirrors Parse byte for byte: 1 flag byte, 5 settings, 1 structure byte, 3 time bytes, 8
        /// tone/priority/repeat bytes, eight text slots and the length byte. The int casts to byte
        /// keep only the low 8 bits, so a value like 300 is written as 44.
        /// </summary>
        protected override List<byte> PacketData()
        {
            List<byte> retVal = new List<byte>();
            int bit = 0, bit2 = 0;

            // Bit positions match those Parse reads with Utils.CheckBit, so a parse followed by a
            // packet keeps the flags in place.
            bit = Utils.SetBit(bit, 0, UseDefaults);
            bit = Utils.SetBit(bit, 1, Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).Enabled);
            bit = Utils.SetBit(bit, 2, Messages.Find(m => m.Type == EspaMessageType.TEST).Enabled);
            bit = Utils.SetBit(bit, 3, Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Enabled);
            bit = Utils.SetBit(bit, 4, Messages.Find(m => m.Type == EspaMessageType.FAULT).Enabled);
            retVal.Add((byte)bit);

            retVal.Add((byte)BaudRate);
            retVal.Add((byte)Parity);
            retVal.Add((byte)TimeBetweenCalls);
            retVal.Add((byte)MessagesTechnicianMode);
            retVal.Add((byte)LengthCallNumber);

            // Uses a separate accumulator so the structure flags land in their own byte (offset 6)
            // instead of merging with the enable flags.
            bit2 = Utils.SetBit(bit2, 0, StructureAnnounce);
            bit2 = Utils.SetBit(bit2, 1, StructureMessage);
            bit2 = Utils.SetBit(bit2, 2, StructureCentral);
            bit2 = Utils.SetBit(bit2, 3, StructureGroupNumber);
            bit2 = Utils.SetBit(bit2, 4, StructureGroupName);
            bit2 = Utils.SetBit(bit2, 5, StructureDetectorNumber);
            bit2 = Utils.SetBit(bit2, 6, StructureDetectorName);
            retVal.Add((byte)bit2);

            retVal.Add((byte)CyclicTestDay);
            retVal.Add((byte)CyclicTestHour);
            retVal.Add((byte)CyclicTestMinute);
            retVal.Add((byte)Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).BeepTone);
            retVal.Add((byte)Messages.Find(m => m.Type == EspaMessageType.TEST).BeepTone);

            retVal.Add((byte)Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).BeepTone);
            retVal.Add((byte)Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Priority);
            retVal.Add((byte)Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Repeats);
            retVal.Add((byte)Messages.Find(m => m.Type == EspaMessageType.FAULT).BeepTone);
            retVal.Add((byte)Messages.Find(m => m.Type == EspaMessageType.FAULT).Priority);
            retVal.Add((byte)Messages.Find(m => m.Type == EspaMessageType.FAULT).Repeats);

            // Each text is requested from Utils.GetByteListFromString at length 15 with 0x00 fill,
            // the slot width Parse reads back. Slot order must match the offsets Parse uses.
            retVal.AddRange(Utils.GetByteListFromString(Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).Announce, 15, 0x00));
            retVal.AddRange(Utils.GetByteListFromString(Messages.Find(m => m.Type == EspaMessageType.CYCLIC_TEST).CallNumber, 15, 0x00));
            retVal.AddRange(Utils.GetByteListFromString(Messages.Find(m => m.Type == EspaMessageType.TEST).Announce, 15, 0x00));
            retVal.AddRange(Utils.GetByteListFromString(Messages.Find(m => m.Type == EspaMessageType.TEST).CallNumber, 15, 0x00));
            retVal.AddRange(Utils.GetByteListFromString(Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).Announce, 15, 0x00));
            retVal.AddRange(Utils.GetByteListFromString(Messages.Find(m => m.Type == EspaMessageType.PRE_ALARM).CallNumber, 15, 0x00));
            retVal.AddRange(Utils.GetByteListFromString(Messages.Find(m => m.Type == EspaMessageType.FAULT).Announce, 15, 0x00));
            retVal.AddRange(Utils.GetByteListFromString(Messages.Find(m => m.Type == EspaMessageType.FAULT).CallNumber, 15, 0x00));

            retVal.Add((byte)MaxLengthMessage);

            return retVal;
        }

        /// <summary>
        /// The NameValue value is the code stored in BaudRate and sent in body byte 1. The label is
        /// the rate it stands for.
        /// </summary>
        public static List<NameValue<int>> GetBaudRates()
        {
            List<NameValue<int>> retVal = new List<NameValue<int>>();

            retVal.Add(new NameValue<int>(0x00, "1200", false));
            retVal.Add(new NameValue<int>(0x01, "2400", false));
            retVal.Add(new NameValue<int>(0x02, "4800", false));
            retVal.Add(new NameValue<int>(0x03, "9600", false));
            retVal.Add(new NameValue<int>(0x04, "19200", false));
            retVal.Add(new NameValue<int>(0x05, "38400", false));
            retVal.Add(new NameValue<int>(0x06, "57600", false));
            retVal.Add(new NameValue<int>(0x07, "115200", false));

            return retVal;
        }
        /// <summary>
        /// Codes 0 to 2 are the values stored in Parity and sent in body byte 2.
        /// </summary>
        public static List<NameValue<int>> GetParity()
        {
            List<NameValue<int>> retVal = new List<NameValue<int>>();

            retVal.Add(new NameValue<int>(0x00, "none"));
            retVal.Add(new NameValue<int>(0x01, "odd"));
            retVal.Add(new NameValue<int>(0x02, "even"));

            return retVal;
        }
        /// <summary>
        /// Codes 0 to 2 are the values stored in MessagesTechnicianMode and sent in body byte 4.
        /// </summary>
        public static List<NameValue<int>> GetTechnician()
        {
            List<NameValue<int>> retVal = new List<NameValue<int>>();

            retVal.Add(new NameValue<int>(0x00, "do_not_send"));
            retVal.Add(new NameValue<int>(0x01, "to_standard_number"));
            retVal.Add(new NameValue<int>(0x02, "to_test_number"));

            return retVal;
        }
        /// <summary>
        /// Codes 0 to 6 run from sunday to saturday and are stored in CyclicTestDay.
        /// </summary>
        public static List<NameValue<int>> GetDayWeek()
        {
            List<NameValue<int>> retVal = new List<NameValue<int>>();

            retVal.Add(new NameValue<int>(0x00, "sunday"));
            retVal.Add(new NameValue<int>(0x01, "monday"));
            retVal.Add(new NameValue<int>(0x02, "tuesday"));
            retVal.Add(new NameValue<int>(0x03, "wednesday"));
            retVal.Add(new NameValue<int>(0x04, "thursday"));
            retVal.Add(new NameValue<int>(0x05, "friday"));
            retVal.Add(new NameValue<int>(0x06, "saturday"));

            return retVal;
        }

        /// <summary>
        /// Compares every scalar setting and then the message lists index by index with
        /// EspaMessage.Equals. The same entries in a different order compare as unequal. State held
        /// by the Periphery base is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            ESPA esp = obj as ESPA;
            if (esp == null)
                return false;

            if (UseDefaults != esp.UseDefaults) 
                return false;            
            if (BaudRate != esp.BaudRate) 
                return false;
            if (Parity != esp.Parity) 
                return false;
            if (TimeBetweenCalls != esp.TimeBetweenCalls) 
                return false;
            if (MessagesTechnicianMode != esp.MessagesTechnicianMode) 
                return false;
            if (LengthCallNumber != esp.LengthCallNumber) 
                return false;

            if (StructureAnnounce != esp.StructureAnnounce) 
                return false;
            if (StructureMessage != esp.StructureMessage) 
                return false;
            if (StructureCentral != esp.StructureCentral) 
                return false;
            if (StructureGroupNumber != esp.StructureGroupNumber) 
                return false;
            if (StructureGroupName != esp.StructureGroupName) 
                return false;
            if (StructureDetectorNumber != esp.StructureDetectorNumber) 
                return false;
            if (StructureDetectorName != esp.StructureDetectorName) 
                return false;

            if (CyclicTestDay != esp.CyclicTestDay) 
                return false;
            if (CyclicTestHour != esp.CyclicTestHour) 
                return false;
            if (CyclicTestMinute != esp.CyclicTestMinute) 
                return false;

            if (MaxLengthMessage != esp.MaxLengthMessage) 
                return false;

            if (esp.Messages.Count != Messages.Count) 
                return false;
            for (int i = 0; i < esp.Messages.Count; i++)
            {
                if (!esp.Messages[i].Equals(Messages[i]))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// One ESPA message entry. The fixed types are filled by ESPA.Parse. ALARM entries are
    /// numbered, and each one serializes itself through Packet.
    /// </summary>
    [Serializable]
    public class EspaMessage
    {
        public EspaMessageType Type { get; private set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Only ALARM entries numbered above 2 qualify, so the fixed-type entries and the two
        /// default alarms (1 and 2) report false.
        /// </summary>
        public bool Removable => Number > 2 && Type == EspaMessageType.ALARM;
        public int BeepTone { get; set; }
        public int Number { get; set; }
        public int Priority { get; set; }
        public int Repeats { get; set; }
        public string Announce { get; set; }
        public string CallNumber { get; set; }
        /// <summary>
        /// Label built on each read from PcConfig strings. ALARM 1 gets the combined
        /// alarm/token/evacuation_console label; any other alarm shows Number - 1 in brackets, so
        /// Number 3 gives "… [2]".
        /// </summary>
        public string Name
        {
            get
            {
                string retVal = string.Empty;
                switch (Type)
                {
                    case EspaMessageType.CYCLIC_TEST:
                        retVal = Singleton<PcConfig>.Instance.GetString("cyclic_test");
                        break;
                    case EspaMessageType.TEST:
                        retVal = Singleton<PcConfig>.Instance.GetString("test");
                        break;
                    case EspaMessageType.PRE_ALARM:
                        retVal = Singleton<PcConfig>.Instance.GetString("prealarm");
                        break;
                    case EspaMessageType.FAULT:
                        retVal = Singleton<PcConfig>.Instance.GetString("fault");
                        break;
                    case EspaMessageType.ALARM:
                        if (Number == 1)
                            retVal = string.Format("{0} {1}/{2}", Singleton<PcConfig>.Instance.GetString("alarm"), Singleton<PcConfig>.Instance.GetString("token"), Singleton<PcConfig>.Instance.GetString("evacuation_console"));
                        else retVal = string.Format("{0} [{1}]", Singleton<PcConfig>.Instance.GetString("alarm"), Number - 1);
                        break;
                }
                return retVal;
            }
        }
        /// <summary>
        /// Defaults to an enabled ALARM entry with Number 0, priority 1, repeats 0, beep tone 0 and
        /// empty texts.
        /// </summary>
        public EspaMessage()
        {
            Enabled = true;
            Repeats = 0;
            BeepTone = 0;
            Priority = 1;
            Number = 0;
            Announce = string.Empty;
            CallNumber = string.Empty;
            Type = EspaMessageType.ALARM;
        }

        /// <summary>
        /// this() runs first, then every field is overwritten. Type has a private setter, so this
        /// constructor is the only way to set a type other than ALARM.
        /// </summary>
        public EspaMessage(EspaMessageType type, bool enabled, int number, int repeats, int beeptone, int priority, string announce, string callnumber) : this()
        {
            Type = type;
            Enabled = enabled;
            Number = number;
            Repeats = repeats;
            BeepTone = beeptone;
            Priority = priority;
            Announce = announce;
            CallNumber = callnumber;
        }

        /// <summary>
        /// Layout: Number, an enabled byte (1 or 0), the 15-byte announce and call number slots,
        /// then beep tone, priority and repeats. This order differs from the constructor's argument
        /// order (repeats, beeptone, priority). Values above 255 are cut to their low byte.
        /// </summary>
        public List<byte> Packet()
        {
            List<byte> retVal = new List<byte>();

            retVal.Add((byte)Number);
            retVal.Add((byte)(Enabled ? 1 : 0));
            retVal.AddRange(Utils.GetByteListFromString(Announce, 15, 0x00));
            retVal.AddRange(Utils.GetByteListFromString(CallNumber, 15, 0x00));
            retVal.Add((byte)BeepTone);
            retVal.Add((byte)Priority);
            retVal.Add((byte)Repeats);

            return retVal;
        }

        /// <summary>
        /// Compares all eight stored values. Name and Removable are derived from Type and Number,
        /// so they need no separate check.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            EspaMessage msg = obj as EspaMessage;
            if (msg == null)
                return false;

            if (Type != msg.Type)
                return false;
            if (Number != msg.Number)
                return false;
            if (Enabled != msg.Enabled)
                return false;
            if (Announce != msg.Announce)
                return false;
            if (CallNumber != msg.CallNumber)
                return false;
            if (BeepTone != msg.BeepTone)
                return false;
            if (Priority != msg.Priority)
                return false;
            if (Repeats != msg.Repeats)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
