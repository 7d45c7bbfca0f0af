/*
 * Holds one detector's analog reading, level, sensitivity and five status flags. Packet writes
 * them as three bytes: Analog unchanged, one byte packing Level and Sensitivity, and a flag byte
 * built with Utils.SetBit.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public class ZoneAnalogValue
    {
        public byte Analog { get; set; }
        public byte Level { get; set; }
        public byte Sensitivity { get; set; }
        public bool Isolator { get; set; }
        public bool Drift { get; set; }
        public bool Active { get; set; }
        public bool OutService { get; set; }
        public bool InTest { get; set; }
        public ZoneAnalogValue(byte analog, byte level, byte sensitivity, bool isolator, bool drift, bool active, bool outService, bool inTest)
        {
            Analog = analog;
            Level = level;
            Sensitivity = sensitivity;
            Isolator = isolator;
            Drift = drift;
            Active = active;
            OutService = outService;
            InTest = inTest;
        }

        public List<byte> Packet()
        {
            List<byte> tr = new List<byte>();

            byte level = 0;
            byte flag = 0;


            // Only the low three bits of Level are kept, and Sensitivity's low four bits go to
            // bits 3–6, so bit 7 stays 0. Level 5 with Sensitivity 9 gives 5 | 72 = 77, while
            // Level 10 loses its high bit and reads as 2.
            level |= (byte)(Level & 0b0000111);
            level |= (byte)((Sensitivity & 0b00001111) << 3);

            // Flags use positions 0, 1, 4, 5 and 6. Positions 2, 3 and 7 are not set by this
            // method.
            flag = Convert.ToByte(Utils.SetBit(flag, 0, Isolator));
            flag = Convert.ToByte(Utils.SetBit(flag, 1, Drift));
            flag = Convert.ToByte(Utils.SetBit(flag, 4, Active));
            flag = Convert.ToByte(Utils.SetBit(flag, 5, OutService));
            flag = Convert.ToByte(Utils.SetBit(flag, 6, InTest));

            tr.Add(Analog);
            tr.Add(level);
            tr.Add(flag);



            return tr;
        }
    }
}
