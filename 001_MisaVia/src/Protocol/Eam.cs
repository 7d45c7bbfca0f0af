/*
 * Builds EAM request and reply frames as SendValue objects. Each static method fixes one command
 * code and maps its arguments onto the header slots of Packets.CreateEamPacket (subcode, subcode2,
 * central, headershort and the two header longs), plus an optional body. The caller supplies the
 * packet number, addresses, priority and user for every frame, and no state is kept between calls.
 * Each SendValue also carries a second byte list: for every Ask method it is the request code plus
 * one (AskVersion sends 38 and lists 39), for most commands it is 1, and for Ack, StartUp,
 * Parameters, SetParametersAck and Version it is empty.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class Eam
    {
        /// <summary>
        /// Code 2 puts packetAck in the subcode slot. As in most builders here, destination is
        /// repeated as the central byte and the body is empty.
        /// </summary>
        public static SendValue Ack(byte packet, byte destination, byte source, byte priority, byte user, byte packetAck)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 2, packetAck, 0, destination, 0, 0, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue StartUp(byte packet, byte destination, byte source, byte priority, byte user)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 4, 0, 0, destination, 0, 0, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue AskParameters(byte packet, byte destination, byte source, byte priority, byte user)
        {
            // Code 7 passes 0 rather than destination as the central byte, unlike the other
            // builders in this class. Its second list names 8, which is the code Parameters
            // builds.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 7, 0, 0, 0, 0, 0, 0, new List<byte>()), new List<byte>() { 8 });
        }

        public static SendValue Parameters(byte packet, byte destination, byte source, byte priority, byte user, List<byte> parameters)
        {
            // The caller's parameter list becomes the body as it is. CreateEamPacket then pads
            // after the 0xD2 marker, so a list longer than 256 bytes gets no padding and produces
            // a longer frame.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 8, 0, 0, destination, 0, 0, 0, parameters), new List<byte>());
        }

        public static SendValue SetParametersAck(byte packet, byte destination, byte source, byte priority, byte user)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 10, 0, 0, destination, 0, 0, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue Fault(byte packet, byte destination, byte source, byte priority, byte user, byte fault, bool add, string message)
        {
            // Convert.ToByte(add) puts 1 or 0 in subcode2, next to the fault byte in subcode. The
            // body is whatever Utils.GetByteListFromString returns for the message with arguments
            // 32 and 0.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 16, fault, Convert.ToByte(add), destination, 0, 0, 0, Utils.GetByteListFromString(message, 32, 0)), new List<byte>() { 1 });
        }

        public static SendValue Event(byte packet, byte destination, byte source, byte priority, byte user, EamEvent eamevent)
        {
            // Convert.ToByte on an enum yields its numeric value and throws OverflowException if
            // that value lies outside 0 to 255. The same holds for every enum argument converted
            // in this class.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 18, Convert.ToByte(eamevent), 0, destination, 0, 0, 0, new List<byte>()), new List<byte>() { 1 });
        }

        public static SendValue SetAlarm(byte packet, byte destination, byte source, byte priority, byte user, EamDetectorRange range, byte zone, int detector)
        {
            // One detector is addressed by three slots: range in subcode2, zone in headershort and
            // the detector number in the first header long.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 20, 0, Convert.ToByte(range), destination, zone, detector, 0, new List<byte>()), new List<byte>() { 1 });
        }

        public static SendValue SetDetectorTest(byte packet, byte destination, byte source, byte priority, byte user, bool start, byte zone)
        {
            // start becomes 1 or 0 in the subcode. Only the zone is sent, with the detector and
            // group slots left at 0.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 26, Convert.ToByte(start), 0, destination, zone, 0, 0, new List<byte>()), new List<byte>() { 1 });
        }

        /// <summary>
        /// Test Control
        /// </summary>
        public static SendValue TestControl(byte packet, byte destination, byte source, byte priority, byte user, EamTestControlValue value, EamDetectorRange range, byte zone, int detector, int group, int flags, bool activate)
        {
            // The body is the bytes Utils.SplitShortToNibbles makes from flags, followed by a
            // single activate byte of 1 or 0.
            List<byte> data = new List<byte>();
            data.AddRange(Utils.SplitShortToNibbles(flags));
            data.Add(Convert.ToByte(activate));
            // This fills every header slot: value as subcode, range as subcode2, then zone,
            // detector and group in headershort and the two header longs.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 28, Convert.ToByte(value), Convert.ToByte(range), destination, zone, detector, group, data), new List<byte>() { 1 });
        }

        public static SendValue TestControlSpecific(byte packet, byte destination, byte source, byte priority, byte user, List<byte> lineParameter)
        {
            // lineParameter is sent as the raw body, and every header slot except central is zero.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 30, 0, 0, destination, 0, 0, 0, lineParameter), new List<byte>() { 1 });
        }

        public static SendValue Version(byte packet, byte destination, byte source, byte priority, byte user, byte mainVersion, byte subVersion)
        {
            // The version travels only in the second header long, built by Utils.MergeValue with
            // the sub version passed first and the main version second. SetEvacuationDirect uses
            // the same argument order for minute and hour.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 34, 0, 0, destination, 0, 0, Utils.MergeValue(subVersion, mainVersion), new List<byte>()), new List<byte>());
        }

        public static SendValue AskName(byte packet, byte destination, byte source, byte priority, byte user, EamAskNameValue value, EamDetectorRange range, byte zone, int detector, int group)
        {
            // The item is addressed like TestControl (value, range, zone, detector, group), but no
            // body is sent.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 36, Convert.ToByte(value), Convert.ToByte(range), destination, zone, detector, group, new List<byte>()), new List<byte>() { 37 });
        }

        public static SendValue AskVersion(byte packet, byte destination, byte source, byte priority, byte user)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 38, 0, 0, destination, 0, 0, 0, new List<byte>()), new List<byte>() { 39 });
        }

        public static SendValue AskRelayState(byte packet, byte destination, byte source, byte priority, byte user, byte relaycard)
        {
            // The relay card number is carried in the headershort slot.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 40, 0, 0, destination, relaycard, 0, 0, new List<byte>()), new List<byte>() { 41 });
        }

        public static SendValue AskPeriphery(byte packet, byte destination, byte source, byte priority, byte user, AskPeripheryValue value)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 42, Convert.ToByte(value), 0, destination, 0, 0, 0, new List<byte>()), new List<byte>() { 43 });
        }

        public static SendValue AskEvacuationDirect(byte packet, byte destination, byte source, byte priority, byte user)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 44, 0, 0, destination, 0, 0, 0, new List<byte>()), new List<byte>() { 45 });
        }

        public static SendValue AskLogItem(byte packet, byte destination, byte source, byte priority, byte user, AskLogValue value, AskLogSelection selection, int position)
        {
            // position is carried in the first header long, with value and selection as the two
            // subcodes.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 46, Convert.ToByte(value), Convert.ToByte(selection), destination, 0, position, 0, new List<byte>()), new List<byte>() { 47 });
        }

        public static SendValue AskDetectorType(byte packet, byte destination, byte source, byte priority, byte user, EamDetectorRange range, byte zone, int detector)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 48, 0, Convert.ToByte(range), destination, zone, detector, 0, new List<byte>()), new List<byte>() { 49 });
        }

        /// <summary>
        /// Ask Detector Values.
        /// </summary>
        public static SendValue AskDetectorValues(byte packet, byte destination, byte source, byte priority, byte user, EamAskDetectorValue value, EamDetectorRange range, byte zone)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 50, Convert.ToByte(value), Convert.ToByte(range), destination, zone, 0, 0, new List<byte>()), new List<byte>() { 51 });
        }

        /// <summary>
        /// Ask Detector Group Status
        /// </summary>
        public static SendValue AskDetectorGroup(byte packet, byte destination, byte source, byte priority, byte user, EamDetectorRange range, byte zone, byte part)
        {
            // The byte part is widened to int and sent in the first header long, where the other
            // detector requests put the detector number.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 52, 0, Convert.ToByte(range), destination, zone, part, 0, new List<byte>()), new List<byte>() { 53 });
        }

        public static SendValue AskDetectorState(byte packet, byte destination, byte source, byte priority, byte user, EamDetectorRange range, byte zone, int detector)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 54, 0, Convert.ToByte(range), destination, zone, detector, 0, new List<byte>()), new List<byte>() { 55 });
        }

        public static SendValue ChangeUserCode(byte packet, byte destination, byte source, byte priority, byte user, byte changeuser, string newCode)
        {
            // changeuser goes in headershort. The body is what Utils.GetByteListFromString returns
            // for the new code with arguments 6 and 0.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 64, 0, 0, destination, changeuser, 0, 0, Utils.GetByteListFromString(newCode, 6, 0)), new List<byte>() { 1 });
        }

        public static SendValue ChangeDetectorName(byte packet, byte destination, byte source, byte priority, byte user, EamDetectorRange range, byte zone, int detector, string newName)
        {
            // Same detector addressing as SetAlarm. The name body comes from
            // Utils.GetByteListFromString with arguments 50 and 0.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 66, 0, Convert.ToByte(range), destination, zone, detector, 0, Utils.GetByteListFromString(newName, 50, 0)), new List<byte>() { 1 });
        }

        public static SendValue ChangeDetectorType(byte packet, byte destination, byte source, byte priority, byte user, EamDetectorRange range, byte zone, int detector, int newType)
        {
            // The new type is sent as body bytes from Utils.SplitShortToNibbles, the same helper
            // TestControl uses for flags.
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 68, 0, Convert.ToByte(range), destination, zone, detector, 0, Utils.SplitShortToNibbles(newType)), new List<byte>() { 1 });
        }

        /// <summary>
        /// Changing the detector state.
        /// </summary>
        public static SendValue ChangeState(byte packet, byte destination, byte source, byte priority, byte user, SetStateSelectionV3 selection, EamDetectorRange range, byte zone, int detector, int group, EamSetStateAction action)
        {
            // The action enum is the single body byte, while selection and range fill the two
            // subcodes.
            List<byte> bytes = Packets.CreateEamPacket(packet, destination, source, priority, user, 70, Convert.ToByte(selection), Convert.ToByte(range), destination, zone, detector, group, new List<byte> { Convert.ToByte(action) });
            return new SendValue(bytes, new List<byte>() { 1 });
        }

        public static SendValue SetTechnicianMode(byte packet, byte destination, byte source, byte priority, byte user, TechnicianModeV3 mode)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 72, Convert.ToByte(mode), 0, destination, 0, 0, 0, new List<byte>()), new List<byte>() { 1 });
        }

        public static SendValue SetTime(byte packet, byte destination, byte source, byte priority, byte user, DateTime datetime)
        {
            // The body holds six bytes in the order day, month, year minus 2000, hour, minute,
            // second, which is the order CreateEamPacket uses for its own header timestamp. For
            // example, 2031 becomes 31. In the default unchecked context, years before 2000 or
            // after 2255 wrap instead of throwing.
            List<byte> body = new List<byte>();
            body.Add((byte)datetime.Day);
            body.Add((byte)datetime.Month);
            body.Add((byte)(datetime.Year - 2000));
            body.Add((byte)datetime.Hour);
            body.Add((byte)datetime.Minute);
            body.Add((byte)datetime.Second);
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 74, 0, 0, destination, 0, 0, 0, body), new List<byte>() { 1 });
        }

        public static SendValue SetEvacuationDirect(byte packet, byte destination, byte source, byte priority, byte user, byte hour, byte minute)
        {
            // No body is sent. The time of day travels only in the second header long, built by
            // Utils.MergeValue(minute, hour).
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 76, 0, 0, destination, 0, 0, Utils.MergeValue(minute, hour), new List<byte>()), new List<byte>() { 1 });
        }

        public static SendValue AskUserName(byte packet, byte destination, byte source, byte priority, byte user, byte askUser)
        {
            return new SendValue(Packets.CreateEamPacket(packet, destination, source, priority, user, 88, 0, 0, destination, askUser, 0, 0, new List<byte>()), new List<byte>() { 89 });
        }
    }
}
