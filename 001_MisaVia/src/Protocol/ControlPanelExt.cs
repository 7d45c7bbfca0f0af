/*
 * Builds outgoing control-panel messages as SendValue objects. Each method appends its arguments
 * to a byte list in a fixed order, turning strings into bytes with Utils.GetByteListFromString at
 * a width set per field. It then passes that list to Packets.CreateIoPacket with 17 first, then
 * destination and source, then a message number set per method, then 0x00. The packet is paired
 * with a second byte list that is {1}, empty, or, for the three Ask methods, a list holding the
 * message number of another builder in this class. The methods share no state and may be called in
 * any order.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class ControlPanelExt
    {
        /// <summary>
        /// Payload is three single bytes: state, detector, zone, in that order, sent as message 30.
        /// It has no string fields, so its length does not depend on the string converter.
        /// </summary>
        public static SendValue RemoveReport(byte destination, byte source, byte state, byte detector, byte zone)
        {
            List<byte> values = new List<byte>();
            values.Add(state);
            values.Add(detector);
            values.Add(zone);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 30, 0x00, values), new List<byte>() { 1 });

            return tr;
        }

        /// <summary>
        /// Payload order is central, centralName (width 20), fault, faultName (19), faultMessage
        /// (20), zone, zoneName (32). If the converter returns exactly the requested width, that is
        /// 1+20+1+19+20+1+32 = 94 bytes. Fields are placed by position, so reordering one or
        /// changing a width moves every later field.
        /// </summary>
        public static SendValue ReportZone(byte destination, byte source, byte central, string centralName, byte fault, string faultName, string faultMessage, byte zone, string zoneName)
        {
            List<byte> values = new List<byte>();
            values.Add(central);
            values.AddRange(Utils.GetByteListFromString(centralName, 20, 0x00));
            values.Add(fault);
            values.AddRange(Utils.GetByteListFromString(faultName, 19, 0x00));
            values.AddRange(Utils.GetByteListFromString(faultMessage, 20, 0x00));
            values.Add(zone);
            values.AddRange(Utils.GetByteListFromString(zoneName, 32, 0x00));

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 29, 0x00, values), new List<byte>() { 1 });

            return tr;
        }

        /// <summary>
        /// There is no destination parameter, so message 31 goes to 0 with an empty second list.
        /// Fields are central, centralName 20, state, stateName 19, detector, detectorName 50,
        /// zone, group and groupName 32, which is 126 bytes at the requested widths.
        /// </summary>
        public static SendValue ReportDetector(byte source, byte central, string centralName, byte state, string stateName, byte detector, string detectorName, byte zone, byte group, string groupName)
        {
            List<byte> values = new List<byte>();
            values.Add(central);
            values.AddRange(Utils.GetByteListFromString(centralName, 20, 0x00));
            values.Add(state);
            values.AddRange(Utils.GetByteListFromString(stateName, 19, 0x00));
            values.Add(detector);
            values.AddRange(Utils.GetByteListFromString(detectorName, 50, 0x00));
            values.Add(zone);
            values.Add(group);
            values.AddRange(Utils.GetByteListFromString(groupName, 32, 0x00));

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, 0, source, 31, 0x00, values), new List<byte>());

            return tr;
        }

        /// <summary>
        /// Uses the same field layout as AnalogValue, but is sent as message 38 with {1} instead of
        /// message 89 with an empty list. If that layout changes, both methods must change
        /// together.
        /// </summary>
        public static SendValue ReportDetectorTest(byte destination, byte source, byte detector, byte zone, string detectorName, byte group, string groupName, string analog, byte level)
        {
            List<byte> values = new List<byte>();
            values.Add(detector);
            values.Add(zone);
            values.AddRange(Utils.GetByteListFromString(detectorName, 50, 0x00));
            values.Add(group);
            values.AddRange(Utils.GetByteListFromString(groupName, 32, 0x00));
            // analog is a string written at width 3, not a numeric byte, and level follows it as a
            // single byte.
            values.AddRange(Utils.GetByteListFromString(analog, 3, 0x00));
            values.Add(level);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 38, 0x00, values), new List<byte>() { 1 });

            return tr;
        }

        /// <summary>
        /// Message 56 carries detector, zone and a 50-wide name. This is the same prefix
        /// DetectorName sends as message 83, which adds a trailing detectorType byte.
        /// </summary>
        public static SendValue ProgramDetectorName(byte destination, byte source, byte detector, byte zone, string detectorName)
        {
            List<byte> values = new List<byte>();
            values.Add(detector);
            values.Add(zone);
            values.AddRange(Utils.GetByteListFromString(detectorName, 50, 0x00));

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 56, 0x00, values), new List<byte>() { 1 });

            return tr;
        }


        /// <summary>
        /// Convert.ToByte on the SwitchState enum writes its underlying value and throws
        /// OverflowException if that value is outside 0–255. The message is 68 and goes to
        /// destination 0.
        /// </summary>
        public static SendValue ZoneSwitch(byte source, byte central, SwitchState state, byte zone, string zoneName)
        {
            List<byte> values = new List<byte>();
            values.Add(central);
            values.Add(Convert.ToByte(state));
            values.Add(zone);
            values.AddRange(Utils.GetByteListFromString(zoneName, 32, 0x00));

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, 0, source, 68, 0x00, values), new List<byte>());

            return tr;
        }

        /// <summary>
        /// Same layout as ZoneSwitch, with the group number and name in place of the zone, sent as
        /// message 69 to destination 0.
        /// </summary>
        public static SendValue GroupSwitch(byte source, byte central, SwitchState state, byte group, string groupName)
        {
            List<byte> values = new List<byte>();
            values.Add(central);
            values.Add(Convert.ToByte(state));
            values.Add(group);
            values.AddRange(Utils.GetByteListFromString(groupName, 32, 0x00));

            SendValue tr = new SendValue(Packets.CreateIoPacket(17,0, source, 69, 0x00, values), new List<byte>());

            return tr;
        }

        public static SendValue DetectorName(byte destination, byte source, byte detector, byte zone, string detectorName, byte detectorType)
        {
            List<byte> values = new List<byte>();
            values.Add(detector);
            values.Add(zone);
            values.AddRange(Utils.GetByteListFromString(detectorName, 50, 0x00));
            values.Add(detectorType);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 83, 0x00, values), new List<byte>());

            return tr;
        }

        /// <summary>
        /// The status byte comes after the 32-wide name, not next to the zone number. GroupName
        /// (87) repeats this layout for a group.
        /// </summary>
        public static SendValue ZoneName(byte destination, byte source, byte zone, string zoneName, byte status)
        {
            List<byte> values = new List<byte>();
            values.Add(zone);
            values.AddRange(Utils.GetByteListFromString(zoneName, 32, 0x00));
            values.Add(status);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 85, 0x00, values), new List<byte>());

            return tr;
        }

        public static SendValue GroupName(byte destination, byte source, byte group, string groupName, byte status)
        {
            List<byte> values = new List<byte>();
            values.Add(group);
            values.AddRange(Utils.GetByteListFromString(groupName, 32, 0x00));
            values.Add(status);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 87, 0x00, values), new List<byte>());

            return tr;
        }

        public static SendValue AnalogValue(byte destination, byte source, byte detector, byte zone, string detectorName, byte group, string groupName, string analog, byte level)
        {
            List<byte> values = new List<byte>();
            values.Add(detector);
            values.Add(zone);
            values.AddRange(Utils.GetByteListFromString(detectorName, 50, 0x00));
            values.Add(group);
            values.AddRange(Utils.GetByteListFromString(groupName, 32, 0x00));
            values.AddRange(Utils.GetByteListFromString(analog, 3, 0x00));
            values.Add(level);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 89, 0x00, values), new List<byte>());

            return tr;
        }


        /// <summary>
        /// The time stamp is six single bytes in year, month, day, hour, minute, second order,
        /// which differs from the Day, Month, Year order EamPacket reads. Because each part is a
        /// byte, a four-digit year cannot be passed. centralName uses width 21 here, not the 20 of
        /// ReportZone. The payload totals 1+21+1+6+3+20+33+59 = 144 bytes at the requested widths.
        /// </summary>
        public static SendValue LogItem(byte destination, byte source, byte central, string centralName, byte location, byte year, byte month, byte day, byte hour, byte minute, byte second, string analog, string commandString, string locationString, string messageString)
        {
            List<byte> values = new List<byte>();
            values.Add(central);
            values.AddRange(Utils.GetByteListFromString(centralName, 21, 0x00));
            values.Add(location);
            values.Add(year);
            values.Add(month);
            values.Add(day);
            values.Add(hour);
            values.Add(minute);
            values.Add(second);
            values.AddRange(Utils.GetByteListFromString(analog, 3, 0x00));
            values.AddRange(Utils.GetByteListFromString(commandString, 20, 0x00));
            values.AddRange(Utils.GetByteListFromString(locationString, 33, 0x00));
            values.AddRange(Utils.GetByteListFromString(messageString, 59, 0x00));

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 91, 0x00, values), new List<byte>());

            return tr;
        }

        public static SendValue StState(byte destination, byte source, byte detector, byte zone, string detectorName, byte group, string groupName, bool inService, bool inTest, string analog)
        {
            List<byte> values = new List<byte>();
            values.Add(detector);
            values.Add(zone);
            values.AddRange(Utils.GetByteListFromString(detectorName, 50, 0x00));
            values.Add(group);
            values.AddRange(Utils.GetByteListFromString(groupName, 32, 0x00));
            // Convert.ToByte writes each bool as 1 for true and 0 for false, with inService before
            // inTest. This message's number, 103, is the value AskGroupItem lists.
            values.Add(Convert.ToByte(inService));
            values.Add(Convert.ToByte(inTest));
            values.AddRange(Utils.GetByteListFromString(analog, 3, 0x00));
            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 103, 0x00, values), new List<byte>());

            return tr;
        }

        /// <summary>
        /// Unlike ReportDetector, the zone name follows the detector name directly and central
        /// comes after both names. That gives 119 bytes at the requested widths, sent as message
        /// 126.
        /// </summary>
        public static SendValue DetectorZoneName(byte destination, byte source, byte detector, byte zone, string detectorName, string zoneName, byte central, byte group, string groupName, byte detectorType)
        {
            List<byte> values = new List<byte>();
            values.Add(detector);
            values.Add(zone);
            values.AddRange(Utils.GetByteListFromString(detectorName, 50, 0x00));
            values.AddRange(Utils.GetByteListFromString(zoneName, 32, 0x00));
            values.Add(central);
            values.Add(group);
            values.AddRange(Utils.GetByteListFromString(groupName, 32, 0x00));
            values.Add(detectorType);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 126, 0x00, values), new List<byte>());

            return tr;
        }

        /// <summary>
        /// The code is written at width 6 and sent as message 127, the number AskAccesCodeLevel1
        /// puts in its second list.
        /// </summary>
        public static SendValue AccesCodeLevel1(byte destination, byte source, string code)
        {
            List<byte> values = new List<byte>();

            values.AddRange(Utils.GetByteListFromString(code, 6, 0x00));

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 127, 0x00, values), new List<byte>());

            return tr;
        }

        /// <summary>
        /// The payload is empty. The second list holds 127, the message number AccesCodeLevel1
        /// builds.
        /// </summary>
        public static SendValue AskAccesCodeLevel1(byte destination, byte source)
        {
            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 128, 0x00, new List<byte>()), new List<byte>() { 127 });

            return tr;
        }

        /// <summary>
        /// Same 6-wide code payload as AccesCodeLevel1, but sent as message 129 with {1}.
        /// </summary>
        public static SendValue SetAccesCodeLevel1(byte destination, byte source, string code)
        {
            List<byte> values = new List<byte>();

            values.AddRange(Utils.GetByteListFromString(code, 6, 0x00));

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 129, 0x00, values), new List<byte>() { 1 });

            return tr;
        }

        /// <summary>
        /// The payload is detector then zone. The second list holds 131, the message number
        /// DetectorType builds, followed by 3.
        /// </summary>
        public static SendValue AskDetectorType(byte destination, byte source, byte detector, byte zone)
        {
            List<byte> values = new List<byte>();

            values.Add(detector);
            values.Add(zone);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 130, 0x00, values), new List<byte>() { 131, 3 });

            return tr;
        }

        public static SendValue DetectorType(byte destination, byte source, byte detector, byte zone, byte detectorType)
        {
            List<byte> values = new List<byte>();

            values.Add(detector);
            values.Add(zone);
            values.Add(detectorType);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 131, 0x00, values), new List<byte>());

            return tr;
        }

        /// <summary>
        /// Writes the same three bytes as DetectorType (detector, zone, type), but as message 132
        /// with {1}.
        /// </summary>
        public static SendValue SetDetectorType(byte destination, byte source, byte detector, byte zone, byte detectorType)
        {
            List<byte> values = new List<byte>();

            values.Add(detector);
            values.Add(zone);
            values.Add(detectorType);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 132, 0x00, values), new List<byte>() { 1 });

            return tr;
        }


        /// <summary>
        /// AskGroupItemValue goes through Convert.ToByte, so its underlying value must fit in
        /// 0–255. The second list holds 103, the message number StState builds.
        /// </summary>
        public static SendValue AskGroupItem(byte destination, byte source, AskGroupItemValue value, byte group)
        {
            List<byte> values = new List<byte>();

            values.Add(Convert.ToByte(value));
            values.Add(group);

            SendValue tr = new SendValue(Packets.CreateIoPacket(17, destination, source, 133, 0x00, values), new List<byte>() { 103 });

            return tr;
        }

        /// <summary>
        /// Sent to destination 0 as message 37, with three raw status bytes after the names. Widths
        /// here are 21 for centralName and 33 for groupName, one more than ReportDetector uses, so
        /// widths must be copied per message rather than shared. The payload is 59 bytes at the
        /// requested widths.
        /// </summary>
        public static SendValue GroupStatus(byte source, byte central, string centralName, byte group, string groupName, byte inTest, byte outService, byte inGroup)
        {
            List<byte> values = new List<byte>();

            values.Add(central);
            values.AddRange(Utils.GetByteListFromString(centralName, 21, 0x00));
            values.Add(group);
            values.AddRange(Utils.GetByteListFromString(groupName, 33, 0x00));
            values.Add(inTest);
            values.Add(outService);
            values.Add(inGroup);


            SendValue tr = new SendValue(Packets.CreateIoPacket(17, 0, source, 37, 0x00, values), new List<byte>());

            return tr;
        }
    }
}
