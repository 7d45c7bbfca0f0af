/*
 * Holds the cyclic test schedule as hour, minute and repeat interval, and converts it to and from
 * a three-byte packet in that same order. The defaults are 00:00 with a repeat of 24.
 */
using MD2400v3.Data.Gui;
using System.Collections.Generic;
namespace MD2400v3.ProgramRenbelia.Data.Parameters
{
    [System.Serializable]
    public class ParametersRenbelia
    {
        /* Properties */
        public int CyclicHour { get; set; }
        public int CyclicMinute { get; set; }
        public int CyclicRepeat { get; set; }

        /* Constructors */
        public ParametersRenbelia()
        {
            CyclicHour = 0;
            CyclicMinute = 0;
            CyclicRepeat = 24;
        }

        /// <summary>
        /// Needs at least three bytes and reads them in the order Packet writes them.
        /// </summary>
        public ParametersRenbelia(List<byte> data)
        {
            CyclicHour = data[0];
            CyclicMinute = data[1];
            CyclicRepeat = data[2];
        }

        /* Functions */
        public List<byte> Packet()
        {
            List<byte> packet = new();
            // Each value is cast to one byte, so values above 255 would lose their high bits; the
            // values the page offers all fit.
            packet.Add((byte)CyclicHour);
            packet.Add((byte)CyclicMinute);
            packet.Add((byte)CyclicRepeat);
            return packet;
        }

        /// <summary>
        /// No checks are made, so the list is always empty.
        /// </summary>
        public List<SendMessage> CheckErrors()
        {
            List<SendMessage> errors = new();
            return errors;
        }
    }
}
