using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    /// <summary>
    /// Every packet here uses 19 as the first argument to CreateIoPacket.
    /// </summary>
    public static class SupplyCheck
    {
        #region Requests answers

        /// <summary>
        /// ACK answer.
        /// </summary>
        /// <param name="destination">Destination address.</param>
        /// <param name="code">Request code.</param>
        /// <returns>SendValue.</returns>
        public static SendValue Ack(byte destination, byte source, byte code)
        {
            List<byte> body = new List<byte>();

            body.Add(code);

            return new SendValue(Packets.CreateIoPacket(19, destination, source, (byte)1, (byte)0, body), new List<byte>());
        }

        /// <summary>
        /// OK answer.
        /// </summary>
        /// <param name="destination">Destination address.</param>
        /// <returns>SendValue</returns>
        public static SendValue Ok(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(19, destination, source, 5, 0, new List<byte>()), new List<byte>()
            {
                1, 8, 9
            });
        }

        /// <summary>
        /// Sent at startup.
        /// </summary>
        public static SendValue StartUp(byte source)
        {
            // StartUp always goes to address 0.
            return new SendValue(Packets.CreateIoPacket(19, (byte)0, source, 6, 0, new List<byte>()), new List<byte>());
        }

        /// <summary>
        /// Wait for this when sending reset command.
        /// </summary>
        /// <returns>SendValue.</returns>
        public static SendValue Restarted(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(19, destination, source, 8, 0, new List<byte>()), new List<byte>());
        }

        /// <summary>
        /// Sent automatically to PC.
        /// </summary>
        /// <param name="destination">Destination address.</param>
        /// <returns>SendValue.</returns>
        public static SendValue Status(byte destination, byte source, byte status)
        {
            List<byte> body = new List<byte>();

            body.Add(status);

            return new SendValue(Packets.CreateIoPacket(19, destination, source, 9, 0, body), new List<byte>());
        }

        /// <summary>
        /// PC command to reset the supply check.
        /// </summary>
        /// <param name="destination">Destination address.</param>
        /// <returns>SendValue.</returns>
        public static SendValue Reset(byte destination, byte source)
        {
            // The awaited reply is 1, the Ack code.
            return new SendValue(Packets.CreateIoPacket(19, destination, source, 16, 0, new List<byte>()), new List<byte>()
            {
                1 /*OPSCV3_ACK*/
            });
        }

        /// <summary>
        /// PC command to ask the software version.
        /// </summary>
        /// <param name="destination">Destination address.</param>
        /// <returns>SendValue.</returns>
        public static SendValue AskVersion(byte destination, byte source)
        {
            // The awaited reply is 33, the Version code below.
            return new SendValue(Packets.CreateIoPacket(19, destination, source, 32, 0, new List<byte>()), new List<byte>()
            {
                33
            });
        }

        /// <summary>
        /// Software version.
        /// </summary>
        /// <param name="destination">Destination.</param>
        /// <param name="mainVersion">Main version.</param>
        /// <param name="subVersion">Sub version.</param>
        /// <returns>SendValue.</returns>
        public static SendValue Version(byte destination, byte source, byte mainVersion, byte subVersion)
        {
            List<byte> body = new List<byte>();

            body.Add(mainVersion);
            body.Add(subVersion);

            return new SendValue(Packets.CreateIoPacket(19, destination, source, 33, 0, body), new List<byte>());
        }

        #endregion
    }
}
