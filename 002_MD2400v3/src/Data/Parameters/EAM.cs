/*
 * A Panel whose AddressOffset is 0, with an empty display number and the fixed display name "EAM".
 */
using MisaVia;

using System;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class EAM : Panel
    {
        protected override int AddressOffset => 0;


        public override string DisplayNumber => string.Empty;

        public override string DisplayName => "EAM";

        public EAM() : base(0, 0)
        {
        }

        public EAM(int number) : base(number, 0)
        {
        }
    }
}
