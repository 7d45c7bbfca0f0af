using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class MD780
    {
        public static SendValue Ack(byte code)
        {
            List<byte> data = new List<byte>();
            data.Add(code);
            // Sent once with no expected reply.
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Commands.PacketType_Ack, data), new List<byte>());
        }

        public static SendValue StartBatteryTest()
        {
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Commands.EamReceivePacketType_StartBatteryTest, new List<byte>()), new List<byte>() { (byte)MD780Commands.PacketType_Ack });
        }

        public static SendValue SetResetRelay(byte relay_state)
        {
            List<byte> data = new List<byte>();
            data.Add(relay_state);
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Commands.EamSendPacketType_Relay, data), new List<byte>() { (byte)MD780Commands.PacketType_Ack });
        }

        public static SendValue SetResetOpenCollector(byte oc_state)
        {
            List<byte> data = new List<byte>();
            data.Add(oc_state);
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Commands.EamSendPacketType_OC, data), new List<byte>() { (byte)MD780Commands.PacketType_Ack });
        }

        public static SendValue AskZoneState(byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);

            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Commands.EamSend_ZoneStatus, data), new List<byte>() { (byte)MD780Commands.EamReceivePacket_Zones });
        }

        public static SendValue AskSupplyFaultState()
        {
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Commands.EamSendPacketType_SupplyFaultRegister, new List<byte>()), new List<byte>() { (byte)MD780Commands.EamReceivePacketType_SupplyFaultRegister });
        }

        public static SendValue AskExternalState()
        {
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Commands.EamSendPacketType_Externals, new List<byte>()), new List<byte>() { (byte)MD780Commands.EamReceivePacketType_Externals });
        }

        public static SendValue AskTime()
        {
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Commands.EamSendPacketType_Time, new List<byte>()), new List<byte>() { (byte)MD780Commands.EamReceivePacketType_Time });
        }

        public static SendValue PC_TestSystemStartStop(bool manual, bool start)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(manual));
            data.Add(Convert.ToByte(start));
            return new SendValue(Packets.Create780Packet((byte)Addresses.MD780, 0, (byte)MD780Commands.PcSendPacket_TestSystemStartStop, data), new List<byte>());
        }

        public static SendValue PC_CleanInstall()
        {
            List<byte> data = new List<byte>();
            // Three zero bytes form the fixed body of this command.
            data.Add((byte)0);
            data.Add((byte)0);
            data.Add((byte)0);

            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780Commands.EamReceivePacketType_CleanInstall_Verify, data), new List<byte>() { (byte)MD780Commands.PacketType_Ack });
        }

        public static SendValue PC_Poll()
        {
            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780Commands.EamPacketTypeReceive_Version, new List<byte>()), new List<byte>() { (byte)MD780Commands.EamPacketTypeSend_Version });
        }

        public static SendValue PC_Reset()
        {
            // Reset and silence expect no reply, so they are sent once with no retry.
            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780Commands.PcSend_PacketTypeReset, new List<byte>() { (byte)0x00 }), new List<byte>());
        }

        public static SendValue PC_Silence()
        {
            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780Commands.PcSendPacket_TestSystemSilence, new List<byte>() { (byte)0x00 }), new List<byte>());
        }

        /// <summary>
        /// One byte per zone, 0 or 1, in zone order 1..8.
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

            return new SendValue(Packets.Create780PcPacket((byte)Addresses.MD780, 0, (byte)MD780Commands.PcSendPacket_ControlPanelCommand, data), new List<byte>());
        }
    }
}
