/*
 * Builds EAM requests as SendValue objects. Each is a frame from Packets.CreateEamPacketUnlimited
 * with the caller's packet number first and an EAM code, paired with the list of codes accepted as
 * a reply. Every other header argument is zero, except the packet count in SetParams.
 */
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class EamConfig
    {
        /// <summary>
        /// The reply list is empty, so nothing is waited for after sending.
        /// </summary>
        public static SendValue Ack(byte packet, byte code)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, (byte)EamCode.CODE_EAM_ACK, code, 0, 0, 0, 0, 0, new List<byte>()), new List<byte>());
        }

        /// <summary>
        /// body is carried as the payload; only CODE_EAM_ACK is accepted as the reply.
        /// </summary>
        public static SendValue AskOk(byte packet, List<byte> body)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, (byte)EamCode.CODE_EAM_ASK_OK, 0, 0, 0, 0, 0, 0, body), new List<byte>() { (byte)EamCode.CODE_EAM_ACK });
        }

        public static SendValue AskCentralVersion(byte packet)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, (byte)EamCode.CODE_EAM_ASK_VERSION, 0, 0, 0, 0, 0, 0, new List<byte>()), new List<byte>() { (byte)EamCode.CODE_EAM_VERSION });
        }

        public static SendValue AskParams(byte packet)
        {
            // Either the acknowledgement or the general config itself counts as the reply.
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, (byte)EamCode.CODE_EAM_ASK_PARAMS, 0, 0, 0, 0, 0, 0, new List<byte>()), new List<byte>() { (byte)EamCode.CODE_EAM_ACK, (byte)EamCode.CODE_EAM_PARAMS });
        }

        /// <summary>
        /// packetCount goes in the tenth argument position; the body is empty.
        /// </summary>
        public static SendValue SetParams(byte packet, byte packetCount)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, (byte)EamCode.CODE_EAM_SET_PARAMS, 0, 0, 0, packetCount, 0, 0, new List<byte>()), new List<byte>() { (byte)EamCode.CODE_EAM_ACK });
        }

        /// <summary>
        /// Sends the body under CODE_EAM_PARAMS and expects CODE_EAM_ACK back.
        /// </summary>
        public static SendValue Params(byte packet, List<byte> body)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, (byte)EamCode.CODE_EAM_PARAMS, 0, 0, 0, 0, 0, 0, body), new List<byte>() { (byte)EamCode.CODE_EAM_ACK });
        }

        public static SendValue AskLogItem(byte packet)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, (byte)EamCode.CODE_EAM_ASK_LOG_ITEM, 0, 0, 0, 0, 0, 0, new List<byte>()), new List<byte>() { (byte)EamCode.CODE_EAM_ACK });
        }
    }
}
