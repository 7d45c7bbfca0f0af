using System;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// An EAM of the old range, group 17, bus addresses from 49.
    /// </summary>
    [Serializable]
    public class LegacyEAM : Panel
    {
        protected override int AddressOffset => 48;

        public LegacyEAM(int number) : base(number, 17)
        {
            Name = "EAM";
        }
    }
}
