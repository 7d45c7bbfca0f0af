/*
 * Builds ESPA frames on the I/O packet format. Every method calls Packets.CreateIoPacket with
 * group 22 and status 0, so the methods differ only in code, addresses and body. Requests take a
 * source and are addressed to station 1, while Restarted, Status, FailMessage and Version are sent
 * from 1 to a given destination. The second SendValue list holds related codes: Ok lists 1, 8, 9
 * and 16, which include the codes Restarted, Status and FailMessage build, and AskVersion lists
 * 33, the code Version builds.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class Espa
    {
        public static SendValue Ack(byte destination, byte source, byte code)
        {
            // The acknowledged code is the only body byte. Unlike the other methods, Ack lets the
            // caller choose both addresses.
            List<byte> body = new List<byte>();
            body.Add(code);
            return new SendValue(Packets.CreateIoPacket(22, destination, source, 1, 0, body), new List<byte>());
        }

        public static SendValue Ok(byte source)
        {
            return new SendValue(Packets.CreateIoPacket(22, 1, source, 5, 0, new List<byte>()), new List<byte>() { 1, 8, 9, 16 });
        }

        public static SendValue StartUp(byte source)
        {
            return new SendValue(Packets.CreateIoPacket(22, 1, source, 6, 0, new List<byte>()), new List<byte>() { 1 });
        }

        public static SendValue Restarted(byte destination)
        {
            return new SendValue(Packets.CreateIoPacket(22, destination, 1, 8, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue Status(byte destination, bool pagerAbsent)
        {
            List<byte> body = new List<byte>();
            // The body is one byte, 1 when pagerAbsent is true and 0 otherwise.
            body.Add(Convert.ToByte(pagerAbsent));
            return new SendValue(Packets.CreateIoPacket(22, destination, 1, 9, 0, body), new List<byte>());
        }

        public static SendValue FailMessage(byte destination, byte status, byte length, string message)
        {
            List<byte> body = new List<byte>();
            body.Add(status);
            // length is written exactly as the caller gives it, and nothing here ties it to
            // message. The message bytes from Utils.GetByteListFromString follow it.
            body.Add(length);
            body.AddRange(Utils.GetByteListFromString(message, 80, 0));
            return new SendValue(Packets.CreateIoPacket(22, destination, 1, 16, 0, body), new List<byte>());
        }

        public static SendValue AskVersion(byte source)
        {
            return new SendValue(Packets.CreateIoPacket(22, 1, source, 32, 0, new List<byte>()), new List<byte>() { 33 });
        }

        public static SendValue Version(byte destination, byte mainVersion, byte subVersion)
        {
            List<byte> body = new List<byte>();
            // Main version comes first and sub version second, each as one body byte.
            body.Add(mainVersion);
            body.Add(subVersion);
            return new SendValue(Packets.CreateIoPacket(22, destination, 1, 33, 0, body), new List<byte>());
        }

        public static SendValue Message(byte source, EspaMessageType type, byte repeat, byte beep, byte priority, string callNumber, string message)
        {
            List<byte> body = new List<byte>();
            body.Add(Convert.ToByte(type));
            body.Add(repeat);
            body.Add(beep);
            body.Add(priority);
            // Each string is preceded by its character count. Convert.ToByte throws
            // OverflowException for a count above 255, and a null callNumber or message throws at
            // .Length before any frame is built.
            body.Add(Convert.ToByte(callNumber.Length));
            body.AddRange(Utils.GetByteListFromString(callNumber, 20, 0));
            body.Add(Convert.ToByte(message.Length));
            body.AddRange(Utils.GetByteListFromString(message, 80, 0));
            return new SendValue(Packets.CreateIoPacket(22, 1, source, 48, 0, body), new List<byte>() { 1 });
        }

        public static SendValue Reset(byte source)
        {
            return new SendValue(Packets.CreateIoPacket(22, 1, source, 64, 0, new List<byte>()), new List<byte>() { 1 });
        }

        public static SendValue Settings(byte source, EspaSettingBaud baud, EspaSettingsParity parity, byte repeat)
        {
            List<byte> body = new List<byte>();
            // Baud and parity are sent as the enums' numeric values, followed by the repeat count.
            body.Add(Convert.ToByte(baud));
            body.Add(Convert.ToByte(parity));
            body.Add(repeat);
            return new SendValue(Packets.CreateIoPacket(22, 1, source, 80, 0, body), new List<byte>() { 1 });
        }
    }
}
