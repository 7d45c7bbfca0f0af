/*
 * Holds one group's number, name and two detector counts, and Packet writes them in a fixed order.
 * Number goes through Utils.SplitValue, Name is written at width 32, then TotalDetector and
 * StatusDetector each go through SplitValue. Packet builds a new list on each call from the
 * current property values.
 */
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public class CpGroupState
    {
        public int Number { get; set; }
        public int TotalDetector { get; set; }
        public int StatusDetector { get; set; }
        public string Name { get; set; }

        public CpGroupState(int number, string name, int totalDetector, int statusDetector)
        {
            Number = number;
            Name = name;
            TotalDetector = totalDetector;
            StatusDetector = statusDetector;
        }

        public List<byte> Packet()
        {
            List<byte> tr = new List<byte>();

            tr.AddRange(Utils.SplitValue(Number));
            tr.AddRange(Utils.GetByteListFromString(Name, 32, 0x00));
            tr.AddRange(Utils.SplitValue(TotalDetector));
            tr.AddRange(Utils.SplitValue(StatusDetector));

            return tr;
        }
    }
}
