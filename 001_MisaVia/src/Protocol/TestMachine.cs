/*
 * Builds one request with leading value 87, code 1 and source 0, passing the caller's status and
 * body through and awaiting reply code 2.
 */
namespace MisaVia.Protocol
{
    using System.Collections.Generic;

    public static class TestMachine
    {
        public static SendValue Ask(byte destination, byte status, List<byte> body)
        {
            return new SendValue(Packets.CreateIoPacket(87, destination, 0, 1, status, body), new List<byte>()
            {
                2
            });
        }
    }
}
