using System;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// A repeat panel of the old range, group 17, bus addresses from 33.
    /// </summary>
    [Serializable]
    public class LegacyRepeatPanel : Panel
    {
        protected override int AddressOffset => 32;

        public LegacyRepeatPanel(int number) : base(number, 17)
        {
            Name = Utilities.GeneralUtilities.ReplaceInvalidChars(Singleton<PcConfig>.Instance.GetString("repeat_panel"));
        }
    }
}
