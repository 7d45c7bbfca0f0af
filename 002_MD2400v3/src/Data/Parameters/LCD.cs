using System;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// An LCD panel of the current range, group 16, bus address = number.
    /// </summary>
    [Serializable]
    public class LCD : Panel
    {
        public LCD(int number) : base(number, 16)
        {
            Name = Utilities.GeneralUtilities.ReplaceInvalidChars(Singleton<PcConfig>.Instance.GetString("lcd_panel"));
        }
    }
}
