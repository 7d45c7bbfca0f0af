using System;
using System.Collections.Generic;
using System.Linq;
using MD2400v3.Data.Gui;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// A unit on the panel's periphery bus, identified by its protocol group and bus address. The
    /// bus address is the unit number plus the AddressOffset of its kind.
    /// </summary>
    [Serializable]
    public abstract class Periphery
    {
        #region Variables
        /// <summary>
        /// Size of the parameter block that follows the header in every periphery record.
        /// </summary>
        protected const int DATA_SIZE = 253;
        #endregion

        #region Getter/Setter
        protected virtual int AddressOffset => 0;

        public int Address { get; private set; }

        public int Group { get; private set; }

        /// <summary>
        /// State and version last reported by the panel; null until it was asked.
        /// </summary>
        public AskPeriphery AskPeriphery { get; set; }

        public virtual string DisplayNumber => (Address - AddressOffset).ToString();

        public abstract string DisplayName { get; }
        #endregion

        #region Functions
        /// <summary>
        /// AddressOffset is read here, so overrides must not depend on fields of the subclass.
        /// </summary>
        public Periphery(int number, int group)
        {
            Group = group;
            Address = number + AddressOffset;
        }

        /// <summary>
        /// Reads the options byte of a periphery record; kinds without options ignore it.
        /// </summary>
        public virtual void ParseGeneralOptions(byte options)
        {
        }

        /// <summary>
        /// The options byte that ParseGeneralOptions reads back.
        /// </summary>
        protected virtual byte PacketGeneralOptions()
        {
            return 0;
        }

        /// <summary>
        /// Reads the parameter block of a periphery record (DATA_SIZE bytes).
        /// </summary>
        public virtual void Parse(List<byte> body)
        {
        }

        protected virtual List<byte> PacketData()
        {
            return new List<byte>();
        }

        /// <summary>
        /// One periphery record of 257 bytes: index, group, address, options, then PacketData
        /// padded with zeros to DATA_SIZE bytes. General.ParsePeriphery reads the same layout.
        /// </summary>
        public List<byte> Packet(int index)
        {
            List<byte> retVal = new List<byte>();
            List<byte> data = PacketData();

            retVal.Add((byte)index);
            retVal.Add((byte)Group);
            retVal.Add((byte)Address);
            retVal.Add(PacketGeneralOptions());
            retVal.AddRange(data);
            retVal.AddRange(Enumerable.Repeat((byte)0, DATA_SIZE - data.Count));

            return retVal;
        }

        /// <summary>
        /// Lists show peripheries by this text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", DisplayNumber, DisplayName).Trim();
        }
        #endregion
    }
}
