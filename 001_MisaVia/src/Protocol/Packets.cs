/*
 * Assembles and checks byte frames. The E0-framed builders write a start byte, a type or group
 * byte, addresses, code, any extra header and the body, then an E1 stop byte. The D0-framed EAM
 * builders write 17 fixed header bytes that include the current local time, then the split header
 * longs, the body, 0xD2 and 0xD1. Both families insert, just before the last byte, a 7-bit XOR
 * checksum computed over the frame including that last byte. CheckCheckSum undoes this layout, and
 * CreatePacketUdpExtern is the only builder that adds no checksum.
 */
using System;
using System.Collections.Generic;
using MisaVia.Protocol;

namespace MisaVia.Protocol
{
    public static class Packets
    {
        /// <summary>
        /// The second byte is 0x07 here. The two 780 builders below are identical apart from using
        /// 0x57 and 0x53.
        /// </summary>
        public static List<byte> CreateZonePacket(byte destination, byte source, byte code, List<byte> body)
        {
            List<byte> packet = new List<byte>();
            packet.Add(0xE0);
            packet.Add(0x07);
            packet.Add(destination);
            packet.Add(source);
            packet.Add(code);
            packet.AddRange(body);
            packet.Add(0xE1);
            // The checksum is computed while E1 is already the last byte, so it covers the stop
            // byte but not itself. Insert at Count - 1 then places it just before E1, which is the
            // position CheckCheckSum reads.
            packet.Insert(packet.Count - 1, GetCheckSum(packet.ToArray(), packet.Count));
            return packet;
        }

        public static List<byte> Create780Packet(byte destination, byte source, byte code, List<byte> body)
        {
            List<byte> packet = new List<byte>();
            packet.Add(0xE0);
            packet.Add(0x57);
            packet.Add(destination);
            packet.Add(source);
            packet.Add(code);
            packet.AddRange(body);
            packet.Add(0xE1);
            packet.Insert(packet.Count - 1, GetCheckSum(packet.ToArray(), packet.Count));
            return packet;
        }

        public static List<byte> Create780PcPacket(byte destination, byte source, byte code, List<byte> body)
        {
            List<byte> packet = new List<byte>();
            packet.Add(0xE0);
            packet.Add(0x53);
            packet.Add(destination);
            packet.Add(source);
            packet.Add(code);
            packet.AddRange(body);
            packet.Add(0xE1);
            packet.Insert(packet.Count - 1, GetCheckSum(packet.ToArray(), packet.Count));
            return packet;
        }

        public static List<byte> CreateEamPacketUnlimited(byte packetnr, byte destination, byte source, byte priority, byte user, byte code, byte subcode, byte subcode2, byte central, byte headershort, int headerlong, int headerlong2, List<byte> body)
        {
            List<byte> packet = new List<byte>();
            packet.Add(0xD0);
            packet.Add(packetnr);
            packet.Add(destination);
            packet.Add(source);
            packet.Add(priority);
            packet.Add(user);
            // The timestamp comes from DateTime.Now (local time), with the year reduced by 2000,
            // so 2030 is sent as 30.
            packet.Add((byte)DateTime.Now.Day);
            packet.Add((byte)DateTime.Now.Month);
            packet.Add((byte)(DateTime.Now.Year - 2000));
            packet.Add((byte)DateTime.Now.Hour);
            packet.Add((byte)DateTime.Now.Minute);
            packet.Add((byte)DateTime.Now.Second);
            packet.Add(code);
            packet.Add(subcode);
            packet.Add(subcode2);
            packet.Add(central);
            packet.Add(headershort);
            packet.AddRange(Utils.SplitValue(headerlong));
            packet.AddRange(Utils.SplitValue(headerlong2));
            packet.AddRange(body);
            // Unlike CreateEamPacket, no 0x20 padding follows 0xD2, so the frame length varies
            // with the body.
            packet.Add(0xD2);
            packet.Add(0xD1);
            packet.Insert(packet.Count - 1, GetCheckSum(packet.ToArray(), packet.Count));
            return packet;
        }

