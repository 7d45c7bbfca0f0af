using System;
using MisaVia;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// The redundancy of the token network, group 23, always number 1.
    /// </summary>
    [Serializable]
    public class RedundancyToken : Periphery
    {
        public override string DisplayNumber => string.Empty;

        public override string DisplayName => Singleton<PcConfig>.Instance.GetString("redundancy_token");

        public RedundancyToken() : base(1, 23)
        {
        }
    }
}
