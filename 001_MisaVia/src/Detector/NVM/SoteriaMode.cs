/*
 * Serializable record of a Value, an Enable flag and a Name; the two-argument constructor sets
 * Name to empty, while the parameterless one leaves it null.
 */
using System;

namespace MisaVia.Detector.NVM
{
    [Serializable]
    public class SoteriaMode
    {
        public int Value { get; set; }
        public bool Enable { get; set; }
        public String Name { get; set; }

        public SoteriaMode()
        {
        }

        public SoteriaMode(int value, bool enable)
        {
            this.Value = value;
            this.Name = String.Empty;
            this.Enable = enable;
        }
    }
}
