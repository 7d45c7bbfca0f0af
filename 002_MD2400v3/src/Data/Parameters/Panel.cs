using System;
using System.Collections.Generic;
using System.Text;
using MisaVia;
using MisaVia.Protocol;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// An operating panel on the periphery bus. Its four switches travel in the options byte, the
    /// rest in the parameter block: a 32-byte name, the control (two 7-bit bytes), ESPA message,
    /// type, brightness, standby time, then the evacuation groups as a bit field of 7 bits a byte.
    /// </summary>
    [Serializable]
    public class Panel : Periphery
    {
        #region Variables
        /// <summary>
        /// Bytes of the group bit field: groups 0 to 1000, 7 per byte.
        /// </summary>
        private const int GROUP_BYTES = 143;
        #endregion

        #region Getter/Setter
        public override string DisplayName => Name;

        public string Name { get; set; }

        public bool EvacuateAllGroups { get; set; }

        public bool SilenceInControl { get; set; }

        public bool Level1AlwaysControllable { get; set; }

        public bool Special { get; set; }

        public List<int> EvacuationGroups { get; private set; }

        public int Control { get; set; }

        public int EspaMessageNumber { get; set; }

        /// <summary>
        /// 0 is a control panel, 1 a repeat panel.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Percent, 0 to 100.
        /// </summary>
        public double Brightness { get; set; }

        /// <summary>
        /// Minutes until the screen switches off; 0 is never.
        /// </summary>
        public int AutomaticStandBy { get; set; }
        #endregion

        #region Functions
        public Panel(int number, int group) : base(number, group)
        {
            Name = string.Empty;
            EvacuateAllGroups = true;
            SilenceInControl = false;
            Level1AlwaysControllable = false;
            Special = false;
            EvacuationGroups = new List<int>();
            Control = 0;
            EspaMessageNumber = 0;
            Type = 0;
            Brightness = 100;
            AutomaticStandBy = 0;
        }

        public override void ParseGeneralOptions(byte options)
        {
            EvacuateAllGroups = Utils.CheckBit(options, 0);
            SilenceInControl = Utils.CheckBit(options, 1);
            Level1AlwaysControllable = Utils.CheckBit(options, 2);
            Special = Utils.CheckBit(options, 3);
        }

        protected override byte PacketGeneralOptions()
        {
            int bits = 0;
            bits = Utils.SetBit(bits, 0, EvacuateAllGroups);
            bits = Utils.SetBit(bits, 1, SilenceInControl);
            bits = Utils.SetBit(bits, 2, Level1AlwaysControllable);
            bits = Utils.SetBit(bits, 3, Special);
            return (byte)bits;
        }

        public override void Parse(List<byte> body)
        {
            Name = Encoding.ASCII.GetString(body.GetRange(0, 32).ToArray()).Trim(ProtocolConstants.TRIMCHARS);
            Control = Utils.MergeValue(body[32], body[33]);
            EspaMessageNumber = body[34];
            Type = body[35];
            Brightness = body[36];
            AutomaticStandBy = body[37];

            EvacuationGroups.Clear();
            for (int group = 0; group < GROUP_BYTES * 7; group++)
            {
                if (Utils.CheckBit(body[38 + group / 7], group % 7))
                    EvacuationGroups.Add(group);
            }
        }

        protected override List<byte> PacketData()
        {
            List<byte> retVal = new List<byte>();

            retVal.AddRange(Utils.GetByteListFromString(Name, 32));
            retVal.AddRange(Utils.SplitValue(Control));
            retVal.Add((byte)EspaMessageNumber);
            retVal.Add((byte)Type);
            retVal.Add((byte)Brightness);
            retVal.Add((byte)AutomaticStandBy);

            for (int i = 0; i < GROUP_BYTES; i++)
            {
                int bits = 0;
                for (int bit = 0; bit < 7; bit++)
                    bits = Utils.SetBit(bits, bit, EvacuationGroups.Contains(i * 7 + bit));
                retVal.Add((byte)bits);
            }

            return retVal;
        }
        #endregion
    }
}
