/*
 * Holds one indexed value for a detector, located by zone, detector, page and position. Packet
 * encodes it as bytes, packing page and position into a single byte, and Equals compares all six
 * fields.
 */
using System;
using System.Collections.Generic;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class DetectorNVM
    {
        #region Properties
        public int Index { get; set; }

        public int Page { get; set; }

        public int Position { get; set; }

        public int Value { get; set; }

        public int Zone { get; set; }

        public int Detector { get; set; }
        #endregion Properties

        #region Constructors

        public DetectorNVM()
        {

        }

        public DetectorNVM(int index, int zone, int detector, int page, int position, int value)
        {
            Index = index;
            Zone = zone;
            Detector = detector;
            Page = page;
            Position = position;
            Value = value;
        }

        #endregion

        #region Methods

        public List<byte> Packet()
        {
            var packet = new List<byte>();
            packet.AddRange(MisaVia.Utils.SplitValue(Index));
            packet.Add((byte)Zone);
            packet.AddRange(MisaVia.Utils.SplitValue(Detector));
            // Page takes the low 3 bits and Position the next 4, and higher bits of either are
            // dropped. For example, Page 5 with Position 2 gives 5 | 16 = 21, and Page 9 is sent
            // as 1.
            var b = (Page & 0x7) | ((Position & 0xf)<<3);
            packet.Add((byte)b);
            packet.AddRange(MisaVia.Utils.SplitNibbles(Value));
            return packet;
        }

        public override bool Equals(Object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }
            // If parameter cannot be cast to DetectorNVM return false.
            var p = obj as DetectorNVM;
            if ((System.Object)p == null)
            {
                return false;
            }
            // Return true if the fields match:
            if (p.Index != Index)
            {
                return false;
            }
            if (p.Zone != Zone)
            {
                return false;
            }
            if (p.Detector != Detector)
            {
                return false;
            }
            if (p.Page != Page)
            {
                return false;
            }
            if (p.Position != Position)
            {
                return false;
            }
            if (p.Value != Value)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
