/*
 * Group 9 periphery; it keeps the base AddressOffset of zero, so its bus address equals its
 * number.
 */
using System;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// A printer, group 9.
    /// </summary>
    [Serializable]
    public class Printer : Periphery
    {
        public override string DisplayName => Singleton<PcConfig>.Instance.GetString("printer");

        public Printer(int number) : base(number, 9)
        {
        }
    }
}
