/*
 * Group 21 periphery at bus address 1 (offset zero). Its list text is only the translated name,
 * because the empty DisplayNumber leaves a leading space that ToString trims.
 */
using System;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// The redundant central, group 21, always number 1.
    /// </summary>
    [Serializable]
    public class Redundancy : Periphery
    {
        public override string DisplayNumber => string.Empty;

        public override string DisplayName => Singleton<PcConfig>.Instance.GetString("redundancy");

        public Redundancy() : base(1, 21)
        {
        }
    }
}
