using System;
using System.Collections.Generic;
using System.Linq;
using MisaVia.Protocol;

namespace MisaVia.Protocol
{
    public static class PcConfigV3
    {
        public static SendValue Ack(byte destination, byte source, byte code)
        {
            List<byte> data = new List<byte>();
            data.Add(code);
            return new SendValue(Packets.CreateIoPacket( 85, destination, source, 1, 0, data), new List<byte>());
        }

        public static SendValue Nack(byte destination, byte source, byte code)
        {
            List<byte> data = new List<byte>();
            data.Add(code);
            return new SendValue(Packets.CreateIoPacket(85, destination, source, 2, 0, data), new List<byte>());
        }

        public static SendValue ParameterData(byte destination, byte source, int packetNumber, byte parameterCode, List<byte> dataBody)
        {
            List<byte> data = new List<byte>();

            data.AddRange(Utils.SplitValue(packetNumber));  // Packet number
            data.Add(parameterCode);                        // Parameter code
            data.AddRange(dataBody);                        // Data body

            return new SendValue(Packets.CreateIoPacket(85, destination, source, 3, 0, data), new List<byte>{1});
        }

        public static SendValue ParameterProgramStatus(byte source, byte parameterCode, byte address, ParameterProgramStatusV3 status)
        {
            List<byte> data = new List<byte>();
            data.Add(parameterCode);                        // Parameter code
            data.Add(address);                              // Address
            data.Add(Convert.ToByte(status));               // Status

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 4, 0, data), new List<byte>{1});
        }

        public static SendValue LcdLogo(byte destination, LcdLogoStatus status, byte lcd, int parameter, List<byte> data)
        {
            List<byte> list = new List<byte>();
            List<byte> paramList = Utils.SplitIntNibbles(parameter);
            paramList.RemoveRange(0, 3);

            list.Add(Convert.ToByte(status));
            list.Add(lcd);
            list.AddRange(paramList);
            list.AddRange(data);

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 6, 0, list), new List<byte> { 1 });
        }
        
        public static SendValue Silence(byte destination)
        {
            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 16, 0, new List<byte>()), new List<byte> { 1 });
        }
        
        public static SendValue Reset(byte destination)
        {
            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 17, 0, new List<byte>()), new List<byte> { 1 });
        }

        public static SendValue SetTechnicianMode(byte destination, TechnicianModeV3 mode)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(mode));                 // Technician mode

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 18, 0, data), new List<byte> { 49 });
        }

        public static SendValue SetDetectorTest(byte destination, Boolean start, DetectortestSelectionV3 selection, List<int> values, bool force = false)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(start));                // Start or stop test
            data.Add(Convert.ToByte(selection));            // Detector test selection
            data.Add(Convert.ToByte(values.Count));         // Value count
            foreach(int i in values)                        // Values
            {
                data.AddRange(Utils.SplitValue(i));
            }
            data.Add(Convert.ToByte(force));               // Select or unselect detector test

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 19, 0, data), new List<byte> { 1, 2, 5 });
        }

        public static SendValue AlarmDetectorTest(byte source, byte zone, int detector, byte analog, byte level, string detectorName)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                                 // Zone number
            data.AddRange(Utils.SplitValue(detector));      // Detector number
            data.Add(analog);                               // Analog value
            data.Add(level);                                // Alarm level
            data.AddRange(Utils.GetByteListFromString(detectorName, 28, 0)); // Detector name

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 20, 0, data), new List<byte> { 1 });
        }

        public static SendValue VirtualConsole(byte destination, Boolean enable)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(enable));               // Enable or disable

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 21, 0, data), new List<byte> { 1 });
        }

        public static SendValue TestControl(byte destination, int control, int flags, Boolean activate)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.SplitValue(control));       // Control (module*window+panel*window+row+column)
            data.Add((byte)((flags >> 21) & 0x7F));         // Flags
            data.Add((byte)((flags >> 14) & 0x7F));         // Flags
            data.Add((byte)((flags >> 7) & 0x7F));          // Flags
            data.Add((byte)((flags) & 0x7F));               // Flags
            data.Add(Convert.ToByte(activate));             // Activate or deactivate

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 22, 0, data), new List<byte> { 1 });
        }

        public static SendValue TestControlLine(byte destination, Boolean activate, List<byte> lineParameter, int flags)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(activate));             // Activate or deactivate
            data.AddRange(lineParameter);                   // LineParameter        [group, 2, address, 2, lineNumber, 2, channelMaskByte0, 2, channelMaskByte1, 2, channelMaskByte2]
            data.Add((byte)((flags >> 21) & 0x7F));         // Flags
            data.Add((byte)((flags >> 14) & 0x7F));         // Flags
            data.Add((byte)((flags >> 7) & 0x7F));          // Flags
            data.Add((byte)((flags) & 0x7F));               // Flags

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 23, 0, data), new List<byte> { 1 });
        }

        public static SendValue SetState(byte destination, SetStateSelectionV3 selection, Boolean service, Boolean on, int number, int detectorNumber)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(selection));            // Select
            data.Add(Convert.ToByte(service));              // Service
            data.Add(Convert.ToByte(on));                   // On
            data.AddRange(Utils.SplitValue(number));        // Number
            data.AddRange(Utils.SplitValue(detectorNumber));// Detector number

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 24, 0, data), new List<byte> { 1 });
        }

        public static SendValue SetAlarm(byte destination, int detectorNumber, byte zone)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.SplitValue(detectorNumber));// Detector number
            data.Add(zone);                                 // Zone

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 25, 0, data), new List<byte> { 1 });
        }
        public static SendValue SetDetectorNVM(byte destination, int detectorNumber, byte zone, byte page, byte position, int data, byte timeoutSeconds)
        {
            List<byte> dataList = new List<byte>();
            dataList.AddRange(Utils.SplitValue(detectorNumber));    // Detector number
            dataList.Add(zone);                         // Zone
            dataList.Add(page);                         // Page
            dataList.Add(position);                     // Positon
            dataList.AddRange(Utils.SplitNibbles(data));          // Data
            dataList.Add(timeoutSeconds);               // Timeout

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 26, 0, dataList), new List<byte> { 27 });
        }
        
        public static SendValue SetDetectorNVMAck(byte source, int detector, byte zone, byte page, byte position)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.SplitValue(detector));      // Detector number
            data.Add(zone);                                 // Zone
            data.Add(page);                                 // Page
            data.Add(position);                             // Position
            return new SendValue(Packets.CreateIoPacket(85, 0, source, 27, 0, data), new List<byte>());
        }

        public static SendValue OrderTokenSynchronisation(byte destination, List<byte> order)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(order.Count));              // Order length
            data.AddRange(order);                               // Order

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 28, 0, data), new List<byte> { 1 });
        }
        public static SendValue SetEamParameters(byte destination, byte eamNumber, List<byte> parameters)
        {
            List<byte> data = new List<byte>();
            data.Add(eamNumber);                            // Eam number
            data.AddRange(parameters);                      // EAM Parameters
            data.Add(210);                                  // End of transmission

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 29, 0, data), new List<byte> { 30 });
        }

        public static SendValue SetEamParametersAck(byte source, byte eamNumber)
        {
            List<byte> data = new List<byte>();
            data.Add(eamNumber);                            // Eam number
            return new SendValue(Packets.CreateIoPacket(85, 0, source, 30, 0, data), new List<byte>());
        }

        public static SendValue SetZoneOption(byte destination, byte zone, ZoneOptionValueV3 value, ZoneOptionV3 option)
        {

            List<byte> data = new List<byte>();
            data.Add(zone);                                 // Zone
            data.Add(Convert.ToByte(value));                // Value
            data.Add(Convert.ToByte(option));               // Option

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 31, 0, data), new List<byte> { 32 });
        }

        public static SendValue SetZoneOptionAck(byte source, byte zone, ZoneOptionValueV3 value, ZoneOptionV3 option)
        {

            List<byte> data = new List<byte>();
            data.Add(zone);                                 // Zone
            data.Add(Convert.ToByte(value));                // Value
            data.Add(Convert.ToByte(option));               // Option

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 32, 0, data), new List<byte>());
        }

        public static SendValue SetPrinterFunction(byte destination, Boolean enable)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(enable));

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 33, 0, data), new List<byte> { 49 });
        }

        public static SendValue SetDetectorNvmStatus(byte destination, bool start, byte zone, int detectorNumber, byte page, byte position, int value, bool blockAlarm)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(start));                 // Start
            data.Add(zone);                                  // Zone
            data.AddRange(Utils.SplitValue(detectorNumber)); // Detector number
            data.Add(page);                                  // Page
            data.Add(position);                              // Position
            data.AddRange(Utils.SplitNibbles(value));        // Value
            data.Add(Convert.ToByte(blockAlarm));            // Alarm blocking

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 34, 0, data), new List<byte> { 1 });
        }

        public static SendValue SetFactorySettings(byte destination)
        {
            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 35, 0, new List<byte>()), new List<byte> { 1 });
        }

        public static SendValue AskCentralId(byte destination, byte mainVersion, byte subVersion)
        {
            List<byte> data = new List<byte>();
            data.Add(mainVersion);                              // Main version
            data.Add(subVersion);                               // Sub version

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 48, 0, data), new List<byte> { 49 });
        }

        public static SendValue CentralId(byte source, string project, string central, byte mainVersion, byte subVersion, byte options, int technicianCount)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.GetByteListFromString(project, 32, 0));         // Project
            data.AddRange(Utils.GetByteListFromString(central, 20, 0));         // Central
            data.Add(mainVersion);                                              // Main version
            data.Add(subVersion);                                               // Sub version
            data.Add(options);                                                  // Options
            data.AddRange(Utils.SplitNibbles(technicianCount));                 // Technician Count

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 49, 0, data), new List<byte>());
        }

        public static SendValue AskLogItems(byte destination, AskLogActionV3 action)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(action));

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 50, 0, data), new List<byte> { 1 });
        }
        
        public static SendValue LogItemsStart(byte source, int total)
        {
            List<byte> data = new List<byte>();
            
            data.Add(0);                            // Start
            data.AddRange(Utils.SplitValue(total)); // Total log item count
            
            return new SendValue(Packets.CreateIoPacket(85, 0, source, 51, 0, data), new List<byte> { 1 });
        }

        public static SendValue LogItemsBulk(byte source, List<LogbookItem> items)
        {
            List<byte> data = new List<byte>();
            data.Add(1);
            data.Add(Convert.ToByte(items.Count));  // Item count
            foreach (LogbookItem i in items)        // Items
            {
                data.AddRange(i.Packet());
            }

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 51, 0, data), new List<byte> { 1 });
        }

        public static SendValue LogItemsCleared(byte source, bool error)
        {
            List<byte> data = new List<byte>();

            if (error)
            {
                data.Add(3);                            // Error
            }
            else
            {
                data.Add(2);                            // Empty
            }

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 51, 0, data), new List<byte> { 1 });
        }

        public static SendValue AskSystemTime(byte destination)
        {
            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 52, 0, new List<byte>()), new List<byte> { 53 });
        }

        public static SendValue SystemTime(byte destination, byte source, int year, byte month, byte day, byte hour, byte minute, byte second)
        {
            List<byte> data = new List<byte>();

            data.Add(Convert.ToByte(year - 2000));          // Year
            data.Add(month);                                // Month
            data.Add(day);                                  // Day
            data.Add(hour);                                 // Hour
            data.Add(minute);                               // Minute
            data.Add(second);                               // Second

            return new SendValue(Packets.CreateIoPacket(85, destination, source, 53, 0, data), new List<byte> { 1 });
        }

        public static SendValue AskAnalog(byte destination, int detectorNumberStart, int detectorNumberStop, byte zone)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.SplitValue(detectorNumberStart));       // Detector number start
            data.AddRange(Utils.SplitValue(detectorNumberStop));        // Detector number stop
            data.Add(zone);                                             // Zone
            
            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 54, 0, data), new List<byte> { 1 });
        }

        public static SendValue AskAnalogLive(byte destination, byte zone, int detectorNumber)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                                 // Zone
            data.AddRange(Utils.SplitValue(detectorNumber));// Detector number
            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 55, 0, data), new List<byte> { 1 });
        }
        public static SendValue AnalogValue(byte source, int detectorStart, int detectorStop, byte zone, List<ZoneAnalogValue> values)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.SplitValue(detectorStart));         // Detector start
            data.AddRange(Utils.SplitValue(detectorStop));          // Detector stop
            data.Add(zone);                                              // Zone
            foreach (ZoneAnalogValue i in values)                   // Analog values
            {
                data.AddRange(i.Packet());
            }

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 56, 0, data), new List<byte> { 1 });
        }

        public static SendValue AskAutogenerateInfo(byte destination, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                                 // Zone

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 57, 0, data), new List<byte> { 1 });
        }

        public static SendValue AutogenerateInfo(byte source, byte zone, AutoGenerateStatusV3 status, Boolean old, List<AutoGenerateData> data)
        {
            List<byte> list = new List<byte>();
            list.Add(zone);                                 // Zone
            list.Add(Convert.ToByte(status));               // Status
            list.Add(Convert.ToByte(old));                  // Old value
            list.Add(Convert.ToByte(data.Count));           // Count
            foreach(AutoGenerateData i in data)             // Values
            {
                list.AddRange(i.Packet());
            }

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 58, 0, list), new List<byte> { 1 });
        }

        public static SendValue AskDetectorType(byte destination, byte zone, int detectorNumber)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                                 // Zone
            data.AddRange(Utils.SplitValue(detectorNumber));// Detector number

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 59, 0, data), new List<byte> { 60 });
        }
        public static SendValue DetectorType(byte source, byte zone, int detector, int type)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                                 // Zone
            data.AddRange(Utils.SplitValue(detector));      // Detector
            data.AddRange(Utils.SplitShortToNibbles(type)); // Detector type
            return new SendValue(Packets.CreateIoPacket(85, 0, source, 60, 0, data), new List<byte>());
        }

        public static SendValue AskPeriphery(byte destination, byte group, byte number, Boolean canInactive)
        {
            List<byte> data = new List<byte>();
            data.Add(group);                                // Group
            data.Add(number);                               // Number
            data.Add(Convert.ToByte(canInactive));          // Can be inactive

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 61, 0, data), new List<byte> { 62 });
        }

        public static SendValue Periphery(byte source, byte group, byte address, PcAskPeripheryStateV3 state, byte mainVersion, byte subVersion)
        {
            List<byte> data = new List<byte>();
            data.Add(group);                                // Group
            data.Add(address);                              // Address
            data.Add(Convert.ToByte(state));                // State
            data.Add(mainVersion);                          // Main version
            data.Add(subVersion);                           // Sub version

            return new SendValue(Packets.CreateIoPacket( 85, 0, source, 62, 0, data), new List<byte>());
        }

        public static SendValue AskLanguage(byte destination)
        {
            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 63, 0, new List<byte>()), new List<byte> { 64 });
        }
        
        public static SendValue Language(byte destination, byte source, LanguageV3 language)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(language));             // Language
            
            return new SendValue(Packets.CreateIoPacket(85, destination, source, 64, 0, data), new List<byte> { 1 });
        }

        public static SendValue AskDriftData(byte destination, AskDriftRangeV3 range, byte zone, int detectorNumberStart, int detectorNumberStop)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(range));                        // Range
            data.Add(zone);                                         // Zone
            data.AddRange(Utils.SplitValue(detectorNumberStart));   // Detector number start
            data.AddRange(Utils.SplitValue(detectorNumberStop));    // Detector number stop

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 65, 0, data), new List<byte> { 66 });
        }
        public static SendValue DriftData(byte source, DriftStatusV3 status, int statusData, int detector, byte zone, List<byte> data)
        {
            List<byte> list = new List<byte>();
            list.Add(Convert.ToByte(status));               // Status
            list.AddRange(Utils.SplitValue(statusData));    // Status data
            list.AddRange(Utils.SplitValue(detector));      // Detector number
            list.Add(zone);                                 // Zone
            list.AddRange(Utils.SplitValue(data.Count));    // Length
            list.AddRange(data);                            // Data

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 66, 0, list), new List<byte>());
        }

        public static SendValue AskDetectorNVM(byte destination, int detectorNumber, byte zone, byte page, byte position)
        {
            List<byte> data = new List<byte>();
            data.AddRange(Utils.SplitValue(detectorNumber));    // Detector number
            data.Add(zone);                         // Zone
            data.Add(page);                         // Page
            data.Add(position);                     // Position

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 67, 0, data), new List<byte> { 68 });
        }
        public static SendValue DetectorNVM(byte source, int detector, byte zone, byte page, byte position, bool valid, int data)
        {
            List<byte> list = new List<byte>();
            list.AddRange(Utils.SplitValue(detector));            // Detector number
            list.Add(zone);                                       // Zone
            list.Add(page);                                       // Page
            list.Add(position);                                   // Position
            list.Add(Convert.ToByte(valid));                      // Valid
            list.AddRange(Utils.SplitValue(data));                // Data

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 68, 0, list), new List<byte>());
        }

        public static SendValue AskOrderToken(byte destination)
        {
            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 69, 0, new List<byte>()), new List<byte> { 70 });
        }

        public static SendValue OrderToken(byte source, List<byte> order)
        {
            List<byte> list = new List<byte>();
            list.Add(Convert.ToByte(order.Count));      // Order length
            list.AddRange(order);                       // Order

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 70, 0, list), new List<byte>());
        }

        public static SendValue OrderTokenAck(byte source)
        {
            return new SendValue(Packets.CreateIoPacket(85, 0, source, 71, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue AskActions(byte destination)
        {
            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 72, 0, new List<byte>()), new List<byte> { 1 });
        }

        public static SendValue Actions(byte source, AskActionStatusV3 status, List<byte> data)
        {
            List<byte> list = new List<byte>();
            list.Add(Convert.ToByte(status));           // Status
            list.AddRange(data);                        // Data

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 73, 0, list), new List<byte>());
        }

        public static SendValue AskEAMParameters(byte destination, byte number)
        {
            List<byte> data = new List<byte>();
            data.Add(number);                                  // EAM number

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 74, 0, data), new List<byte> { 75 });
        }

        public static SendValue EAMParameters(byte source, byte number, List<byte> parameters)
        {
            List<byte> data = new List<byte>();
            data.Add(number);                                   // EAM number
            data.AddRange(parameters);                          // Parameters

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 75, 0, data), new List<byte>());
        }
        public static SendValue AskZoneOpenCircuit(byte destination, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                               // Zone

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 76, 0, data), new List<byte> { 77 });
        }
        public static SendValue ZoneOpenCircuit(byte source, byte zone, ZoneOpenCircuitstatusV3 status)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                             // Zone
            data.Add(Convert.ToByte(status));           // Status

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 77, 0, data), new List<byte>());
        }

        public static SendValue AskPopulated(byte destination, byte zone, byte detectorNumber)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                             // Zone
            data.AddRange(Utils.SplitValue(detectorNumber)); // Detector number

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 78, 0, data), new List<byte> { 79 });
        }
        public static SendValue Populated(byte source, byte zone, int detector, bool valid, int populated)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                         // Zone
            data.AddRange(Utils.SplitValue(detector));    // Detector
            data.Add(Convert.ToByte(valid));        // Valid
            data.AddRange(Utils.SplitShortToNibbles(populated));    // Populated

            return new SendValue(Packets.CreateIoPacket(85, 0, source, 79, 0, data), new List<byte>());
        }

        public static SendValue AskZoneRange(byte destination, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                         // Zone

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 80, 0, data), new List<byte> { 81 });
        }

        public static SendValue SetDetectorLed(byte destination, byte zone, int detector, bool enable)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                         // Zone
            data.AddRange(Utils.SplitValue(detector));    // Detector
            data.Add(Convert.ToByte(enable));       // Enable/Disable

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 82, 0, data), new List<byte> { 1 });
        }

        public static SendValue AskZoneStatus(byte destination, byte zone)
        {
            List<byte> data = new List<byte>();
            data.Add(zone);                         // Zone

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 83, 0, data), new List<byte> { 84 });
        }

        public static SendValue AskSerialNumber(byte destination, byte group, byte address, bool hardware)
        {
            List<byte> data = new List<byte>();
            data.Add(group);                        // Group
            data.Add(address);                      // Address
            data.Add(Convert.ToByte(hardware));     // Hardware

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 85, 0, data), new List<byte> { 86 });
        }

        public static SendValue SetSerialNumber(byte destination, byte group, byte address, bool hardware, string serial)
        {
            List<byte> data = new List<byte>();
            data.Add(group);                                    // Group
            data.Add(address);                                  // Address
            data.Add(Convert.ToByte(hardware));                 // Hardware
            data.Add((byte)serial.Length);                      // Serial length
            data.AddRange(Utils.GetByteListFromString(serial, serial.Length, 0));       // Serial

            return new SendValue(Packets.CreateIoPacket(85, destination, 0, 86, 0, data), new List<byte> { 1 });
        }
    }
}
