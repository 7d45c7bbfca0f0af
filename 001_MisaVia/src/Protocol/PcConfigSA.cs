using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MisaVia.Protocol
{
    /// <summary>
    /// SA configuration packets
    /// </summary>
    public static class PcConfigSA
    {
        /// <summary>
        /// Sends the code as a one-byte payload under command 0x01 with an empty paired list.
        /// ParameterRequestDownload is the only other method here that pairs nothing.
        /// </summary>
        public static SendValue Acknowledge(byte code, byte destination = 0)
        {
            var p = Packets.CreateIoPacket(0x55, destination, 0x00, 0x01, 0, new List<byte>() { code });
            return new SendValue(p, new List<byte>());
        }

        /// <summary>
        /// The detector number goes through SplitValueInverse, while zone, page and location use a
        /// plain (byte) cast, which keeps only the low eight bits, so page 260 goes out as 4.
        /// Command 0x0A is paired with 0x0B, one above it; most Ask methods below follow the same
        /// request-plus-one pattern.
        /// </summary>
        public static SendValue AskDeviceNvmData(int detector, int zone, int page, int location, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.AddRange(Utils.SplitValueInverse(detector));
            p.Add((byte)zone);
            p.Add((byte)page);
            p.Add((byte)location);

            var result = new SendValue(Packets.CreateIoPacket(0x55, destination, 0, 0x0A, 0, p), new List<byte>() { 0x0B });
            return result;
        }

        /// <summary>
        /// Same field order as ParameterNVM after its selector, but sent directly as command 0x0C
        /// and paired with 0x01. Each data value is expanded by SplitNibblesInverse in list order,
        /// and an empty list sends only the header fields.
        /// </summary>
        public static SendValue DeviceNvmDataPage(int detector, int zone, int page, short writePosition, List<int> data, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.AddRange(Utils.SplitValueInverse(detector));
            p.Add((byte)zone);
            p.Add((byte)page);
            p.AddRange(Utils.SplitShortToNibblesInverse(writePosition));
            for (int i = 0; i < data.Count; i++)
            {
                p.AddRange(Utils.SplitNibblesInverse(data[i]));
            }

            var result = new SendValue(Packets.CreateIoPacket(0x55, destination, 0, 0x0C, 0, p), new List<byte>() { 0x01 });
            return result;
        }

        /// <summary>
        /// Shared path for section writes: command 0x23, the caller's status passed through, and
        /// paired codes 0x01 and 0x6A. Every public Parameter method except
        /// ParameterAskServiceStatus and ParameterRequestDownload comes through here, so changing
        /// this line changes all of them.
        /// </summary>
        private static SendValue Parameters(byte destination, byte status, List<byte> data)
        {
            var result = new SendValue(Packets.CreateIoPacket(0x55, destination, 0, 0x23, status, data), new List<byte>() { 0x01, 0x6A });
            return result;
        }

        /// <summary>
        /// The single payload byte sits where the section writers put their selector (3 to 14,
        /// 0x10, 0x13): 0x01 when start is true, 0x02 otherwise.
        /// </summary>
        public static SendValue ParameterStartStop(byte status, bool start, byte destination = 0)
        {
            var result = Parameters(destination, status, new List<byte>() { start ? (byte)0x01 : (byte)0x02 });
            return result;
        }

        public static SendValue ParameterDrivers(byte status, int indexOutput, int control, int flags, ControlModule outputModule, int address, int zone, short relayPosition, List<byte> relayValues, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            // Selector 3. The fields follow in a fixed order: output index, control, flags through
            // SplitIntNibblesInverse, the module enum cast to a byte, address, zone and relay
            // position. Then each relay value is appended as given.
            p.Add(3);
            p.Add((byte)indexOutput);
            p.Add((byte)control);
            p.AddRange(Utils.SplitIntNibblesInverse(flags));
            p.Add((byte)outputModule);
            p.AddRange(Utils.SplitValueInverse(address));
            p.Add((byte)zone);
            p.AddRange(Utils.SplitValueInverse(relayPosition));
            for (int i = 0; i < relayValues.Count; i++)
            {
                p.Add(relayValues[i]);
            }

            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 4. Latch and failsafe are each written low byte first, then bits 8 to 15: latch
        /// 0x0305 goes out as 0x05 then 0x03. Any bits above 15 are lost in the cast.
        /// </summary>
        public static SendValue ParameterFailSafe(byte status, int address, int zone, int latch, int failsafe, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(0x04);
            p.AddRange(Utils.SplitValueInverse(address));
            p.Add((byte)zone);
            p.Add((byte)(latch & 0xFF));
            p.Add((byte)(latch >> 8));
            p.Add((byte)(failsafe & 0xFF));
            p.Add((byte)(failsafe >> 8));
            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 5, with both names passed to GetByteListFromStringSA with length argument 20.
        /// Convert.ToByte turns each bool into 1 or 0. For the int arguments type and
        /// sireneControlOnOff, it throws OverflowException outside 0 to 255 instead of wrapping the
        /// way the (byte) casts do.
        /// </summary>
        public static SendValue ParameterNames(byte status, string centralName, string projectName, bool backbeep, bool summerWinter, int type, bool detectorFaultRepair, bool silenceInService, int sireneControlOnOff, bool resetAlwaysPossible, bool level2Control, bool beepAndGeneralAlarmRelay, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(5);
            p.AddRange(Utils.GetByteListFromStringSA(centralName, 20, 0));
            p.AddRange(Utils.GetByteListFromStringSA(projectName, 20, 0));
            p.Add(Convert.ToByte(backbeep));
            p.Add(Convert.ToByte(summerWinter));
            p.Add(Convert.ToByte(type));
            p.Add(Convert.ToByte(detectorFaultRepair));
            p.Add(Convert.ToByte(silenceInService));
            p.Add(Convert.ToByte(sireneControlOnOff));
            p.Add(Convert.ToByte(resetAlwaysPossible));
            p.Add(Convert.ToByte(level2Control));
            p.Add(Convert.ToByte(beepAndGeneralAlarmRelay));
            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 6. Because general and silence go through Convert.ToByte, a value such as 256
        /// throws rather than being truncated.
        /// </summary>
        public static SendValue ParameterControl(byte status, int general, int silence, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(6);
            p.Add(Convert.ToByte(general));
            p.Add(Convert.ToByte(silence));

            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 7 followed by nine bytes in argument order. These use (byte) casts, so 300
        /// silently becomes 44, unlike the throwing conversions in ParameterControl.
        /// </summary>
        public static SendValue ParameterExtensions(byte status, int repeat1, int repeat2, int relay1, int relay2, int zoneCard1, int zoneCard2, int supplyCheck, int EAM, int SIA, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(7);
            p.Add((byte)repeat1);
            p.Add((byte)repeat2);
            p.Add((byte)relay1);
            p.Add((byte)relay2);
            p.Add((byte)zoneCard1);
            p.Add((byte)zoneCard2);
            p.Add((byte)supplyCheck);
            p.Add((byte)EAM);
            p.Add((byte)SIA);
            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 8. The two access codes use length argument 4 and the bluetooth string 16, all
        /// encoded by GetByteListFromStringSA.
        /// </summary>
        public static SendValue ParameterSecurity(byte status, string accessCode1, string accessCode2, string bluetooth, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(8);
            p.AddRange(Utils.GetByteListFromStringSA(accessCode1, 4, 0));
            p.AddRange(Utils.GetByteListFromStringSA(accessCode2, 4, 0));
            p.AddRange(Utils.GetByteListFromStringSA(bluetooth, 16, 0));

            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 9. Only the Hour and Minute of evacuationDirectTime are sent; its date and
        /// seconds are ignored. evacuationReaction must fit 0 to 255, or Convert.ToByte throws.
        /// </summary>
        public static SendValue ParameterEvacuation(byte status, bool evacuationDirect, DateTime evacuationDirectTime, int evacuationReaction, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(9);
            p.Add(Convert.ToByte(evacuationDirect));
            p.Add((byte)evacuationDirectTime.Hour);
            p.Add((byte)evacuationDirectTime.Minute);
            p.Add(Convert.ToByte(evacuationReaction));

            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 10: zone index, name with length argument 20, the two flags as 1 or 0, then
        /// resistance as one byte.
        /// </summary>
        public static SendValue ParameterZone(byte status, int zone, string zoneName, bool sprinkler, bool zoneFault, int resistance, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(10);
            p.Add(Convert.ToByte(zone));
            p.AddRange(Utils.GetByteListFromStringSA(zoneName, 20, 0));
            p.Add(Convert.ToByte(sprinkler));
            p.Add(Convert.ToByte(zoneFault));
            p.Add(Convert.ToByte(resistance));

            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 11, laid out like the zone record: group index, name with length argument 20,
        /// evacuation control byte and the delayed flag.
        /// </summary>
        public static SendValue ParameterGroup(byte status, int group, string groupName, int evacuationControl, bool evacuationDelayed, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(11);
            p.Add(Convert.ToByte(group));
            p.AddRange(Utils.GetByteListFromStringSA(groupName, 20, 0));
            p.Add(Convert.ToByte(evacuationControl));
            p.Add(Convert.ToByte(evacuationDelayed));

            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 12. After the level, name and type, the six thresholds and the maximum each go
        /// through SplitNibblesInverse in this fixed order, so swapping two calls swaps those
        /// values in the payload.
        /// </summary>
        public static SendValue ParameterLevel(byte status, int level, string levelName, int type, int threshhold2, int threshhold3, int threshhold4, int threshhold5, int threshhold6, int threshhold7, int maximum, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(12);
            p.Add(Convert.ToByte(level));
            p.AddRange(Utils.GetByteListFromStringSA(levelName, 20, 0));
            p.Add(Convert.ToByte(type));
            p.AddRange(Utils.SplitNibblesInverse(threshhold2));
            p.AddRange(Utils.SplitNibblesInverse(threshhold3));
            p.AddRange(Utils.SplitNibblesInverse(threshhold4));
            p.AddRange(Utils.SplitNibblesInverse(threshhold5));
            p.AddRange(Utils.SplitNibblesInverse(threshhold6));
            p.AddRange(Utils.SplitNibblesInverse(threshhold7));
            p.AddRange(Utils.SplitNibblesInverse(maximum));

            var result = Parameters(destination, status, p);
            return result;
        }

        public static SendValue ParameterDetector(byte status, int number, int zone, int type, DetectorBehaviour behaviour, int group, int scans, int evacuationDelayTime, int level, bool active, bool LED, bool wireless, bool IS, bool customerCode, int detectorDependantDetector, int detectorDependantZone, int groupDependant, int sireneGroup, int timeOutService, string detectorName, int control, int subType, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            // Selector 13. The detector number and the dependant detector use SplitValueInverse,
            // the type uses SplitShortToNibblesInverse, and the remaining ints throw
            // OverflowException outside 0 to 255.
            p.Add(13);
            p.AddRange(Utils.SplitValueInverse(number));
            p.Add(Convert.ToByte(zone));
            p.AddRange(Utils.SplitShortToNibblesInverse(type));
            p.Add(Convert.ToByte(behaviour));
            p.Add(Convert.ToByte(group));
            p.Add(Convert.ToByte(scans));
            p.Add(Convert.ToByte(evacuationDelayTime));
            p.Add(Convert.ToByte(level));
            p.Add(Convert.ToByte(active));
            p.Add(Convert.ToByte(LED));

            // Packs three booleans into one byte, starting from zero, at bit positions 0 for
            // wireless, 1 for IS and 2 for customerCode.
            int f = 0;
            f = Utils.SetBit(f, 0, wireless);
            f = Utils.SetBit(f, 1, IS);
            f = Utils.SetBit(f, 2, customerCode);
            p.Add(Convert.ToByte(f));
            p.AddRange(Utils.SplitValueInverse(detectorDependantDetector));
            p.Add(Convert.ToByte(detectorDependantZone));
            p.Add(Convert.ToByte(groupDependant));
            p.Add(Convert.ToByte(sireneGroup));
            p.Add(Convert.ToByte(timeOutService));
            // The detector name uses length argument 28, unlike the 20 used for the zone, group
            // and level names.
            p.AddRange(Utils.GetByteListFromStringSA(detectorName, 28, 0));
            p.Add(Convert.ToByte(control));
            p.Add(Convert.ToByte(subType));

            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 14, then the packet index and total, each of which must be 0 to 255 or
        /// Convert.ToByte throws. The data bytes are appended unchanged after them.
        /// </summary>
        public static SendValue ParameterDossier(byte status, int packet, int totalPacket, List<byte> data, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(14);
            p.Add(Convert.ToByte(packet));
            p.Add(Convert.ToByte(totalPacket));
            p.AddRange(data);

            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Selector 0x10 under command 0x23. The fields match DeviceNvmDataPage, with writeFlags
        /// where that method has the write position, and each data value is expanded by
        /// SplitNibblesInverse.
        /// </summary>
        public static SendValue ParameterNVM(byte status, int detector, int zone, int page, int writeFlags, List<int> data, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(0x10);
            p.AddRange(Utils.SplitValueInverse(detector));
            p.Add(Convert.ToByte(zone));
            p.Add(Convert.ToByte(page));
            p.AddRange(Utils.SplitShortToNibblesInverse(writeFlags));
            for (int i = 0; i < data.Count; i++)
            {
                p.AddRange(Utils.SplitNibblesInverse(data[i]));
            }

            var result = Parameters(destination, status, p);
            return result;
        }

        /// <summary>
        /// Uses the same selector 0x10 as ParameterNVM but no further bytes. Only the fixed status
        /// 0x04 tells it apart from a data write.
        /// </summary>
        public static SendValue ParameterNVMStop(byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(0x10);

            var result = Parameters(destination, 0x04, p);
            return result;
        }

        /// <summary>
        /// Goes around Parameters: command 0x23 with selector 0x11 and status 0, paired with 0x23
        /// itself instead of 0x01 and 0x6A.
        /// </summary>
        public static SendValue ParameterAskServiceStatus(byte destination = 0)
        {
            var data = Packets.CreateIoPacket(0x55, destination, 0x00, 0x23, 0, new List<byte>() { 0x11 });
            return new SendValue(data, new List<byte>() { 0x23 });
        }

        /// <summary>
        /// Selector 0x13 with status fixed at 0x00; the flag goes out as 1 or 0.
        /// </summary>
        public static SendValue ParameterSetServiceStatus(bool detectorBackInService, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(0x13);
            p.Add(Convert.ToByte(detectorBackInService));

            var result = Parameters(destination, 0x00, p);
            return result;
        }

        /// <summary>
        /// Command 0x24 with an empty payload and an empty paired list.
        /// </summary>
        public static SendValue ParameterRequestDownload(byte destination = 0)
        {
            var p = Packets.CreateIoPacket(0x55, destination, 0x00, 0x24, 0, new List<byte>());
            return new SendValue(p, new List<byte>());
        }

        /// <summary>
        /// Main and sub numbers are one byte each under command 0x30, paired with 0x31.
        /// PcConfigV2.AskCentralId uses the same command with no payload.
        /// </summary>
        public static SendValue AskCentralId(int mainNumber, int subNumber, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(mainNumber));
            p.Add(Convert.ToByte(subNumber));

            var result = new SendValue(Packets.CreateIoPacket(0x55, destination, 0, 0x30, 0, p), new List<byte>() { 0x31 });
            return result;
        }

        /// <summary>
        /// Reset (0x3F) and Silence (0x40) both carry no payload and are paired with 0x01.
        /// </summary>
        public static SendValue Reset(byte destination = 0)
        {
            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x3F, 0, new List<byte>()), new List<byte>() { 0x01 });
        }

        public static SendValue Silence(byte destination = 0)
        {
            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x40, 0, new List<byte>()), new List<byte>() { 0x01 });
        }

        /// <summary>
        /// Command 0x42 is paired with 0x43, the command SetSystemTime sends, so the read reply
        /// shares its code with the write.
        /// </summary>
        public static SendValue AskSystemTime(byte destination = 0)
        {
            var p = Packets.CreateIoPacket(0x55, destination, 0x00, 0x42, 0, new List<byte>());
            return new SendValue(p, new List<byte>() { 0x43 });
        }

        public static SendValue SetSystemTime(DateTime datetime, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            // The year is stored as an offset from 2000, so 2024 becomes 24. Only 2000 to 2255
            // fit, because the cast keeps the low eight bits. Seconds are included here, unlike
            // the AskLogbook bounds.
            p.Add((byte)(datetime.Year - 2000));
            p.Add((byte)datetime.Month);
            p.Add((byte)datetime.Day);
            p.Add((byte)datetime.Hour);
            p.Add((byte)datetime.Minute);
            p.Add((byte)datetime.Second);

            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x43, 0, p), new List<byte>() { 0x01 });
        }

        /// <summary>
        /// Puts the detector number first and the zone second, the reverse of SetDetectorLED, which
        /// sends zone first. AskDetectorType uses the same layout with 0x46 and 0x47.
        /// </summary>
        public static SendValue AskAnalogValue(int zone, int detector, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.AddRange(Utils.SplitValueInverse(detector));
            p.Add(Convert.ToByte(zone));

            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x44, 0, p), new List<byte>() { 0x45 });
        }

        public static SendValue AskDetectorType(int zone, int detector, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.AddRange(Utils.SplitValueInverse(detector));
            p.Add(Convert.ToByte(zone));

            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x46, 0, p), new List<byte>() { 0x47 });
        }

        /// <summary>
        /// Pairs four codes: 0x01, 0x6B (the one AskDetectorAlarmState pairs), 0x4B (also paired by
        /// AnalogValueStartStop) and 0x64.
        /// </summary>
        public static SendValue DetectorTest(int zone, bool start, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(zone));
            p.Add(Convert.ToByte(start));

            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x48, 0, p), new List<byte>() { 0x01, 0x6B, 0x4B, 0x64 });
        }

        /// <summary>
        /// A single 1 or 0 byte under command 0x49, paired with 0x01 and 0x4B.
        /// </summary>
        public static SendValue AnalogValueStartStop(bool start, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(start));

            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x49, 0, p), new List<byte>() { 0x01, 0x4B });
        }

        /// <summary>
        /// The action enum and each flag pass through Convert.ToByte in list order, so any value
        /// outside 0 to 255 throws OverflowException. An empty flags list sends just zone and
        /// action.
        /// </summary>
        public static SendValue ChangeState(int zone, ChangeStateAction action, List<int> flags, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(zone));
            p.Add(Convert.ToByte(action));
            for (int i = 0; i < flags.Count; i++)
            {
                p.Add(Convert.ToByte(flags[i]));
            }

            var result = new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x4A, 0, p), new List<byte>() { 0x01 });
            return result;
        }

        /// <summary>
        /// One zone byte under command 0x4D, paired with 0x4E.
        /// </summary>
        public static SendValue AskDetectorRange(int zone, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(zone));

            var result = new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x4D, 0, p), new List<byte>() { 0x4E });
            return result;
        }

        public static SendValue AskLogbook(bool filter, DateTime start, DateTime stop, int maxItems, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            // Both bounds have minute precision, with the year as an offset from 2000 as in
            // SetSystemTime, giving five bytes each.
            p.Add((byte)(start.Year - 2000));
            p.Add((byte)start.Month);
            p.Add((byte)start.Day);
            p.Add((byte)start.Hour);
            p.Add((byte)start.Minute);
            p.Add((byte)(stop.Year - 2000));
            p.Add((byte)stop.Month);
            p.Add((byte)stop.Day);
            p.Add((byte)stop.Hour);
            p.Add((byte)stop.Minute);
            // maxItems is split into its low four bits and bits 4 to 8. For 300 (0x12C), the first
            // byte is 0x0C and the second is 0x120 shifted right by 4, which is 0x12. Values above
            // 511 lose their high bits.
            p.Add((byte)(maxItems & 0x0F));
            p.Add((byte)((maxItems & 0x01F0) >> 4));

            // The status byte is the inverse of filter: 0 when filtering, 1 otherwise. The request
            // is paired with 0x52 and 0x12.
            var result = new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x51, Convert.ToByte(!filter), p), new List<byte>() { 0x52, 0x12 });
            return result;
        }

        /// <summary>
        /// AskPeriphery (0x53 to 0x54) and AskLanguage (0x55 to 0x56) carry no payload.
        /// </summary>
        public static SendValue AskPeriphery(byte destination = 0)
        {
            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x53, 0, new List<byte>()), new List<byte>() { 0x54 });
        }

        public static SendValue AskLanguage(byte destination = 0)
        {
            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x55, 0, new List<byte>()), new List<byte>() { 0x56 });
        }

        /// <summary>
        /// The language enum is one byte under command 0x57; out-of-range values make
        /// Convert.ToByte throw.
        /// </summary>
        public static SendValue SetLanguage(LanguageCentralSA language, byte destination = 0)
        {
            var p = Packets.CreateIoPacket(0x55, destination, 0x00, 0x57, 0x00, new List<byte>() { Convert.ToByte(language) });
            return new SendValue(p, new List<byte>() { 0x01 });
        }

        /// <summary>
        /// Command 0x5B, which is also the code AskTechnicianMode pairs with its request.
        /// </summary>
        public static SendValue SetTechnicianMode(TechnicianModeSA mode, byte destination = 0)
        {
            var p = Packets.CreateIoPacket(0x55, destination, 0x00, 0x5B, 0x00, new List<byte>() { Convert.ToByte(mode) });
            return new SendValue(p, new List<byte>() { 0x01 });
        }

        /// <summary>
        /// Command 0x11 sent on its own, not the 0x11 selector that ParameterAskServiceStatus
        /// places inside command 0x23.
        /// </summary>
        public static SendValue SetFactorySettings(byte type, byte destination = 0)
        {
            var p = Packets.CreateIoPacket(0x55, destination, 0x00, 0x11, 0x00, new List<byte> { type });
            return new SendValue(p, new List<byte>() { 0x01 });
        }

        /// <summary>
        /// Zone, address through SplitValueInverse, then one byte per relay state in list order,
        /// under command 0x5D.
        /// </summary>
        public static SendValue DriverTest(int zone, int address, List<int> relayState, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(zone));
            p.AddRange(Utils.SplitValueInverse(address));
            for (int i = 0; i < relayState.Count; i++)
            {
                p.Add(Convert.ToByte(relayState[i]));
            }

            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x5D, 0, p), new List<byte>() { 0x01 });
        }

        /// <summary>
        /// Same zone and address prefix as DriverTest, under command 0x5E, paired with 0x5F.
        /// </summary>
        public static SendValue AskDriverState(int zone, int address, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(zone));
            p.AddRange(Utils.SplitValueInverse(address));

            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x5E, 0, p), new List<byte>() { 0x5F });
        }

        /// <summary>
        /// Command 0x6D is paired with 0x6B, not with the next code up.
        /// </summary>
        public static SendValue AskDetectorAlarmState(int zone, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(zone));

            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x6D, 0, p), new List<byte>() { 0x6B });
        }

        /// <summary>
        /// One zone byte under command 0x6E, paired with 0x6F.
        /// </summary>
        public static SendValue AskDetectorsPresent(int zone, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(zone));

            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x6E, 0, p), new List<byte>() { 0x6F });
        }

        /// <summary>
        /// Command 0x70 is paired with 0x5B, the command SetTechnicianMode writes.
        /// </summary>
        public static SendValue AskTechnicianMode(byte destination = 0)
        {
            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x70, 0, new List<byte>()), new List<byte>() { 0x5B });
        }

        /// <summary>
        /// Command 0x73 is paired with 0x74, which is the command SetMemoryChecksum sends with an
        /// empty payload.
        /// </summary>
        public static SendValue AskMemoryChecksum(byte destination = 0)
        {
            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x73, 0, new List<byte>()), new List<byte>() { 0x74 });
        }

        public static SendValue SetMemoryChecksum(byte destination = 0)
        {
            return new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x74, 0, new List<byte>()), new List<byte>() { 0x01 });
        }

        /// <summary>
        /// Zone first, then the detector through SplitValueInverse, then on as 1 or 0, under
        /// command 0x6C.
        /// </summary>
        public static SendValue SetDetectorLED(int zone, int detector, bool on, byte destination = 0)
        {
            List<byte> p = new List<byte>();

            p.Add(Convert.ToByte(zone));
            p.AddRange(Utils.SplitValueInverse(detector));
            p.Add(Convert.ToByte(on));

            var result = new SendValue(Packets.CreateIoPacket(0x55, destination, 0x00, 0x6C, 0, p), new List<byte>() { 0x01 });
            return result;
        }
    }

    /// <summary>
    /// Logbook item
    /// </summary>
    public class LogbookItem
    {
        public byte Central { get; set; }
        public string CentralName { get; set; }
        public int Location { get; set; }
        public byte Year { get; set; }
        public byte Month { get; set; }
        public byte Day { get; set; }
        public byte Hour { get; set; }
        public byte Minute { get; set; }
        public byte Second { get; set; }
        public byte Analog { get; set; }
        public string CommandoString { get; set; }
        public string LocationString { get; set; }
        public string MessageString { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public LogbookItem(byte central, string centralName, int location, byte year, byte month, byte day, byte hour, byte minute, byte second, byte analog, string commandoString, string locationString, string messageString)
        {
            Central = central;
            CentralName = centralName;
            Location = location;
            Year = year;
            Month = month;
            Day = day;
            Hour = hour;
            Minute = minute;
            Second = second;
            Analog = analog;
            CommandoString = commandoString;
            LocationString = locationString;
            MessageString = messageString;
        }

        /// <summary>
        /// Lays fields out as Central, name with length argument 20, Location through SplitValue,
        /// six time bytes, Analog, then the three strings with 32, 50 and 32. Changing this order
        /// or any length changes every offset after it.
        /// </summary>
        public List<byte> Packet()
        {
            var data = new List<byte>()  { Central };
            data.AddRange(Utils.GetByteListFromString(CentralName, 20, 0));
            data.AddRange(Utils.SplitValue(Location));
            data.Add(Year);
            data.Add(Month);
            data.Add(Day);
            data.Add(Hour);
            data.Add(Minute);
            data.Add(Second);
            data.Add(Analog);
            data.AddRange(Utils.GetByteListFromString(CommandoString, 32, 0));
            data.AddRange(Utils.GetByteListFromString(LocationString, 50, 0));
            data.AddRange(Utils.GetByteListFromString(MessageString, 32, 0));

            return data;
        }
    }

    /// <summary>
    /// Pairs a detector address with a type code for a byte record; Addres is the property that
    /// holds the address.
    /// </summary>
    public class AutoGenerateData
    {
        public int Addres { get; set; }
        public int Type { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public AutoGenerateData(int address, int type)
        {
            Addres = address;
            Type = type;
        }

        /// <summary>
        /// Writes the address through SplitValue, then the type through SplitShortToNibbles, in
        /// that order.
        /// </summary>
        public List<byte> Packet()
        {
            var data = new List<byte>();
            data.AddRange(Utils.SplitValue(Addres));
            data.AddRange(Utils.SplitShortToNibbles(Type));

            return data;
        }
    }
}
