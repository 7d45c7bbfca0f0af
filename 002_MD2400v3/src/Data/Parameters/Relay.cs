using System;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// A relay card, group 20; its outputs are configured as action values of the blob.
    /// </summary>
    [Serializable]
    public class Relay : Periphery
    {
        public override string DisplayName => Singleton<PcConfig>.Instance.GetString("relay_card");

        public Relay(int number) : base(number, 20)
        {
        }
    }
}