        public static List<byte> CreateEamPacket(byte packetnr, byte destination, byte source, byte priority, byte user, byte code, byte subcode, byte subcode2, byte central, byte headershort, int headerlong, int headerlong2, List<byte> body)
        {
            List<byte> packet = new List<byte>();
            packet.Add(0xD0);
            packet.Add(packetnr);
            packet.Add(destination);
            packet.Add(source);
            packet.Add(priority);
            packet.Add(user);
            packet.Add((byte)DateTime.Now.Day);
            packet.Add((byte)DateTime.Now.Month);
            packet.Add((byte)(DateTime.Now.Year - 2000));
            packet.Add((byte)DateTime.Now.Hour);
            packet.Add((byte)DateTime.Now.Minute);
            packet.Add((byte)DateTime.Now.Second);
            packet.Add(code);
            packet.Add(subcode);
            packet.Add(subcode2);
            packet.Add(central);
            packet.Add(headershort);
            packet.AddRange(Utils.SplitValue(headerlong));
            packet.AddRange(Utils.SplitValue(headerlong2));
            packet.AddRange(body);
            packet.Add(0xD2);
            // Pads with 0x20 so that body, 0xD2 and padding always total 257 bytes. An empty body
            // gets 256 pad bytes and a 10-byte body gets 246. A 256-byte body needs none, and a
            // longer body makes the frame longer than 257 bytes after the header.
            for (int i = body.Count + 1; i < 257; i++)
            {
                packet.Add(0x20);
            }
            packet.Add(0xD1);
            // The checksum is XORed over the padding and both trailer bytes as well.
            packet.Insert(packet.Count - 1, GetCheckSum(packet.ToArray(), packet.Count));
            return packet;
        }

        public static List<byte> CreateIoPacket(byte group, byte destination, byte source, byte code, byte status, List<byte> body)
        {
            List<byte> packet = new List<byte>();
            packet.Add(0xE0);
            packet.Add(group);
            packet.Add(destination);
            packet.Add(source);
            packet.Add(code);
            packet.Add(status);
            packet.AddRange(body);
            packet.Add(0xE1);
            packet.Insert(packet.Count - 1, GetCheckSum(packet.ToArray(), packet.Count));
            return packet;
        }

        /// <summary>
        /// Each side is addressed by a type byte and an address byte, and a packet number follows
        /// the code and status.
        /// </summary>
        public static List<byte> CreateTestSystemV2Packet(TestSystemType destinationType, byte destinationAddress, TestSystemType sourceType, byte sourceAddress, byte code, byte status, byte packetNumber, List<byte> body)
        {
            List<byte> packet = new List<byte>();
            packet.Add(0xE0);
            packet.Add(0x58);
            packet.Add((byte)destinationType);
            packet.Add(destinationAddress);
            packet.Add((byte)sourceType);
            packet.Add(sourceAddress);
            packet.Add(code);
            packet.Add(status);
            packet.Add(packetNumber);
            packet.AddRange(body);
            packet.Add(0xE1);
            packet.Insert(packet.Count - 1, GetCheckSum(packet.ToArray(), packet.Count));
            return packet;
        }

        public static List<byte> CreatePacketUdpExtern(byte packetnr, byte destination, byte source, byte priority, byte user, byte code, byte subcode, byte subcode2, byte central, byte headershort, int headerlong, int headerlong2, List<byte> body)
        {
            // Same header and trailer as CreateEamPacketUnlimited, but returned without a
            // checksum. CheckCheckSum would compare a 7-bit value with the 0xD2 sitting in the
            // checksum position, so it returns false for this frame.
            List<byte> packet = new List<byte> { 0xD0, packetnr, destination, source, priority, user, (byte)DateTime.Now.Day, (byte)DateTime.Now.Month, (byte)(DateTime.Now.Year - 2000), (byte)DateTime.Now.Hour, (byte)DateTime.Now.Minute, (byte)DateTime.Now.Second, code, subcode, subcode2, central, headershort };
            packet.AddRange(Utils.SplitValue(headerlong));
            packet.AddRange(Utils.SplitValue(headerlong2));
            packet.AddRange(body);
            packet.Add(0xD2);
            packet.Add(0xD1);
            return packet;
        }

        /// <summary>
        /// XORs the first size bytes and keeps the low seven bits, so the result is 0 to 127. For
        /// example, 0xE0 ^ 0x07 = 0xE7, which masks to 0x67. size may be smaller than data.Length
        /// to hash only a prefix.
        /// </summary>
        public static byte GetCheckSum(byte[] data, int size)
        {
            byte hash = 0;
            for (int i = 0; i < size; i++)
            {
                hash ^= data[i];
            }
            hash = (byte)(hash & 127);
            return hash;
        }

        /// <summary>
        /// Expects the checksum second to last and the stop byte last. It XORs every byte before
        /// the checksum, then the stop byte, masks to seven bits and compares the result with the
        /// stored checksum. A buffer with fewer than two bytes throws on the index reads.
        /// </summary>
        public static bool CheckCheckSum(List<byte> buffer)
        {
            bool result = false;
            int hash = 0;
            for (int i = 0; i < buffer.Count - 2; i++)
            {
                hash ^= buffer[i];
            }
            hash ^= buffer[buffer.Count - 1];
            hash = hash & (127);
            if (hash == buffer[buffer.Count - 2])
            {
                result = true;
            }
            return result;
        }
    }
}
