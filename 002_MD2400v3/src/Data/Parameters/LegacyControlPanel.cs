using System;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// A control panel of the old range, group 17, bus addresses 1 to 8.
    /// </summary>
    [Serializable]
    public class LegacyControlPanel : Panel
    {
        public LegacyControlPanel(int number) : base(number, 17)
        {
            Name = Utilities.GeneralUtilities.ReplaceInvalidChars(Singleton<PcConfig>.Instance.GetString("control_panel"));
        }
    }
}
