using System;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// An LCD panel of the old range, group 17, bus addresses from 17.
    /// </summary>
    [Serializable]
    public class LegacyLCD : Panel
    {
        protected override int AddressOffset => 16;

        public LegacyLCD(int number) : base(number, 17)
        {
            Name = Utilities.GeneralUtilities.ReplaceInvalidChars(Singleton<PcConfig>.Instance.GetString("lcd_panel"));
        }
    }
}
