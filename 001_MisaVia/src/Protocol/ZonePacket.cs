/*
 * Splits a zone frame by position into five header bytes (start, group, destination, source,
 * code), a body, and the last two bytes as Crc and Stop.
 */
using System.Collections.Generic;

namespace MisaVia.Protocol
{
  public class ZonePacket
  {
    public byte Start { get; private set; }
    public byte Group { get; private set; }
    public byte Destination { get; private set; }
    public byte Source { get; private set; }
    public byte Code { get; private set; }
    public List<byte> Body { get; private set; }
    public byte Crc { get; private set; }    public byte Stop { get; private set; }


    public ZonePacket(List<byte> data)
    {
      Start = data[0];
      Group = data[1];
      Destination = data[2];
      Source = data[3];
      Code = data[4];

      Body = new List<byte>();
      // The body is bytes 5 to Count-3, which is Count-7 bytes: a 10-byte frame gives a 3-byte
      // body, and a 7-byte frame gives an empty one.
      for(int i = 0; i < data.Count - 7; i++)
        Body.Add(data[i + 5]);

      Crc = data[data.Count - 2];
      Stop = data[data.Count - 1];
    }
  }
}
