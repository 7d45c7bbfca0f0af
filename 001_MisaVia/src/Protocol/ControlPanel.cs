/*
 * Builds outgoing control-panel protocol messages. Each method packs its arguments into a byte
 * list in a fixed field order and hands it to Packets.CreateIoPacket, with the leading byte 0x11,
 * the destination, the source, a one-byte command and a trailing 0x00. The packet is wrapped in a
 * SendValue together with a second list of command bytes naming the replies the message expects,
 * such as 0x01 (the command Ack builds) or the answer command for an Ask method. Strings go
 * through Utils.GetByteListFromString with a per-field width and 0x00 fill, while bools and enums
 * become single bytes via Convert.ToByte. The methods share no state and can be called in any
 * order; those without a destination parameter address 0x00.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    /// <summary>
    /// Most Ask methods send command N and list N+1 among their expected replies; AskLedState is
    /// the exception, since 0x34 waits for 0x33. Every answer builder passes an empty reply list
    /// except NewTime, which waits for 0x01. Each call allocates its own data and reply lists, so
    /// no call sees another's bytes.
    /// </summary>
    public static class ControlPanel
    {
        #region Acknowledge (0x10)

        /// <summary>
        /// Sends command 0x01 with the one-byte code as its only payload. Many methods below put
        /// 0x01 in their reply list, so this is the message they wait for. Ack itself lists no
        /// reply.
        /// </summary>
        public static SendValue Ack(byte destination, byte source, byte code)
        {
            // The payload is exactly one byte. For example, code 0x07 gives data {0x07}.
            List<byte> data = new List<byte>();
            data.Add(code);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x01, 0x00, data),
                new List<byte>());
        }

        /// <summary>
        /// Command 0x02 with an empty payload and an empty reply list.
        /// </summary>
        public static SendValue Repeat(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x02, 0x00, new List<byte>()),
                new List<byte>());
        }

        /// <summary>
        /// Command 0x03 with no payload. AskDetectorName, AskZoneName, AskGroupName,
        /// AskAnalogValue, AskStState, AskDetectorZoneName and SetStState all accept 0x03 as a
        /// reply in place of their normal answer.
        /// </summary>
        public static SendValue Absent(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x03, 0x00, new List<byte>()),
                new List<byte>());
        }

        /// <summary>
        /// Command 0x05 with no payload. Its reply list {0x01, 0x06} names two commands: the one
        /// Ack builds and the one Restarted builds.
        /// </summary>
        public static SendValue Ok(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x05, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x01, 0x06
                    }
                );
        }

        /// <summary>
        /// Command 0x06 with no payload. It is one of the two replies Ok lists.
        /// </summary>
        public static SendValue Restarted(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x06, 0x00, new List<byte>()),
                new List<byte>());
        }

        /// <summary>
        /// Command 0x07 with no payload and no expected reply.
        /// </summary>
        public static SendValue Slave(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x07, 0x00, new List<byte>()),
                new List<byte>());
        }

        /// <summary>
        /// Command 0x12 with no payload. It waits for 0x19, the command that Version builds.
        /// </summary>
        public static SendValue Present(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x12, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x19
                    }
                );
        }

        #endregion

        #region Startup (0x13)

        /// <summary>
        /// Addressed to 0x00, since there is no destination parameter. Convert.ToByte on the enum
        /// uses its underlying value and throws OverflowException if that value falls outside 0 to
        /// 255.
        /// </summary>
        public static SendValue StartUp(byte source, LanguageV3 language)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(language));
            return new SendValue(Packets.CreateIoPacket(0x11, 0x00, source, 0x13, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region SwithLanguage (0x14)

        /// <summary>
        /// Builds the same one-byte language payload as StartUp. Only the command differs (0x14
        /// instead of 0x13), so the receiver tells the two apart by command alone.
        /// </summary>
        public static SendValue Language(byte source, LanguageV3 language)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(language));
            return new SendValue(Packets.CreateIoPacket(0x11, 0x00, source, 0x14, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region Message (0x15)

        /// <summary>
        /// Addressed to 0x00 and expects no reply. The payload is the kind byte followed by the
        /// message text in a 40-byte field, which gives 41 bytes when the text fills its width.
        /// </summary>
        public static SendValue Message(byte source, byte kind, string message)
        {
            List<byte> data = new List<byte>();
            data.Add(kind);
            // The kind byte must come first. Swapping these two steps would make the first text
            // byte be read as the kind.
            data.AddRange(Utils.GetByteListFromString(message, 40, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, 0x00, source, 0x15, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskTime (0x16)

        /// <summary>
        /// No payload. It waits for 0x17, the command NewTime builds.
        /// </summary>
        public static SendValue AskTime(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x16, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x17
                    }
                );
        }

        #endregion

        #region NewTime (0x17)

        /// <summary>
        /// Writes six single bytes in the order year, month, day, hour, minute, second. Nothing
        /// checks their ranges, so a caller passing month 13 sends 13 unchanged. Unlike the other
        /// answer builders, this one waits for 0x01.
        /// </summary>
        public static SendValue NewTime(byte destination, byte source, byte year, byte month, byte day, byte hour,
            byte minute, byte second)
        {
            List<byte> data = new List<byte>();
            data.Add(year);
            data.Add(month);
            data.Add(day);
            data.Add(hour);
            data.Add(minute);
            data.Add(second);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x17, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region GeneralInfo (0x18)

        /// <summary>
        /// The source byte appears twice: once as the packet source and again as the first payload
        /// byte. The booleans become 1 or 0.
        /// </summary>
        public static SendValue GeneralInfo(byte destination, byte source, string centralName, bool token, bool backbeep)
        {
            List<byte> data = new List<byte>();
            data.Add(source);
            // Central name field is 20 bytes wide. The token flag that follows sits just after it.
            data.AddRange(Utils.GetByteListFromString(centralName, 20, 0x00));
            data.Add(Convert.ToByte(token));
            // Three fixed 0x20 bytes sit between the token flag and the backbeep flag. Removing or
            // reordering them moves the backbeep byte.
            data.Add(0x20);
            data.Add(0x20);
            data.Add(0x20);
            data.Add(Convert.ToByte(backbeep));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x18, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region Version (0x19)

        /// <summary>
        /// Payload is two raw bytes with no reply listed. For example, mainVersion 3 and subVersion
        /// 2 give data {0x03, 0x02}.
        /// </summary>
        public static SendValue Version(byte destination, byte source, byte mainVersion, byte subVersion)
        {
            List<byte> data = new List<byte>();
            data.Add(mainVersion);
            data.Add(subVersion);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x19, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region ReportDetector (0x20)

        /// <summary>
        /// Addressed to 0x00 and expects no reply. With each string filling its width (19, 28, 20),
        /// the payload is 1+1+19+1+28+1+1+20 = 72 bytes.
        /// </summary>
        public static SendValue ReportDetector(byte source, byte central, byte state, string stateName, byte detector,
            string detectorName, byte zone, byte group, string groupName)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            data.Add(state);
            // The state name follows the state byte directly; the detector byte comes after this
            // 19-byte field.
            data.AddRange(Utils.GetByteListFromString(stateName, 19, 0x00));
            data.Add(detector);
            data.AddRange(Utils.GetByteListFromString(detectorName, 28, 0x00));
            data.Add(zone);
            data.Add(group);
            data.AddRange(Utils.GetByteListFromString(groupName, 20, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, 0x00, source, 0x20, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region ReportZone (0x21)

        /// <summary>
        /// Unlike ReportDetector, this one takes a destination and waits for 0x01. The fields are
        /// central, fault, fault name (19), fault message (20), zone and zone name (20), which is
        /// 62 bytes when each string fills its width.
        /// </summary>
        public static SendValue ReportZone(byte destination, byte source, byte central, byte fault, string faultName,
            string faultMessage, byte zone, string zoneName)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            data.Add(fault);
            data.AddRange(Utils.GetByteListFromString(faultName, 19, 0x00));
            data.AddRange(Utils.GetByteListFromString(faultMessage, 20, 0x00));
            data.Add(zone);
            data.AddRange(Utils.GetByteListFromString(zoneName, 20, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x21, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region ReportGeneral (0x22)

        /// <summary>
        /// Fields in order: central, central name (20), fault, fault name (19), fault message (32).
        /// That totals 1+20+1+19+32 = 73 bytes when every string fills its width.
        /// </summary>
        public static SendValue ReportGeneral(byte destination, byte source, byte central, string centralName, byte fault,
            string faultName, string faultMessage)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            data.AddRange(Utils.GetByteListFromString(centralName, 20, 0x00));
            data.Add(fault);
            data.AddRange(Utils.GetByteListFromString(faultName, 19, 0x00));
            data.AddRange(Utils.GetByteListFromString(faultMessage, 32, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x22, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region RemoveReport (0x23)

        /// <summary>
        /// Three single bytes in the fixed order central, zone, removeGroup. The message waits for
        /// 0x01.
        /// </summary>
        public static SendValue RemoveReport(byte destination, byte source, byte central, byte zone, byte removeGroup)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            data.Add(zone);
            data.Add(removeGroup);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x23, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region ReportTest (0x24)

        /// <summary>
        /// Builds the same field layout as AnalogValue: detector, zone, detector name (28), group,
        /// group name (20), analog text (3) and level. That is 55 bytes when each string fills its
        /// width. Only the command (0x24) and the expected reply 0x01 differ.
        /// </summary>
        public static SendValue ReportDetectorTest(byte destination, byte source, byte detector, byte zone,
             string detectorName, byte group, string groupName, string analog, byte level)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            data.AddRange(Utils.GetByteListFromString(detectorName, 28, 0x00));
            data.Add(group);
            data.AddRange(Utils.GetByteListFromString(groupName, 20, 0x00));
            // The analog reading is passed as text in a 3-byte field, not as a number.
            data.AddRange(Utils.GetByteListFromString(analog, 3, 0x00));
            data.Add(level);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x24, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region AskRelayState (0x28)

        /// <summary>
        /// One byte selects the relay card. The message waits for 0x29, the command RelayState
        /// builds.
        /// </summary>
        public static SendValue AskRelayState(byte destination, byte source, byte relaycard)
        {
            List<byte> data = new List<byte>();
            data.Add(relaycard);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x28, 0x00, data),
                new List<byte>
                    {
                        0x29
                    }
                );
        }

        #endregion

        #region RelayState (0x29)

        /// <summary>
        /// The card byte is followed by whatever bytes Utils.SplitShortToNibbles returns for
        /// status. The payload length therefore depends on that helper.
        /// </summary>
        public static SendValue RelayState(byte destination, byte source, byte relaycard, int status)
        {
            List<byte> data = new List<byte>();
            data.Add(relaycard);
            data.AddRange(Utils.SplitShortToNibbles(status));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x29, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region Key (0x30)

        /// <summary>
        /// The key enum is reduced to one byte via Convert.ToByte, which throws OverflowException
        /// for an underlying value above 255. The message waits for 0x01.
        /// </summary>
        public static SendValue Key(byte destination, byte source, CpKeyValue key)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(key));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x30, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region EvacuationStatus (0x31)

        /// <summary>
        /// The bool becomes 1 for true and 0 for false, as a single payload byte. The message waits
        /// for 0x01.
        /// </summary>
        public static SendValue EvacuationStatus(byte destination, byte source, bool evacuation)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(evacuation));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x31, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region Beeper (0x32)

        /// <summary>
        /// One enum byte for the beeper state. The message waits for 0x01.
        /// </summary>
        public static SendValue Beeper(byte destination, byte source, BeeperState state)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(state));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x32, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region LedState (0x33)

        /// <summary>
        /// Addressed to 0x00 with no reply listed. The payload is the central byte, one byte per
        /// group from GroupLedState.Packet(), then the two LED bytes. Four groups give 1+4+2 = 7
        /// bytes, and an empty list gives 3.
        /// </summary>
        public static SendValue LedState(byte source, byte central, List<GroupLedState> stateGroup, byte outServiceLed,
            byte otherLed)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            // Group bytes are written in list order, so the caller's ordering decides which
            // position each group occupies. A null list throws NullReferenceException here.
            foreach (GroupLedState group in stateGroup)
            {
                data.Add(group.Packet());
            }
            data.Add(outServiceLed);
            data.Add(otherLed);
            return new SendValue(Packets.CreateIoPacket(0x11, 0x00, source, 0x33, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskLedState (0x34)

        /// <summary>
        /// No payload. It waits for 0x33, the LedState command, not for 0x35.
        /// </summary>
        public static SendValue AskLedState(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x34, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x33
                    }
                );
        }

        #endregion

        #region AskZoneAnalog (0x35)

        /// <summary>
        /// One zone byte. The message waits for 0x36, the command ZoneAnalog builds.
        /// </summary>
        public static SendValue AskZoneAnalog(byte destination, byte source, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x35, 0x00, data),
                new List<byte>
                    {
                        0x36
                    }
                );
        }

        #endregion

        #region ZoneAnalog (0x36)

        /// <summary>
        /// The zone and xp flag come first, then the analog bytes appended unchanged, with no fixed
        /// width. The payload length is 2 plus the list length, and a null list makes AddRange
        /// throw ArgumentNullException.
        /// </summary>
        public static SendValue ZoneAnalog(byte destination, byte source, byte zone, bool xp, List<byte> analog)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);
            data.Add(Convert.ToByte(xp));
            // AddRange copies the caller's bytes into data, so changing the analog list afterwards
            // does not alter this payload.
            data.AddRange(analog);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x36, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region Silence (0x40)

        /// <summary>
        /// No payload. The message waits for 0x01.
        /// </summary>
        public static SendValue Silence(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x40, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region Reset (0x41)

        /// <summary>
        /// Addressed to 0x00 with no payload and no reply listed.
        /// </summary>
        public static SendValue Reset(byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, 0x00, source, 0x41, 0x00, new List<byte>()),
                new List<byte>());
        }

        #endregion

        #region EvacDelayed (0x42-43)

        /// <summary>
        /// One method covers two commands: on selects 0x43 and off selects 0x42. The (byte) cast is
        /// needed because the conditional over integer literals yields an int.
        /// </summary>
        public static SendValue EvacDelayed(byte destination, byte source, bool on)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, (byte)(on ? 0x43 : 0x42), 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region ZoneSwitch (0x44)

        /// <summary>
        /// Addressed to 0x00 with no reply. The payload is central, state byte, zone and zone name
        /// (20), which is 23 bytes when the name fills its width.
        /// </summary>
        public static SendValue ZoneSwitch(byte source, byte central, SwitchState state, byte zone,
            string zoneName)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            data.Add(Convert.ToByte(state));
            data.Add(zone);
            data.AddRange(Utils.GetByteListFromString(zoneName, 20, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, 0x00, source, 0x44, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region GroupSwitch (0x45)

        /// <summary>
        /// Same layout as ZoneSwitch but with a group number and name; only the command (0x45)
        /// tells them apart.
        /// </summary>
        public static SendValue GroupSwitch(byte source, byte central, SwitchState state, byte group,
            string groupName)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            data.Add(Convert.ToByte(state));
            data.Add(group);
            data.AddRange(Utils.GetByteListFromString(groupName, 20, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, 0x00, source, 0x45, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region EvacuationOff (0x46)

        /// <summary>
        /// No payload. The message waits for 0x01.
        /// </summary>
        public static SendValue EvacuationOff(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x46, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region EvacuationOn (0x47)

        /// <summary>
        /// One group byte. The message waits for 0x01.
        /// </summary>
        public static SendValue EvacuationOn(byte destination, byte source, byte group)
        {
            List<byte> data = new List<byte>();
            data.Add(group);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x47, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region TechnicianControl (0x4F)

        /// <summary>
        /// One enum byte for the mode. The message waits for 0x01.
        /// </summary>
        public static SendValue TechnicianControl(byte destination, byte source, TechnicianModeV3 mode)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(mode));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x4F, 0x00, data),
                new List<byte>
                    {
                        0x01
                    }
                );
        }

        #endregion

        #region AskCentralName (0x50)

        public static SendValue AskCentralName(byte destination, byte source)
        {
            // The reply list holds 0x51, the CentralName command.
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x50, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x51
                    }
                );
        }

        #endregion

        #region CentralName (0x51)

        /// <summary>
        /// The payload is the central byte, the name in a 20-byte field, then a fixed trailing
        /// 0x02. It is sent as the answer to AskCentralName.
        /// </summary>
        public static SendValue CentralName(byte destination, byte source, byte central, string centralName)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            data.AddRange(Utils.GetByteListFromString(centralName, 20, 0x00));
            // This constant is always appended after the name, so the payload ends with it
            // regardless of input.
            data.Add(0x02);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x51, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskDetectorName (0x52)

        /// <summary>
        /// Detector then zone. The reply list accepts either 0x53 (DetectorName) or 0x03 (the
        /// command Absent builds).
        /// </summary>
        public static SendValue AskDetectorName(byte destination, byte source, byte detector, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x52, 0x00, data),
                new List<byte>
                    {
                        0x53, 0x03
                    }
                );
        }

        #endregion

        #region DetectorName (0x53)

        /// <summary>
        /// Detector, zone, then the name in a 28-byte field. Its first two bytes match the request
        /// built by AskDetectorName.
        /// </summary>
        public static SendValue DetectorName(byte destination, byte source, byte detector, byte zone, string detectorName)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            data.AddRange(Utils.GetByteListFromString(detectorName, 28, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x53, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskZoneName (0x54)

        /// <summary>
        /// One zone byte. The message accepts 0x55 (ZoneName) or 0x03 as the reply.
        /// </summary>
        public static SendValue AskZoneName(byte destination, byte source, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x54, 0x00, data),
                new List<byte>
                    {
                        0x55, 0x03
                    }
                );
        }

        #endregion

        #region ZoneName (0x55)

        /// <summary>
        /// Zone byte followed by the name in a 20-byte field, with no reply listed.
        /// </summary>
        public static SendValue ZoneName(byte destination, byte source, byte zone, string zoneName)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);
            data.AddRange(Utils.GetByteListFromString(zoneName, 20, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x55, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskGroupName (0x56)

        /// <summary>
        /// One group byte. The message accepts 0x57 (GroupName) or 0x03 as the reply.
        /// </summary>
        public static SendValue AskGroupName(byte destination, byte source, byte group)
        {
            List<byte> data = new List<byte>();
            data.Add(group);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x56, 0x00, data),
                new List<byte>
                    {
                        0x57, 0x03
                    }
                );
        }

        #endregion

        #region GroupName (0x57)

        /// <summary>
        /// Group byte followed by the name in a 20-byte field, with no reply listed.
        /// </summary>
        public static SendValue GroupName(byte destination, byte source, byte group, string groupName)
        {
            List<byte> data = new List<byte>();
            data.Add(group);
            data.AddRange(Utils.GetByteListFromString(groupName, 20, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x57, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskAnalogValue (0x58)

        /// <summary>
        /// Detector then zone. The message accepts 0x59 (AnalogValue) or 0x03 as the reply.
        /// </summary>
        public static SendValue AskAnalogValue(byte destination, byte source, byte detector, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x58, 0x00, data),
                new List<byte>
                    {
                        0x59, 0x03
                    }
                );
        }

        #endregion

        #region AnalogValue (0x59)

        /// <summary>
        /// Same bytes as ReportDetectorTest for the same arguments, but sent as command 0x59 with
        /// no reply listed.
        /// </summary>
        public static SendValue AnalogValue(byte destination, byte source, byte detector, byte zone,
            string detectorName, byte group, string groupName, string analog, byte level)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            data.AddRange(Utils.GetByteListFromString(detectorName, 28, 0x00));
            data.Add(group);
            data.AddRange(Utils.GetByteListFromString(groupName, 20, 0x00));
            data.AddRange(Utils.GetByteListFromString(analog, 3, 0x00));
            data.Add(level);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x59, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskLogItem (0x5A)

        /// <summary>
        /// Two enum bytes in the order value then selection. The message waits for 0x5B, the
        /// command LogItem builds.
        /// </summary>
        public static SendValue AskLogItem(byte destination, byte source, AskLogValue value, AskLogSelection selection)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(value));
            data.Add(Convert.ToByte(selection));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x5A, 0x00, data),
                new List<byte>
                    {
                        0x5B
                    }
                );
        }

        #endregion

        #region LogItem (0x5B)

        /// <summary>
        /// Eight single bytes (central, location and a six-byte timestamp), then four text fields
        /// of 3, 20, 21 and 37 bytes. That totals 8+81 = 89 bytes when each string fills its width.
        /// </summary>
        public static SendValue LogItem(byte destination, byte source, byte central, byte location, byte year,
            byte month, byte day, byte hour, byte minute, byte second, string analog, string commandString,
            string locationString, string messageString)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            data.Add(location);
            data.Add(year);
            data.Add(month);
            data.Add(day);
            data.Add(hour);
            data.Add(minute);
            data.Add(second);
            // The text fields follow the timestamp directly. Changing any width shifts every field
            // after it.
            data.AddRange(Utils.GetByteListFromString(analog, 3, 0x00));
            data.AddRange(Utils.GetByteListFromString(commandString, 20, 0x00));
            data.AddRange(Utils.GetByteListFromString(locationString, 21, 0x00));
            data.AddRange(Utils.GetByteListFromString(messageString, 37, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x5B, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskEvacuationDirect (0x5C)

        /// <summary>
        /// No payload. The message waits for 0x5D, the command EvacuationDirect builds.
        /// </summary>
        public static SendValue AskEvacuationDirect(byte destination, byte source)
        {
            return new SendValue(
                Packets.CreateIoPacket(0x11, destination, source, 0x5C, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x5D
                    }
                );
        }

        #endregion

        #region EvacuationDirect (0x5D)

        /// <summary>
        /// Two raw bytes, hour then minute, with no range check.
        /// </summary>
        public static SendValue EvacuationDirect(byte destination, byte source, byte hour, byte minute)
        {
            List<byte> data = new List<byte>();
            data.Add(hour);
            data.Add(minute);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x5D, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region SetEvacuationDirect (0x5E)

        /// <summary>
        /// Same hour and minute payload as EvacuationDirect, but sent as command 0x5E and waiting
        /// for 0x01.
        /// </summary>
        public static SendValue SetEvacuationDirect(byte destination, byte source, byte hour, byte minute)
        {
            List<byte> data = new List<byte>();
            data.Add(hour);
            data.Add(minute);
            return
                new SendValue(
                    Packets.CreateIoPacket(0x11, destination, source, 0x5E, 0x00, data),
                    new List<byte>
                        {
                            0x01
                        }
                );
        }

        #endregion

        #region AskAccesCodeLevel2 (0x5F)

        /// <summary>
        /// No payload. The message waits for 0x60, the command AccesCodeLevel2 builds.
        /// </summary>
        public static SendValue AskAccesCodeLevel2(byte destination, byte source)
        {
            return new SendValue(
                Packets.CreateIoPacket(0x11, destination, source, 0x5F, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x60
                    }
                );
        }

        #endregion

        #region AccesCodeLevel2 (0x60)

        /// <summary>
        /// The code string goes into a 6-byte field, and no reply is listed.
        /// </summary>
        public static SendValue AccesCodeLevel2(byte destination, byte source, string code)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.GetByteListFromString(code, 6, 0x00));
            return
                new SendValue(
                    Packets.CreateIoPacket(0x11, destination, source, 0x60, 0x00, data),
                    new List<byte>());
        }

        #endregion

        #region SetAccesCodeLevel2 (0x61)

        /// <summary>
        /// Same 6-byte code field as AccesCodeLevel2, but sent as 0x61 and waiting for 0x01.
        /// </summary>
        public static SendValue SetAccesCodeLevel2(byte destination, byte source, string code)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.GetByteListFromString(code, 6, 0x00));
            return
                new SendValue(
                    Packets.CreateIoPacket(0x11, destination, source, 0x61, 0x00, data),
                    new List<byte>
                        {
                            0x01
                        });
        }

        #endregion

        #region AskPeriphery (0x62)

        /// <summary>
        /// One enum byte selects what is asked. The message waits for 0x63, the command Periphery
        /// builds.
        /// </summary>
        public static SendValue AskPeriphery(byte destination, byte source, AskPeripheryValue kind)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(kind));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x62, 0x00, data),
                new List<byte>
                    {
                        0x63
                    }
                );
        }

        #endregion

        #region Periphery (0x63)

        /// <summary>
        /// One byte per status, in list order, each converted by Convert.ToByte. An empty list
        /// sends an empty payload, and a null list throws NullReferenceException.
        /// </summary>
        public static SendValue Periphery(byte destination, byte source, List<AskPeripheryStatus> periphery)
        {
            List<byte> data = new List<byte>();
            foreach (AskPeripheryStatus item in periphery)
            {
                data.Add(Convert.ToByte(item));
            }
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x63, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskCentralVersion (0x64)

        /// <summary>
        /// No payload. The message waits for 0x65, the command CentralVersion builds.
        /// </summary>
        public static SendValue AskCentralVersion(byte destination, byte source)
        {
            return new SendValue(
                Packets.CreateIoPacket(0x11, destination, source, 0x64, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x65
                    }
                );
        }

        #endregion

        #region CentralVersion (0x65)

        /// <summary>
        /// The version is sent as text in a 5-byte field, not as the two raw bytes that Version
        /// uses.
        /// </summary>
        public static SendValue CentralVersion(byte destination, byte source, string version)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.GetByteListFromString(version, 5, 0x00));
            return new SendValue(
                Packets.CreateIoPacket(0x11, destination, source, 0x65, 0x00, data),
                new List<byte>());
        }

        #endregion

        #region AskStState (0x66)
        /// <summary>
        /// Detector then zone. The reply list names 0x03 first and 0x67 (StState) second.
        /// </summary>
        public static SendValue AskStState(byte destination, byte source, byte detector, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x66, 0x00, data),
                new List<byte>
                    {
                        0x03, 0x67
                    }
                );
        }
        #endregion

        #region StState (0x67)
        /// <summary>
        /// Same leading layout as AnalogValue up to the group name, then two flag bytes: inService,
        /// then inTest. Each flag is 1 or 0.
        /// </summary>
        public static SendValue StState(byte destination, byte source, byte detector, byte zone,
             string detectorName, byte group, string groupName, bool inService, bool inTest)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            data.AddRange(Utils.GetByteListFromString(detectorName, 28, 0x00));
            data.Add(group);
            data.AddRange(Utils.GetByteListFromString(groupName, 20, 0x00));
            data.Add(Convert.ToByte(inService));
            data.Add(Convert.ToByte(inTest));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x67, 0x00, data),
                new List<byte>());
        }
        #endregion

        #region SetStState (0x68)
        /// <summary>
        /// Five single bytes: selection, service flag, setIn flag, detector, then one byte that
        /// holds a zone or a group. The reply list accepts 0x03 or 0x01.
        /// </summary>
        public static SendValue SetStState(byte destination, byte source, SetStateSelectionV3 selection, bool service, bool setIn, byte detector, byte zoneOrGroup)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(selection));
            data.Add(Convert.ToByte(service));
            data.Add(Convert.ToByte(setIn));
            data.Add(detector);
            data.Add(zoneOrGroup);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x68, 0x00, data),
                new List<byte>
                    {
                        0x03, 0x01
                    }
                );
        }
        #endregion

        #region AskDetectorTestState (0x6C)
        /// <summary>
        /// No payload. The message waits for 0x6D, the command DetectorTestState builds.
        /// </summary>
        public static SendValue AskDetectorTestState(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x6C, 0x00, new List<byte>()),
                    new List<byte>
                        {
                            0x6D
                        }
                    );
        }
        #endregion

        #region DetectorTestState (0x6D)
        /// <summary>
        /// Byte order is start flag, zone, central. The central byte comes last here, unlike the
        /// report messages above, where it leads.
        /// </summary>
        public static SendValue DetectorTestState(byte destination, byte source, bool start, byte zone, byte central)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(start));
            data.Add(zone);
            data.Add(central);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x6D, 0x00, data),
                new List<byte>());
        }
        #endregion

        #region SetDetectorTest (0x6E)
        /// <summary>
        /// Start flag then zone, without the central byte that DetectorTestState carries. The
        /// message waits for 0x01.
        /// </summary>
        public static SendValue SetDetectorTest(byte destination, byte source, bool start, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(start));
            data.Add(zone);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x6E, 0x00, data),
                    new List<byte>
                        {
                            0x01
                        });
        }
        #endregion

        #region AskTokenControlState (0x6F)
        /// <summary>
        /// No payload. The message waits for 0x70, the command TokenControlState builds.
        /// </summary>
        public static SendValue AskTokenControlState(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x6F, 0x00, new List<byte>()),
                    new List<byte>
                        {
                            0x70
                        });
        }
        #endregion

        #region TokenControlState (0x70)
        /// <summary>
        /// One flag byte, 1 or 0, with no reply listed.
        /// </summary>
        public static SendValue TokenControlState(byte destination, byte source, bool start)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(start));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x70, 0x00, data),
                new List<byte>());
        }
        #endregion

        #region SetTokenControlState (0x71)
        /// <summary>
        /// Same one-flag payload as TokenControlState, but sent as 0x71 and waiting for 0x01.
        /// </summary>
        public static SendValue SetTokenControlState(byte destination, byte source, bool start)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(start));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x71, 0x00, data),
                    new List<byte>
                        {
                            0x01
                        });
        }
        #endregion

        #region AskLastAlarmFail (0x72)
        /// <summary>
        /// One enum byte. The message waits for 0x73, the command LastAlarmFail builds.
        /// </summary>
        public static SendValue AskLastAlarmFail(byte destination, byte source, AskLastAlarmFailValue value)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(value));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x72, 0x00, data),
                new List<byte>
                    {
                        0x73
                    });
        }
        #endregion

        #region LastAlarmFail (0x73)
        /// <summary>
        /// Four single bytes (central, detector, zone, event type), then the event name in a
        /// 16-byte field. That is 20 bytes when the name fills its width.
        /// </summary>
        public static SendValue LastAlarmFail(byte destination, byte source, byte central, byte detector, byte zone, byte eventType, string eventName)
        {
            List<byte> data = new List<byte>();
            data.Add(central);
            data.Add(detector);
            data.Add(zone);
            data.Add(eventType);
            data.AddRange(Utils.GetByteListFromString(eventName, 16, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x73, 0x00, data),
                new List<byte>());
        }
        #endregion

        #region AskGroupInUse (0x74)
        /// <summary>
        /// No payload. The message waits for 0x75, the command GroupInUse builds.
        /// </summary>
        public static SendValue AskGroupInUse(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x74, 0x00, new List<byte>()),
                new List<byte>
                    {
                        0x75
                    });
        }
        #endregion

        #region GroupInUse (0x75)
        /// <summary>
        /// The group bytes are copied unchanged; the payload length equals the list length, and a
        /// null list throws ArgumentNullException.
        /// </summary>
        public static SendValue GroupInUse(byte destination, byte source, List<byte> groups)
        {
            List<byte> data = new List<byte>();
            data.AddRange(groups);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x75, 0x00, data),
                new List<byte>());
        }
        #endregion

        #region SetGroupInUse (0x76)
        /// <summary>
        /// Same raw group payload as GroupInUse, but sent as 0x76 and waiting for 0x01.
        /// </summary>
        public static SendValue SetGroupInUse(byte destination, byte source, List<byte> groups)
        {
            List<byte> data = new List<byte>();
            data.AddRange(groups);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x76, 0x00, data),
                new List<byte>
                    {
                        0x01
                    });
        }
        #endregion

        #region AskNextPreviousDetectorSt (0x77)
        /// <summary>
        /// Detector, zone, then the action enum as one byte. The message waits for 0x78, the
        /// command NextPreviousDetectorSt builds.
        /// </summary>
        public static SendValue AskNextPreviousDetectorSt(byte destination, byte source, byte detector, byte zone, DetectorNextPreviousState action)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            data.Add(Convert.ToByte(action));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x77, 0x00, data),
                new List<byte>
                    {
                        0x78
                    });
        }
        #endregion

        #region NextPreviousDetectorSt (0x78)
        /// <summary>
        /// Just the detector and zone bytes, with no reply listed.
        /// </summary>
        public static SendValue NextPreviousDetectorSt(byte destination, byte source, byte detector, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x78, 0x00, data),
                new List<byte>());
        }
        #endregion

        #region UploadBackup (0x79;0x7A)
        /// <summary>
        /// start selects 0x79, otherwise 0x7A. The (byte) cast narrows the int from the
        /// conditional, and both commands wait for 0x01.
        /// </summary>
        public static SendValue UploadBackup(byte destination, byte source, bool start)
        {
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, (byte)(start ? 0x79:0x7A), 0x00, new List<byte>()),
                    new List<byte>
                        {
                            0x01
                        }
                    );
        }
        #endregion

        #region AskDetectorZoneName (0x7D)
        /// <summary>
        /// Detector then zone. The message accepts 0x7E (DetectorZoneName) or 0x03 as the reply.
        /// </summary>
        public static SendValue AskDetectorZoneName(byte destination, byte source, byte detector, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x7D, 0x00, data),
                new List<byte>
                    {
                        0x7E,0x03
                    }
                );
        }
        #endregion

        #region DetectorZoneName (0x7E)
        /// <summary>
        /// Fields are detector, zone, detector name (28), zone name (20), central, group and group
        /// name (20). That is 1+1+28+20+1+1+20 = 72 bytes when each string fills its width.
        /// </summary>
        public static SendValue DetectorZoneName(byte destination, byte source, byte detector, byte zone,
            string detectorName, string zoneName, byte central, byte group, string groupName)
        {
            List<byte> data = new List<byte>();
            data.Add(detector);
            data.Add(zone);
            data.AddRange(Utils.GetByteListFromString(detectorName, 28, 0x00));
            data.AddRange(Utils.GetByteListFromString(zoneName, 20, 0x00));
            data.Add(central);
            data.Add(group);
            data.AddRange(Utils.GetByteListFromString(groupName, 20, 0x00));
            return new SendValue(Packets.CreateIoPacket(0x11, destination, source, 0x7E, 0x00, data),
                new List<byte>());
        }
        #endregion
    }
}
