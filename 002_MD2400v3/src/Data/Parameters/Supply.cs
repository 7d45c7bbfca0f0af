using System;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// A power supply unit, group 19.
    /// </summary>
    [Serializable]
    public class Supply : Periphery
    {
        public override string DisplayName => Singleton<PcConfig>.Instance.GetString("supply");

        public Supply(int number) : base(number, 19)
        {
        }
    }
}
