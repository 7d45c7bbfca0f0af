/*
 * Pairs an analog value with a level and packs them as two bytes: the analog halved by integer
 * division (201 gives 100), then the level.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
  public class AnalogAllValue
  {
    public byte Analog { get; set; }
    public byte Level { get; set; }

    public AnalogAllValue(byte analog, byte level)
    {
      Analog = analog;
      Level = level;
    }

    public List<byte> Packet()
    {
      return new List<byte>() { Convert.ToByte(Analog / 2), Level };
    }
  }
}
