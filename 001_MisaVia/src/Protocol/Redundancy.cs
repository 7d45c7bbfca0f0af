/*
 * Builds packets carrying the leading value 21 for exchanges with address 1. Answers sent from it
 * (Ack, Restarted, Status, Version) use 1 as the source, and requests sent to it (Ok, AskVersion)
 * use 1 as the destination. Each result pairs the packet with the reply codes to await, and
 * AskVersion (32) waits for 33, the code Version builds.
 */
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class Redundancy
    {
        /// <summary>
        /// ACK answer.
        /// </summary>
        /// <param name="destination">Destination address.</param>
        /// <param name="code">Request code.</param>
        /// <returns>SendValue.</returns>
        public static SendValue Ack(byte destination, byte code)
        {
            List<byte> body = new List<byte>();

            body.Add(code);

            return new SendValue(Packets.CreateIoPacket(21, destination, (byte)1, (byte)1, 0, body), new List<byte>());
        }

        public static SendValue Ok(byte source)
        {
            // Waits for 1, 9 or 8, which in this class are the codes of Ack, Status and Restarted.
            return new SendValue(Packets.CreateIoPacket(21, (byte)1, source, 5, 0, new List<byte>()), new List<byte>()
            {
                1, 9, 8
            });
        }

        public static SendValue Restarted(byte destination)
        {
            return new SendValue(Packets.CreateIoPacket(21, destination, 1, 8, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue Status(byte destination, byte status)
        {
            List<byte> body = new List<byte>();

            // The status byte is the whole body and passes through unchanged.
            body.Add(status);

            return new SendValue(Packets.CreateIoPacket(21, destination, (byte)1, (byte)9, 0, body), new List<byte>());
        }

        public static SendValue AskVersion(byte source)
        {
            return new SendValue(Packets.CreateIoPacket(21, (byte)1, source, 32, 0, new List<byte>()), new List<byte>()
            {
                33
            });
        }

        public static SendValue Version(byte destination, byte mainVersion, byte subVersion)
        {
            List<byte> body = new List<byte>();

            body.Add(mainVersion);
            body.Add(subVersion);

            return new SendValue(Packets.CreateIoPacket(21, destination, (byte)1, (byte)33, 0, body), new List<byte>());
        }

        public static SendValue Reset(byte source)
        {
            // Goes to destination 0 rather than 1 and waits for no reply.
            return new SendValue(Packets.CreateIoPacket(21, (byte)0, source, 48, 0, new List<byte>()), new List<byte>());
        }
    }
}
