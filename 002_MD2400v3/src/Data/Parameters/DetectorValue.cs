/*
 * An immutable zone and address pair. It does not override Equals, so two instances with the same
 * values are still different objects.
 */
using System;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class DetectorValue
    {
        #region Properties

        public int Zone { get; private set; }

        public int Address { get; private set; }

        #endregion Properties

        #region Constructors

        public DetectorValue(int zone, int address)
        {
            Zone = zone;
            Address = address;
        }

        #endregion Constructors
    }
}
