/*
 * Builds packets that all carry the leading value 9. Each method puts its body bytes into a list
 * and hands it to Packets.CreateIoPacket with the destination, source and a message code. The
 * packet is then wrapped in a SendValue together with the reply codes to wait for. AskVersion (22)
 * waits for 23, the code Version builds, and Reset, Startup and Data wait for 1, the code Ack
 * builds. Answers such as Ack, Restarted and Version list no reply codes.
 */
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class Printer
    {
        public static SendValue Ack(byte destination, byte source, byte code)
        {
            List<byte> body = new List<byte>();

            body.Add(code);

            // The acknowledged request code is the only body byte.
            return new SendValue(Packets.CreateIoPacket(9, destination, source, 1, 0, body), new List<byte>());
        }

        public static SendValue Ok(byte destination, byte source)
        {
            // Waits for any of codes 1, 9 and 8, which in this class are Ack, PrinterFailure and
            // Restarted.
            return new SendValue(Packets.CreateIoPacket(9, destination, source, 5, 0, new List<byte>()), new List<byte>()
            {
                1, 9, 8
            });
        }

        public static SendValue Startup(byte destination, byte source, LanguageV3 language)
        {
            List<byte> body = new List<byte>();

            // Convert.ToByte on the enum gives its numeric value and throws OverflowException for
            // a value outside 0 to 255.
            body.Add(System.Convert.ToByte(language));

            return new SendValue(Packets.CreateIoPacket(9, destination, source, 6, 0, body), new List<byte>()
            {
                1
            });
        }

        public static SendValue Restarted(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(9, destination, source, 8, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue PrinterFailure(byte destination, byte source, bool fault, string faultname)
        {
            List<byte> body = new List<byte>();

            // The flag goes out as 0 or 1, ahead of the fault name field.
            body.Add(System.Convert.ToByte(fault));
            body.AddRange(Utils.GetByteListFromString(faultname, 20/*PRINTV3_FAULT_NAME_LENGTH*/, 0));
           
            return new SendValue(Packets.CreateIoPacket(9, destination, source, 9, 0, body), new List<byte>());
        }

        public static SendValue Reset(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(9, destination, source, 16, 0, new List<byte>()), new List<byte>()
            {
                1
            });
        }

        public static SendValue AskVersion(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(9, destination, source, 22, 0, new List<byte>()), new List<byte>()
            {
                23
            });
        }

        public static SendValue Version(byte destination, byte source, byte mainVersion, byte subVersion)
        {
            List<byte> body = new List<byte>();

            body.Add(mainVersion);
            body.Add(subVersion);

            return new SendValue(Packets.CreateIoPacket(9, destination, source, 23, 0, body), new List<byte>());
        }

        public static SendValue Data(byte destination, byte source, byte line1indent, byte line2indent, List<byte> data)
        {
            List<byte> body = new List<byte>();

            body.Add(line1indent);
            body.Add(line2indent);
            // The body is the two indent bytes followed by data as given, so 3 data bytes make a
            // 5-byte body; a null list throws ArgumentNullException.
            body.AddRange(data);

            return new SendValue(Packets.CreateIoPacket(9, destination, source, 32, 0, body), new List<byte>()
            {
                1
            });
        }
    }
}
