using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public class EamPacket
    {
        public byte Start { get; private set; }
        public byte Packet { get; private set; }
        public byte Destination { get; private set; }
        public byte Source { get; private set; }
        public byte Priority { get; private set; }
        public byte TechnicianMode { get; private set; }
        public byte Day { get; private set; }
        public byte Month { get; private set; }
        public byte Year { get; private set; }
        public byte Hour { get; private set; }
        public byte Minute { get; private set; }
        public byte Second { get; private set; }
        public byte Code { get; private set; }
        public byte SubCode { get; private set; }
        public byte SubCode2 { get; private set; }
        public byte Central { get; private set; }
        public byte HeaderShort { get; private set; }
        public int HeaderLong { get; private set; }
        public int HeaderLong2 { get; private set; }
        public List<byte> Body { get; private set; }
        public byte Crc { get; private set; }
        public byte Stop { get; private set; }
        /// <summary>
        /// Bytes 0..20 are a fixed header, and the two 16-bit header values each come from a byte
        /// pair merged by MergeValue. The body runs from index 21 up to the last byte equal to
        /// 210 that still has two bytes after it, and the CRC and stop bytes are those two bytes.
        /// </summary>
        public EamPacket(List<byte> data)
        {
            Start = data[0];
            Packet = data[1];
            Destination = data[2];
            Source = data[3];
            Priority = data[4];
            TechnicianMode = data[5];
            Day = data[6];
            Month = data[7];
            Year = data[8];
            Hour = data[9];
            Minute = data[10];
            Second = data[11];
            Code = data[12];
            SubCode = data[13];
            SubCode2 = data[14];
            Central = data[15];
            HeaderShort = data[16];
            HeaderLong = Utils.MergeValue(data[17], data[18]);
            HeaderLong2 = Utils.MergeValue(data[19], data[20]);
            // The end marker is the last 210 that leaves room for the CRC and stop bytes, so a 210
            // in the header or body does not end the body. If there is no such 210 at or after
            // index 21, GetRange throws. A list shorter than 21 bytes throws at the header reads.
            int end = data.LastIndexOf(ProtocolConstants.PROTOCOL_EAM_EOD, data.Count - 3);
            Body = data.GetRange(21, end - 21);
            Crc = data[end + 1];
            // The list must hold at least two bytes after the 210 marker, or this read throws
            // ArgumentOutOfRangeException.
            Stop = data[end + 2];
        }

        /// <summary>
        /// The summary covers only header fields; Body, Crc and Stop are left out.
        /// </summary>
        public string HeaderToString()
        {
            string tr = "";

            tr = $"Packet {Packet} Dest. {Destination} Source {Source} Prior {Priority} Techn. {TechnicianMode} Date {Day}/{Month}/{Year} {Hour}:{Minute}:{Second} Code {Code} SubC {SubCode} SubC2 {SubCode2} Central {Central} HeadS {HeaderShort} HeadL {HeaderLong} HeadL2 {HeaderLong2} ";

            return tr;
        }
    }
}
