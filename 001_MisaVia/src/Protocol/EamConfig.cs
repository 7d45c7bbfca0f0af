using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class EamConfig
    {
        public static SendValue Ack(byte packet, byte code)
        {
            // Acknowledgements expect no reply, so the manager drops them after one send.
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, EamEam.EAMACK, code, 0, 0, 0, 0, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue AskOk(byte packet, List<byte> body)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, EamEam.EAMOK, 0, 0, 0, 0, 0, 0, body), new List<byte>() { (byte)EamEam.CONFIGACK });
        }

        public static SendValue AskCentralVersion(byte packet)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, EamEam.CENTRALSTATUS, 0, 0, 0, 0, 0, 0, new List<byte>()), new List<byte>() { (byte)EamEam.CENTRALVERSION });
        }

        public static SendValue AskParams(byte packet)
        {
            // Either a config ack or the general config itself counts as the reply.
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, EamEam.GETGENERALCONFIG, 0, 0, 0, 0, 0, 0, new List<byte>()), new List<byte>() { (byte)EamEam.CONFIGACK, (byte)EamEam.GENERALCONFIG });
        }

        public static SendValue SetParams(byte packet, byte packetCount)
        {
            // packetCount goes in a header field, presumably the number of Params packets to
            // follow.
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, EamEam.SETGENERALCONFIG, 0, 0, 0, packetCount, 0, 0, new List<byte>()), new List<byte>() { (byte)EamEam.CONFIGACK });
        }

        public static SendValue Params(byte packet, List<byte> body)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, EamEam.GENERALCONFIG, 0, 0, 0, 0, 0, 0, body), new List<byte>() { (byte)EamEam.CONFIGACK });
        }

        public static SendValue AskLogItem(byte packet)
        {
            return new SendValue(Packets.CreateEamPacketUnlimited(packet, 0, 0, 0, 0, EamEam.GETVERSIONINFO, 0, 0, 0, 0, 0, 0, new List<byte>()), new List<byte>() { (byte)EamEam.CONFIGACK });
        }
    }
}
