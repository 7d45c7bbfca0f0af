/*
 * Pairs a control number with a display name, as plain serializable data with no logic.
 */
using System;

namespace MD2400v3.Data.Parameters
{
    [Serializable]
    public class ControlName
    {
        #region Properties

        public int Control { get; set; }

        public string Name { get; set; }

        #endregion Properties

        #region Constructors

        public ControlName()
        {
        }

        public ControlName(int control, string name)
        {
            Control = control;
            Name = name;
        }

        #endregion Constructors
    }
}
