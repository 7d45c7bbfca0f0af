/*
 * Builds frames for the device at Addresses.MD780, always with 0 as the second argument. The
 * methods without the PC_ prefix use Packets.Create780Packet, and all PC_ methods except
 * PC_TestSystemStartStop use Create780PcPacket. Ask requests expect a reply with the same code
 * they send; the remaining commands expect CODE_ACK, except PC_Poll, which expects CODE_ACKN_POLL.
 * Ack, PC_TestSystemStartStop, PC_Reset, PC_Silence and PC_Service carry an empty reply list.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class MD780
    {
        /// <summary>
        /// code is the single data byte; the empty reply list means nothing is awaited.
        /// </summary>
        public static SendValue Ack(byte code)
        {
            List<byte> data = new List<byte>();
            data.Add(code);
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Code.CODE_ACK, data), new List<byte>());
        }

        public static SendValue StartBatteryTest()
        {
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Code.CODE_START_BATTERY_TEST, new List<byte>()), new List<byte>() { (byte)MD780Code.CODE_ACK });
        }

        /// <summary>
        /// relay_state is sent as one raw byte with no range check.
        /// </summary>
        public static SendValue SetResetRelay(byte relay_state)
        {
            List<byte> data = new List<byte>();
            data.Add(relay_state);
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Code.CODE_SET_RESET_RELAY, data), new List<byte>() { (byte)MD780Code.CODE_ACK });
        }

        /// <summary>
        /// oc_state is sent as one raw byte with no range check.
        /// </summary>
        public static SendValue SetResetOpenCollector(byte oc_state)
        {
            List<byte> data = new List<byte>();
            data.Add(oc_state);
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Code.CODE_SET_RESET_OC, data), new List<byte>() { (byte)MD780Code.CODE_ACK });
        }

        /// <summary>
        /// The zone number is the only data byte; the expected reply code equals the request code.
        /// </summary>
        public static SendValue AskZoneState(byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);

            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Code.CODE_ZONE_STATE, data), new List<byte>() { (byte)MD780Code.CODE_ZONE_STATE });
        }

        public static SendValue AskSupplyFaultState()
        {
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Code.CODE_SUPPLY_FAULT_STATE, new List<byte>()), new List<byte>() { (byte)MD780Code.CODE_SUPPLY_FAULT_STATE });
        }

        public static SendValue AskExternalState()
        {
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Code.CODE_EXTERNAL_OC_STATES, new List<byte>()), new List<byte>() { (byte)MD780Code.CODE_EXTERNAL_OC_STATES });
        }

        public static SendValue AskTime()
        {
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Code.CODE_TIME, new List<byte>()), new List<byte>() { (byte)MD780Code.CODE_TIME });
        }

        /// <summary>
        /// Two data bytes, manual then start, each 0 or 1; built with Create780Packet and an
        /// MD780PcCode value.
        /// </summary>
        public static SendValue PC_TestSystemStartStop(bool manual, bool start)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(manual));
            data.Add(Convert.ToByte(start));
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780PcCode.CODE_START_STOP_TESTSYSTEEM, data), new List<byte>());
        }

        /// <summary>
        /// Three zero data bytes under a code taken from MD780Commands.
        /// </summary>
        public static SendValue PC_CleanInstall()
        {
            List<byte> data = new List<byte>();
            data.Add((byte)0);
            data.Add((byte)0);
            data.Add((byte)0);

            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780Commands.EamReceivePacketType_CleanInstall_Verify, data), new List<byte>() { (byte)MD780Code.CODE_ACK });
        }

        public static SendValue PC_Poll()
        {
            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780PcCode.CODE_POLL, new List<byte>()), new List<byte>() { (byte)MD780PcCode.CODE_ACKN_POLL });
        }

        /// <summary>
        /// A single 0x00 data byte and no expected reply.
        /// </summary>
        public static SendValue PC_Reset()
        {
            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780PcCode.CODE_RESET, new List<byte>() { (byte)0x00 }), new List<byte>());
        }

        public static SendValue PC_Silence()
        {
            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780PcCode.CODE_STILTE, new List<byte>() { (byte)0x00 }), new List<byte>());
        }

        /// <summary>
        /// Eight data bytes, one per zone from zone1 to zone8, each 0 or 1; they are not packed
        /// into bits as GetByteNibblesFromBooleans would do.
        /// </summary>
        public static SendValue PC_Service(bool zone1, bool zone2, bool zone3, bool zone4, bool zone5, bool zone6, bool zone7, bool zone8)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(zone1));
            data.Add(Convert.ToByte(zone2));
            data.Add(Convert.ToByte(zone3));
            data.Add(Convert.ToByte(zone4));
            data.Add(Convert.ToByte(zone5));
            data.Add(Convert.ToByte(zone6));
            data.Add(Convert.ToByte(zone7));
            data.Add(Convert.ToByte(zone8));

            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780PcCode.CODE_SET_IN_UIT_DIENST, data), new List<byte>());
        }
    }
}
