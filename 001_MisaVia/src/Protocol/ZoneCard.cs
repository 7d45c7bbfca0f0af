/*
 * Builds outgoing zone-protocol messages. Each static method packs its arguments into a body byte
 * list in a fixed order, hands destination, source, its own message code and that body to
 * Packets.CreateZonePacket, and wraps the result in a SendValue. The second SendValue argument is
 * a list of codes: queries list the codes of this class's matching reply builders, commands list 1
 * (the code Ack uses), and the rest pass an empty list. The ...Old methods that take a detector
 * put it in one byte, while their counterparts pass an int detector through Utils.SplitValue. The
 * class keeps no state, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
  public static class ZoneCard
  {
    /// <summary>
    /// scond 1
    /// </summary>
    public static SendValue Ack(byte destination, byte source, byte code)
    {
      // The body is just the code byte passed in, and the returned SendValue lists no codes.
      var body = new List<byte>();
      body.Add(code);

      return new SendValue(Packets.CreateZonePacket(destination, source, 1, body), new List<byte>());
    }

    /// <summary>
    /// scond 2
    /// </summary>
    public static SendValue Nack(byte destination, byte source, byte code)
    {
      // Same layout as Ack; only the message code differs, 2 instead of 1.
      var body = new List<byte>();
      body.Add(code);

      return new SendValue(Packets.CreateZonePacket(destination, source, 2, body), new List<byte>());
    }

    /// <summary>
    /// scond 16
    /// </summary>
    public static SendValue AskStatus(byte destination, byte source, byte conform)
    {
      var body = new List<byte>();
      // The conform byte is the whole body. The list 17, 18, 19, 20 holds the codes built by Ok,
      // DetectorStatusOld, GeneralFault and DetectorStatus below.
      body.Add(conform);

      return new SendValue(Packets.CreateZonePacket(destination, source, 16, body), new List<byte>() { 17, 18, 19, 20 });
    }

    /// <summary>
    /// scond 17
    /// </summary>
    public static SendValue Ok(byte destination, byte source)
    {
      // Sent with an empty body and an empty code list.
      return new SendValue(Packets.CreateZonePacket(destination, source, 17, new List<byte>()), new List<byte>());
    }

    /// <summary>
    /// scond 18
    /// </summary>
    public static SendValue DetectorStatusOld(byte destination, byte source, byte detector, byte status, byte analog)
    {
      var body = new List<byte>();
      // Body order is detector byte, status byte, then the bytes Utils.SplitNibbles makes from the
      // analog byte.
      body.Add(detector);
      body.Add(status);
      body.AddRange(Utils.SplitNibbles(analog));

      return new SendValue(Packets.CreateZonePacket(destination, source, 18, body), new List<byte>());
    }

    /// <summary>
    /// scond 19
    /// </summary>
    public static SendValue GeneralFault(byte destination, byte source, byte status)
    {
      var body = new List<byte>();
      body.Add(status);

      return new SendValue(Packets.CreateZonePacket(destination, source, 19, body), new List<byte>());
    }

    /// <summary>
    /// scond 20
    /// </summary>
    public static SendValue DetectorStatus(byte destination, byte source, int detector, byte status, int analog)
    {
      var body = new List<byte>();
      // Same order as DetectorStatusOld, but detector and analog are ints sent through
      // Utils.SplitValue, so the body length depends on what SplitValue returns for each.
      body.AddRange(Utils.SplitValue(detector));
      body.Add(status);
      body.AddRange(Utils.SplitValue(analog));

      return new SendValue(Packets.CreateZonePacket(destination, source, 20, body), new List<byte>());
    }

    /// <summary>
    /// scond 21
    /// </summary>
    public static SendValue AskDetectorTypeOld(byte destination, byte source, byte detector)
    {
      var body = new List<byte>();
      // Lists 22, the code that DetectorTypeOld builds.
      body.Add(detector);

      return new SendValue(Packets.CreateZonePacket(destination, source, 21, body), new List<byte>() { 22 });
    }

    /// <summary>
    /// scond 22
    /// </summary>
    public static SendValue DetectorTypeOld(byte destination, byte source, byte detector, byte type)
    {
      var body = new List<byte>();
      // Two bytes: the detector, then the type.
      body.Add(detector);
      body.Add(type);

      return new SendValue(Packets.CreateZonePacket(destination, source, 22, body), new List<byte>());
    }

    /// <summary>
    /// scond 23
    /// </summary>
    public static SendValue AskAnalogValueOld(byte destination, byte source, byte detector)
    {
      var body = new List<byte>();
      // Lists 24, the code that AnalogValueOld builds.
      body.Add(detector);

      return new SendValue(Packets.CreateZonePacket(destination, source, 23, body), new List<byte>() { 24 });
    }

    /// <summary>
    /// scond 24
    /// </summary>
    public static SendValue AnalogValueOld(byte destination, byte source, byte detector, int analog, byte level)
    {
      var body = new List<byte>();
      body.Add(detector);
      // The analog here is an int, but it goes through the same Utils.SplitNibbles helper that
      // DetectorStatusOld calls; the level byte closes the body.
      body.AddRange(Utils.SplitNibbles(analog));
      body.Add(level);

      return new SendValue(Packets.CreateZonePacket(destination, source, 24, body), new List<byte>());
    }

    /// <summary>
    /// scond 25
    /// </summary>
    public static SendValue AskConform(byte destination, byte source, byte conform)
    {
      var body = new List<byte>();
      // Lists 26, the code that Conform builds.
      body.Add(conform);

      return new SendValue(Packets.CreateZonePacket(destination, source, 25, body), new List<byte>() { 26 });
    }

    /// <summary>
    /// scond 26
    /// </summary>
    public static SendValue Conform(byte destination, byte source, byte conform)
    {
      var body = new List<byte>();
      body.Add(conform);

      return new SendValue(Packets.CreateZonePacket(destination, source, 26, body), new List<byte>());
    }

    /// <summary>
    /// scond 27
    /// </summary>
    public static SendValue AskPresent(byte destination, byte source)
    {
      var body = new List<byte>();

      // Empty body; lists 28, the code that Version uses.
      return new SendValue(Packets.CreateZonePacket(destination, source, 27, body), new List<byte>() { 28 });
    }

    /// <summary>
    /// scond 28
    /// </summary>
    public static SendValue Version(byte destination, byte source, byte mainVersion, byte subVersion)
    {
      var body = new List<byte>();
      // Main version first, then sub version, one byte each.
      body.Add(mainVersion);
      body.Add(subVersion);

      return new SendValue(Packets.CreateZonePacket(destination, source, 28, body), new List<byte>());
    }

    /// <summary>
    /// scode 29
    /// </summary>
    public static SendValue AskDetectorType(byte destination, byte source, int detector)
    {
      var body = new List<byte>();
      // Lists 30, the code that DetectorType builds.
      body.AddRange(Utils.SplitValue(detector));

      return new SendValue(Packets.CreateZonePacket(destination, source, 29, body), new List<byte>() { 30 });
    }
    
    /// <summary>
    /// scode 30
    /// </summary>
    public static SendValue DetectorType(byte destination, byte source, int detector, int type)
    {
      var body = new List<byte>();
      body.AddRange(Utils.SplitValue(detector));
      // The type goes through Utils.SplitShortToNibbles after the SplitValue detector bytes,
      // unlike the single type byte in DetectorTypeOld.
      body.AddRange(Utils.SplitShortToNibbles(type));

      return new SendValue(Packets.CreateZonePacket(destination, source, 30, body), new List<byte>());
    }

    /// <summary>
    /// scond 31
    /// </summary>
    public static SendValue AskAnalogValue(byte destination, byte source, int detector)
    {
      var body = new List<byte>();
      // Lists 32, the code that AnalogValue builds.
      body.AddRange(Utils.SplitValue(detector));

      return new SendValue(Packets.CreateZonePacket(destination, source, 31, body), new List<byte>() { 32 });
    }

    /// <summary>
    /// scond 32
    /// </summary>
    public static SendValue AnalogValue(byte destination, byte source, int detector, int analog, byte level)
    {
      var body = new List<byte>();
      // The int form of AnalogValueOld: detector and analog both go through Utils.SplitValue, and
      // the level byte comes last.
      body.AddRange(Utils.SplitValue(detector));
      body.AddRange(Utils.SplitValue(analog));
      body.Add(level);

      return new SendValue(Packets.CreateZonePacket(destination, source, 32, body), new List<byte>());
    }

    /// <summary>
    /// scond 33
    /// </summary>
    public static SendValue ActivateRelay(byte destination, byte source, bool activate, bool sounder, int address, byte output)
    {
      var body = new List<byte>();
      // Convert.ToByte turns each flag into 1 for true and 0 for false. The order is activate,
      // sounder, address bytes, output.
      body.Add(Convert.ToByte(activate));
      body.Add(Convert.ToByte(sounder));
      body.AddRange(Utils.SplitValue(address));
      body.Add(output);

      return new SendValue(Packets.CreateZonePacket(destination, source, 33, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 35
    /// </summary>
    public static SendValue ActivateLed(byte destination, byte source, int detector)
    {
      var body = new List<byte>();
      // The int-detector form of ActivateLedOld; it expects code 1 back.
      body.AddRange(Utils.SplitValue(detector));

      return new SendValue(Packets.CreateZonePacket(destination, source, 35, body), new List<byte>() { 1 });
    }
    
    /// <summary>
    /// scond 36
    /// </summary>
    public static SendValue ResetDetector(byte destination, byte source, int detector)
    {
      var body = new List<byte>();
      // The int-detector form of ResetDetectorOld, with the same single-field body as ActivateLed.
      body.AddRange(Utils.SplitValue(detector));

      return new SendValue(Packets.CreateZonePacket(destination, source, 36, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 37
    /// </summary>
    public static SendValue AskDetectorNVM(byte destination, byte source, int detector, byte page, byte position)
    {
      var body = new List<byte>();
      // Detector bytes, then page and position. Lists 38, the code that DetectorNVM builds.
      body.AddRange(Utils.SplitValue(detector));
      body.Add(page);
      body.Add(position);

      return new SendValue(Packets.CreateZonePacket(destination, source, 37, body), new List<byte>() { 38 });
    }

    /// <summary>
    /// scond 38
    /// </summary>
    public static SendValue DetectorNVM(byte destination, byte source, int detector, byte page, byte position, int data)
    {
      var body = new List<byte>();
      body.AddRange(Utils.SplitValue(detector));
      body.Add(page);
      body.Add(position);
      // The read value follows page and position, so the reply repeats the address fields it
      // answers.
      body.AddRange(Utils.SplitValue(data));

      return new SendValue(Packets.CreateZonePacket(destination, source, 38, body), new List<byte>());
    }

    /// <summary>
    /// scond 39
    /// </summary>
    public static SendValue WriteDetectorNVM(byte destination, byte source, int detector, byte page, List<int> data, int writePositions)
    {
      var body = new List<byte>();
      // There is no position byte here. Every value in data is appended in list order through
      // Utils.SplitValue, and writePositions goes last through Utils.SplitShortToNibbles. An empty
      // data list leaves only detector, page and writePositions.
      body.AddRange(Utils.SplitValue(detector));
      body.Add(page);

      foreach(var d in data)
        body.AddRange(Utils.SplitValue(d));

      body.AddRange(Utils.SplitShortToNibbles(writePositions));

      return new SendValue(Packets.CreateZonePacket(destination, source, 39, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 40
    /// </summary>
    public static SendValue ChangeOption(byte destination, byte source, ZoneOptionState state, ZoneOptionValueV3 value)
    {
      var body = new List<byte>();
      // Convert.ToByte on each enum converts its underlying number and throws OverflowException if
      // that number lies outside 0 to 255.
      body.Add(Convert.ToByte(state));
      body.Add(Convert.ToByte(value));

      return new SendValue(Packets.CreateZonePacket(destination, source, 40, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 41
    /// </summary>
    public static SendValue AskOpenCircuit(byte destination, byte source)
    {
      var body = new List<byte>();

      // Empty body; lists 42, the code that OpenCircuit builds.
      return new SendValue(Packets.CreateZonePacket(destination, source, 41, body), new List<byte>() { 42 });
    }
    
    /// <summary>
    /// scond 42
    /// </summary>
    public static SendValue OpenCircuit(byte destination, byte source, bool interruption)
    {
      var body = new List<byte>();
      // One byte: 1 when interruption is true, otherwise 0.
      body.Add(Convert.ToByte(interruption));

      return new SendValue(Packets.CreateZonePacket(destination, source, 42, body), new List<byte>());
    }

    /// <summary>
    /// scode 43
    /// </summary>
    public static SendValue AskPopulated(byte destination, byte source, int detector)
    {
      var body = new List<byte>();
      body.AddRange(Utils.SplitValue(detector));

      // Lists 44, the code that Populated builds.
      return new SendValue(Packets.CreateZonePacket(destination, source, 43, body), new List<byte>() { 44 });
    }
    
    /// <summary>
    /// scond 44
    /// </summary>
    public static SendValue Populated(byte destination, byte source, int detector, int populated, int type)
    {
      var body = new List<byte>();
      body.AddRange(Utils.SplitValue(detector));
      // After the SplitValue detector bytes, populated and type each pass through
      // Utils.SplitShortToNibbles, in that order.
      body.AddRange(Utils.SplitShortToNibbles(populated));
      body.AddRange(Utils.SplitShortToNibbles(type));

      return new SendValue(Packets.CreateZonePacket(destination, source, 44, body), new List<byte>());
    }

    /// <summary>
    /// scond 48
    /// </summary>
    public static SendValue ActivateRelaisOld(byte destination, byte source, byte type, byte address, byte info)
    {
      var body = new List<byte>();
      // Four bytes: type, address, info, then a fixed 0x00 as the last byte.
      body.Add(type);
      body.Add(address);
      body.Add(info);
      body.Add(0x00);

      return new SendValue(Packets.CreateZonePacket(destination, source, 48, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 49
    /// </summary>
    public static SendValue DeActivateRelaisOld(byte destination, byte source, byte type, byte address, byte info)
    {
      var body = new List<byte>();
      // Same body as ActivateRelaisOld; only the code, 49, tells the two apart.
      body.Add(type);
      body.Add(address);
      body.Add(info);
      body.Add(0x00);

      return new SendValue(Packets.CreateZonePacket(destination, source, 49, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 50
    /// </summary>
    public static SendValue ActivateLedOld(byte destination, byte source, byte detector)
    {
      var body = new List<byte>();
      // The detector fits in one byte here, unlike the int form used by ActivateLed.
      body.Add(detector);

      return new SendValue(Packets.CreateZonePacket(destination, source, 50, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 51
    /// </summary>
    public static SendValue ResetDetectorOld(byte destination, byte source, byte detector)
    {
      var body = new List<byte>();
      // Single detector byte; the int form is ResetDetector.
      body.Add(detector);

      return new SendValue(Packets.CreateZonePacket(destination, source, 51, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 52
    /// </summary>
    public static SendValue SynchroSounder(byte source)
    {
      var body = new List<byte>();

      // Takes no destination: the packet always goes to destination 0, with an empty body and an
      // empty code list.
      return new SendValue(Packets.CreateZonePacket(0, source, 52, body), new List<byte>());
    }

    /// <summary>
    /// scond 53, 54
    /// </summary>
    public static SendValue RelaisBackup(byte destination, byte source, bool start)
    {
      var body = new List<byte>();
      // A true start picks code 53 and a false one picks 54; the body is empty either way.
      return new SendValue(Packets.CreateZonePacket(destination, source, start ? (byte)53 : (byte)54, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 55
    /// </summary>
    public static SendValue DetectorBackInUseOld(byte destination, byte source, List<bool> detectors)
    {
      var body = new List<byte>();
      // Packs the flags seven per byte into 18 bytes, 126 flags in all. Flag i * 7 + j goes to
      // position j of byte i through Utils.SetBit, so flag 10 lands in byte 1 at position 3. Flags
      // past index 125 are not sent.
      for (int i = 0; i < 18; i++)
      {
        byte data = 0x00;
        for (int j = 0; j < 7; j++)
        {
          int index = i * 7 + j;
          // Continuing instead of breaking keeps the outer loop running, so a short or empty list
          // still yields all 18 bytes, with missing flags left at zero.
          if (index >= detectors.Count) continue;
          data = Convert.ToByte(Utils.SetBit(data, j, detectors[index]));
        }
        body.Add(data);
      }
      return new SendValue(Packets.CreateZonePacket(destination, source, 55, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 56
    /// </summary>
    public static SendValue DetectorBackInUse(byte destination, byte source, List<bool> detectors)
    {
      var body = new List<byte>();
      // Same packing as DetectorBackInUseOld over 74 bytes, so it carries flags 0 to 517. For
      // example, flag 520 would need byte 74 and is dropped.
      for (int i = 0; i < 74; i++)
      {
        byte data = 0x00;
        for (int j = 0; j < 7; j++)
        {
          int index = i * 7 + j;
          if (index >= detectors.Count) continue;
          data = Convert.ToByte(Utils.SetBit(data, j, detectors[index]));
        }
        body.Add(data);
      }
      return new SendValue(Packets.CreateZonePacket(destination, source, 56, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 57
    /// </summary>
    public static SendValue PrepareSynchroSounder(byte destination, byte source)
    {
      var body = new List<byte>();

      // Unlike SynchroSounder, this takes a destination and lists code 1.
      return new SendValue(Packets.CreateZonePacket(destination, source, 57, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 80
    /// </summary>
    public static SendValue UploadParameters(byte destination, byte source, bool start)
    {
      var body = new List<byte>();
      // One byte: 1 to start, 0 otherwise.
      body.Add(Convert.ToByte(start));

      return new SendValue(Packets.CreateZonePacket(destination, source, 80, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 81
    /// </summary>
    public static SendValue ProgramDetectorOld(byte destination, byte source, byte detector, byte level, byte scans, byte type, byte groupAddress)
    {
      var body = new List<byte>();
      // Five single bytes in the order detector, level, scans, type, groupAddress.
      body.Add(detector);
      body.Add(level);
      body.Add(scans);
      body.Add(type);
      body.Add(groupAddress);

      return new SendValue(Packets.CreateZonePacket(destination, source, 81, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 82
    /// </summary>
    public static SendValue ProgramLevel(byte destination, byte source, byte number, byte open, byte prealarm,
                                         byte alarm1, byte alarm2, byte shortcircuit)
    {
      var body = new List<byte>();
      // The number goes first as one byte. Each of the five values then passes through
      // Utils.SplitNibbles in the order open, prealarm, alarm1, alarm2, shortcircuit.
      body.Add(number);
      body.AddRange(Utils.SplitNibbles(open));
      body.AddRange(Utils.SplitNibbles(prealarm));
      body.AddRange(Utils.SplitNibbles(alarm1));
      body.AddRange(Utils.SplitNibbles(alarm2));
      body.AddRange(Utils.SplitNibbles(shortcircuit));

      return new SendValue(Packets.CreateZonePacket(destination, source, 82, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 83
    /// </summary>
    public static SendValue ProgramZoneOld(byte destination, byte source, byte conform, bool linefault, 
                                           byte scans, byte detectorLast)
    {
      var body = new List<byte>();
      // Four bytes: conform, linefault as 1 or 0, scans, then detectorLast as a single byte.
      body.Add(conform);
      body.Add(Convert.ToByte(linefault));
      body.Add(scans);
      body.Add(detectorLast);

      return new SendValue(Packets.CreateZonePacket(destination, source, 83, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// Sends code 85. The body is the detector through SplitValue, then level, scans, the type
    /// through SplitShortToNibbles, groupAddress, and customerCode as 1 or 0. Compared with
    /// ProgramDetectorOld, detector and type are ints and the customerCode byte is added.
    /// </summary>
    public static SendValue ProgramDetector(byte destination, byte source, int detector, byte level, byte scans,
                                            int type, byte groupAddress, bool customerCode)
    {
      var body = new List<byte>();
      body.AddRange(Utils.SplitValue(detector));
      body.Add(level);
      body.Add(scans);
      body.AddRange(Utils.SplitShortToNibbles(type));
      body.Add(groupAddress);
      body.Add(Convert.ToByte(customerCode));

      return new SendValue(Packets.CreateZonePacket(destination, source, 85, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// Sends code 86. Compared with ProgramZoneOld, detectorCount is an int sent through SplitValue
    /// in place of detectorLast, and the main version, sub version and the type enum byte follow
    /// it.
    /// </summary>
    public static SendValue ProgramZone(byte destination, byte source, byte conform, bool linefault, byte scans, 
                                        int detectorCount, byte mainVersion, byte subVersion, ZoneTypeCentral type)
    {
      var body = new List<byte>();
      body.Add(conform);
      body.Add(Convert.ToByte(linefault));
      body.Add(scans);
      body.AddRange(Utils.SplitValue(detectorCount));
      body.Add(mainVersion);
      body.Add(subVersion);
      body.Add(Convert.ToByte(type));

      return new SendValue(Packets.CreateZonePacket(destination, source, 86, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 96
    /// </summary>
    public static SendValue Reset(byte destination, byte source)
    {
      // Empty body; expects code 1 back.
      return new SendValue(Packets.CreateZonePacket(destination, source, 96, new List<byte>()), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 97
    /// </summary>
    public static SendValue Silence(byte destination, byte source)
    {
      var body = new List<byte>();

      return new SendValue(Packets.CreateZonePacket(destination, source, 97, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 98
    /// </summary>
    public static SendValue DetectorTest(byte destination, byte source, bool start)
    {
      var body = new List<byte>();
      // One byte: 1 to start the test, 0 otherwise.
      body.Add(Convert.ToByte(start));

      return new SendValue(Packets.CreateZonePacket(destination, source, 98, body), new List<byte>() { 1 });
    }

    /// <summary>
    /// scond 112
    /// </summary>
    public static SendValue AskAllAnalogValues(byte destination, byte source, byte part)
    {
      var body = new List<byte>();
      // The part byte is the whole body. Lists 113, the code that AllAnalogValues builds.
      body.Add(part);

      return new SendValue(Packets.CreateZonePacket(destination, source, 112, body), new List<byte>() { 113 });
    }

    /// <summary>
    /// scond 113
    /// </summary>
    public static SendValue AllAnalogValues(byte destination, byte source, List<AnalogAllValue> data)
    {
      var body = new List<byte>();

      // Each AnalogAllValue adds two bytes (its Analog halved, then Level), so 5 entries give a
      // 10-byte body and an empty list gives an empty body.
      foreach (var item in data) body.AddRange(item.Packet());

      return new SendValue(Packets.CreateZonePacket(destination, source, 113, body), new List<byte>());
    }

    /// <summary>
    /// scond 114
    /// </summary>
    public static SendValue AskAnalogValuesRange(byte destination, byte source, int startDetector, int stopDetector)
    {
      var body = new List<byte>();
      // Start detector first, then stop detector. Lists 115, the code that AnalogValuesRange
      // builds.
      body.AddRange(Utils.SplitValue(startDetector));
      body.AddRange(Utils.SplitValue(stopDetector));

      return new SendValue(Packets.CreateZonePacket(destination, source, 114, body), new List<byte>() { 115 });
    }

    /// <summary>
    /// scond 115
    /// </summary>
    public static SendValue AnalogValuesRange(byte destination, byte source, 
                                              int startDetector, int stopDetector,
                                              List<ZoneAnalogValue> data)
    {
      var body = new List<byte>();
      body.AddRange(Utils.SplitValue(startDetector));
      body.AddRange(Utils.SplitValue(stopDetector));

      // The start and stop fields are repeated first; then each ZoneAnalogValue's Packet bytes
      // follow in list order.
      foreach (var item in data) body.AddRange(item.Packet());

      return new SendValue(Packets.CreateZonePacket(destination, source, 115, body), new List<byte>());
    }
  }
}
