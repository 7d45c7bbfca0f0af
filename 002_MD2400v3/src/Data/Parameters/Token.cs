/*
 * Holds a token configuration block and converts it to and from packet bytes. Parse reads an
 * options byte, a MaxCentrals byte, five configurations each merged from eight nibble bytes, and a
 * 32-byte order array from fixed body offsets; Packet writes the same fields in the same order.
 * The options int packs Enabled, CentralNumber and TokenNew as bits. The Old* properties read and
 * write fixed bytes and bits inside the order array, the same array GetOrder and Packet use.
 * Reset, also called by the constructor, creates the configuration objects and order array that
 * the other members index into.
 */
using MisaVia.Protocol;
using System;
using System.Collections.Generic;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class Token
    {
        /// <summary>
        /// Bit 0 is Enabled, bits 1–5 CentralNumber, bit 6 TokenNew; Parse fills it from one byte
        /// and Packet writes it back as one byte.
        /// </summary>
        private int options;
        /// <summary>
        /// Always 32 bytes after Reset; Parse overwrites the contents in place, and the Old*
        /// properties address its first ten bytes.
        /// </summary>
        private byte[] orderbytes;

        #region Config
        public TokenConfiguration AlarmConfig { get; set; }
        public TokenConfiguration EvacDelayedConfig { get; set; }
        public TokenConfiguration FaultConfig { get; set; }
        public TokenConfiguration OutServiceTestConfig { get; set; }
        public TokenConfiguration SilenceResetConfig { get; set; }
        public int MaxCentrals { get; set; }
        public bool Enabled
        {
            get => Utils.CheckBit(options, 0);
            set => options = Utils.SetBit(options, 0, value);
        }
        public bool TokenNew
        {
            get => Utils.CheckBit(options, 6);
            set => options = Utils.SetBit(options, 6, value);
        }
        public int CentralNumber
        {
            // Example: options 0x4B gives (0x4B >> 1) & 0x1F = 5, with Enabled and TokenNew also
            // set; the result ranges from 0 to 31.
            get => (options >> 1) & 0x1F;
            set
            {
                // Only bits 1 to 5 change, so Enabled (bit 0) and TokenNew (bit 6) keep their values.
                options = (options & ~0x3E) | (value << 1);
            }
        }
        #endregion
        #region Old config bytes
        /// <summary>
        /// These flags live in bits 0–6 of order byte 0 and bits 0–4 of order byte 1; because these
        /// are also order bytes, setting a flag changes what GetOrder and Packet return.
        /// </summary>
        public bool OldBroadcastAlarmFault
        {
            get => Utils.CheckBit(orderbytes[0], 0);
            set => orderbytes[0] = (byte)Utils.SetBit(orderbytes[0], 0, value);
        }
        public bool OldBroadcastSilenceReset
        {
            get => Utils.CheckBit(orderbytes[0], 1);
            set => orderbytes[0] = (byte)Utils.SetBit(orderbytes[0], 1, value);
        }
        public bool OldBroadcastOutServiceTest
        {
            get => Utils.CheckBit(orderbytes[0], 2);
            set => orderbytes[0] = (byte)Utils.SetBit(orderbytes[0], 2, value);
        }
        public bool OldBroadcastEvacDelayed
        {
            get => Utils.CheckBit(orderbytes[0], 3);
            set => orderbytes[0] = (byte)Utils.SetBit(orderbytes[0], 3, value);
        }
        public bool OldSendAlarm
        {
            get => Utils.CheckBit(orderbytes[0], 4);
            set => orderbytes[0] = (byte)Utils.SetBit(orderbytes[0], 4, value);
        }
        public bool OldSendFault
        {
            get => Utils.CheckBit(orderbytes[0], 5);
            set => orderbytes[0] = (byte)Utils.SetBit(orderbytes[0], 5, value);
        }
        public bool OldSendSilenceReset1
        {
            get => Utils.CheckBit(orderbytes[0], 6);
            set => orderbytes[0] = (byte)Utils.SetBit(orderbytes[0], 6, value);
        }
        public bool OldSendSilenceReset2
        {
            get => Utils.CheckBit(orderbytes[1], 0);
            set => orderbytes[1] = (byte)Utils.SetBit(orderbytes[1], 0, value);
        }
        public bool OldSendOutServiceTest1
        {
            get => Utils.CheckBit(orderbytes[1], 1);
            set => orderbytes[1] = (byte)Utils.SetBit(orderbytes[1], 1, value);
        }
        public bool OldSendOutServiceTest2
        {
            get => Utils.CheckBit(orderbytes[1], 2);
            set => orderbytes[1] = (byte)Utils.SetBit(orderbytes[1], 2, value);
        }
        public bool OldSendEvacDelayed1
        {
            get => Utils.CheckBit(orderbytes[1], 3);
            set => orderbytes[1] = (byte)Utils.SetBit(orderbytes[1], 3, value);
        }
        public bool OldSendEvacDelayed2
        {
            get => Utils.CheckBit(orderbytes[1], 4);
            set => orderbytes[1] = (byte)Utils.SetBit(orderbytes[1], 4, value);
        }
        /// <summary>
        /// Order bytes 2 to 9 as plain values; the cast keeps only the low 8 bits, so 300 is stored
        /// as 44.
        /// </summary>
        public int OldAlarm { get => orderbytes[2]; set => orderbytes[2] = (byte)value; }
        public int OldFault { get => orderbytes[3]; set => orderbytes[3] = (byte)value; }
        public int OldSilenceReset1 { get => orderbytes[4]; set => orderbytes[4] = (byte)value; }
        public int OldSilenceReset2 { get => orderbytes[5]; set => orderbytes[5] = (byte)value; }
        public int OldOutServiceTest1 { get => orderbytes[6]; set => orderbytes[6] = (byte)value; }
        public int OldOutServiceTest2 { get => orderbytes[7]; set => orderbytes[7] = (byte)value; }
        public int OldEvacDelayed1 { get => orderbytes[8]; set => orderbytes[8] = (byte)value; }
        public int OldEvacDelayed2 { get => orderbytes[9]; set => orderbytes[9] = (byte)value; }
        #endregion

        public Token()
        {
            Reset();
        }
        /// <summary>
        /// Needs Body to hold at least 77 bytes, indices 3 to 76, and the first three are not read.
        /// Config values go into the existing configuration objects, so references taken before a
        /// parse do see the new values.
        /// </summary>
        public void Parse(IoPacket packet)
        {
            // Replaced wholesale, so Enabled, CentralNumber and TokenNew all come from this one
            // byte.
            options = packet.Body[3];
            MaxCentrals = packet.Body[4];
            // Eight bytes per configuration: alarm 5–12, fault 13–20, silence/reset 21–28, out of
            // service/test 29–36, evacuation delayed 37–44.
            AlarmConfig.Config = Utils.MergeNibblesToInt(
                        packet.Body[5], packet.Body[6], packet.Body[7], packet.Body[8],
                        packet.Body[9], packet.Body[10], packet.Body[11], packet.Body[12]);
            FaultConfig.Config = Utils.MergeNibblesToInt(
                        packet.Body[13], packet.Body[14], packet.Body[15], packet.Body[16],
                        packet.Body[17], packet.Body[18], packet.Body[19], packet.Body[20]);
            SilenceResetConfig.Config = Utils.MergeNibblesToInt(
                        packet.Body[21], packet.Body[22], packet.Body[23], packet.Body[24],
                        packet.Body[25], packet.Body[26], packet.Body[27], packet.Body[28]);
            OutServiceTestConfig.Config = Utils.MergeNibblesToInt(
                        packet.Body[29], packet.Body[30], packet.Body[31], packet.Body[32],
                        packet.Body[33], packet.Body[34], packet.Body[35], packet.Body[36]);
            EvacDelayedConfig.Config = Utils.MergeNibblesToInt(
                        packet.Body[37], packet.Body[38], packet.Body[39], packet.Body[40],
                        packet.Body[41], packet.Body[42], packet.Body[43], packet.Body[44]);
            // Order bytes come from body bytes 45–76.
            for (int i = 0; i < 32; i++)
                orderbytes[i] = packet.Body[45 + i];
        }

        /// <summary>
        /// Enabled and CentralNumber go to 0. New configuration
        /// objects replace the old ones, so references taken earlier no longer follow this token.
        /// </summary>
        public void Reset()
        {
            // Only bits 0 to 5 of options are cleared, so TokenNew keeps its value, and
            // MaxCentrals is left unchanged.
            Enabled = false;
            CentralNumber = 0;
            AlarmConfig = new TokenConfiguration("alarm");
            FaultConfig = new TokenConfiguration("fault");
            SilenceResetConfig = new TokenConfiguration("silence_reset");
            OutServiceTestConfig = new TokenConfiguration("service_test");
            EvacDelayedConfig = new TokenConfiguration("evacuation_delayed");
            orderbytes = new byte[32];
            for (int i = 0; i < 32; i++)
                orderbytes[i] = 0;
        }
        /// <summary>
        /// Field order matches Parse from Body[3] on: options, MaxCentrals, the alarm, fault,
        /// silence/reset, out-of-service/test and evacuation-delayed configurations, then the 32
        /// order bytes; the first three body bytes are not produced here.
        /// </summary>
        public List<byte> Packet()
        {
            var packet = new List<byte>();
            // The cast keeps only the low 8 bits of options.
            packet.Add((byte)options);
            packet.Add((byte)MaxCentrals);
            packet.AddRange(Utils.SplitIntNibbles(AlarmConfig.Config));
            packet.AddRange(Utils.SplitIntNibbles(FaultConfig.Config));
            packet.AddRange(Utils.SplitIntNibbles(SilenceResetConfig.Config));
            packet.AddRange(Utils.SplitIntNibbles(OutServiceTestConfig.Config));
            packet.AddRange(Utils.SplitIntNibbles(EvacDelayedConfig.Config));
            for (int i = 0; i < 32; i++)
                packet.Add(orderbytes[i]);
            return packet;
        }
        /// <summary>
        /// Leaves out every byte equal to 0x20 and keeps the rest in array order, zeros included;
        /// order bytes 3, 0x20, 1 with the remaining 29 all 0x20 give the list 3, 1.
        /// </summary>
        public List<byte> GetOrder()
        {
            var ret = new List<byte>();
            for (int i = 0; i < 32; i++)
                if (orderbytes[i] != 0x20)
                    ret.Add(orderbytes[i]);
            return ret;
        }
        /// <summary>
        /// Only central_number and enabled are exported; configurations, order bytes and
        /// MaxCentrals are not.
        /// </summary>
        public Dictionary<string, object> Json()
        {
            var ret = new Dictionary<string, object>();
            ret.Add("central_number", CentralNumber);
            ret.Add("enabled", Enabled);
            return ret;
        }
        #region Overridden members
        /// <summary>
        /// Compares the options bits, the five configuration values and all 32 order bytes;
        /// MaxCentrals is not part of the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            var token = obj as Token;
            if (token == null)
                return false;

            if (token.options != options)
                return false;
            if (token.AlarmConfig.Config != AlarmConfig.Config)
                return false;
            if (token.FaultConfig.Config != FaultConfig.Config)
                return false;
            if (token.SilenceResetConfig.Config != SilenceResetConfig.Config)
                return false;
            if (token.OutServiceTestConfig.Config != OutServiceTestConfig.Config)
                return false;
            if (token.EvacDelayedConfig.Config != EvacDelayedConfig.Config)
                return false;
            // Loops over the other token's array length; both arrays are 32 long because Reset
            // creates them that size and Parse only writes into them.
            for (int i = 0; i < token.orderbytes.Length; i++)
                if (token.orderbytes[i] != orderbytes[i])
                    return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
