/*
 * Splits a received test-system frame by fixed positions: nine header bytes at indices 0 to 8,
 * then a body, then CRC and stop as the last two bytes. The constructor only slices the frame;
 * Start, Crc and Stop are stored but not checked.
 */
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public class TsPacket
    {
        public byte Start { get; private set; }
        public byte Group { get; private set; }
        public TestSystemType DestinationType { get; private set; }
        public byte DestinationAddress { get; private set; }
        public TestSystemType SourceType { get; private set; }
        public byte SourceAddress { get; private set; }
        public byte Code { get; private set; }
        public byte Status { get; private set; }
        public byte PacketNumber { get; private set; }
        public List<byte> Body { get; private set; }
        public byte Crc { get; private set; }
        public byte Stop { get; private set; }

        /// <summary>
        /// Create a new ts packet object.
        /// </summary>
        /// <param name="data"></param>
        public TsPacket(List<byte> data)
        {
            this.Start = data[0];
            this.Group = data[1];
            this.DestinationType = (TestSystemType)data[2];
            this.DestinationAddress = data[3];
            this.SourceType = (TestSystemType)data[4];
            this.SourceAddress = data[5];
            this.Code = data[6];
            this.Status = data[7];
            this.PacketNumber = data[8];

            this.Body = new List<byte>();

            // The body is whatever lies between the header and the two trailing bytes, data.Count
            // - 11 bytes. A 13-byte frame gives body indices 9 and 10, CRC at 11 and stop at 12,
            // and with fewer than 11 bytes the loop does not run.
            for (int bodyindex = 0; bodyindex < (data.Count - 11); bodyindex++)
            {
                this.Body.Add(data[bodyindex + 9]);
            }

            this.Crc = data[data.Count - 2];
            this.Stop = data[data.Count - 1];
        }
    }
}
