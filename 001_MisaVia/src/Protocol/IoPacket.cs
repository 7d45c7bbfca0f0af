/*
 * Splits a received I/O frame, laid out as Packets.CreateIoPacket builds it, into six header
 * bytes, the body, the checksum and the stop byte. It does not check the markers or the checksum.
 */
using System.Collections.Generic;
using MisaVia.Protocol;

namespace MisaVia.Protocol
{
    public class IoPacket
    {
        public byte Start { get; private set; }
        public byte Group { get; private set; }
        public byte Destination { get; private set; }
        public byte Source { get; private set; }
        public byte Code { get; private set; }
        public byte Status { get; private set; }
        public List<byte> Body { get; private set; }
        public byte Crc { get; private set; }
        public byte Stop { get; private set; }

        public IoPacket(List<byte> data)
        {
            Start = data[0];
            Group = data[1];
            Destination = data[2];
            Source = data[3];
            Code = data[4];
            Status = data[5];
            Body = new List<byte>();
            // The body is every byte from index 6 up to the last two, so Count - 8 bytes; a
            // 10-byte frame gives a 2-byte body. Fewer than six bytes throws on the header reads.
            for (int i = 0; i < data.Count - 8; i++)
            {
                Body.Add(data[i + 6]);
            }

            Crc = data[data.Count - 2];
            Stop = data[data.Count - 1];
        }

    }
}
