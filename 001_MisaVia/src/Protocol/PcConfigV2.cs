using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class PcConfigV2
    {
        /// <summary>
        /// Unlike the SA version, this query carries no main and sub number payload.
        /// </summary>
        public static SendValue AskCentralId(byte destination)
        {
            var data = Packets.CreateIoPacket(0x55, destination, 0x00, 0x30, 0, new List<byte>());
            return new SendValue(data, new List<byte>() { 0x31 });
        }

        /// <summary>
        /// The query uses 0x2B and the answer arrives as 0x2A, the same command SendRenbelia uses to
        /// write.
        /// </summary>
        public static SendValue AskRenbelia(byte destination)
        {
            var data = Packets.CreateIoPacket(0x55, destination, 0x00, 0x2B, 0, new List<byte>());
            return new SendValue(data, new List<byte>() { 0x2A });
        }

        public static SendValue SendRenbelia(byte destination, List<byte> data)
        {
            // The data is passed through unchanged as the payload; success is acknowledged with
            // 0x01.
            var p = Packets.CreateIoPacket(0x55, destination, 0x00, 0x2A, 0, data);
            return new SendValue(p, new List<byte>() { 0x01 });
        }
    }
}
