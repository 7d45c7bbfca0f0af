using System;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Class containing information of zone about
    /// the effective and wizard flagged modules
    /// </summary>
    public class ZoneStatus
    {
        /// <summary>
        /// zone number
        /// </summary>
        public int    Number        { get; private set; }
        /// <summary>
        /// zone name
        /// </summary>
        public string Name          { get; private set; }
        /// <summary>
        /// easier displaying and access
        /// </summary>
        public string Info          { get { return $"[{effectiveCount}/{wizardCount}]"; } }
        /// <summary>
        /// added status
        /// </summary>
        public Tuple<int, int> Status
        {
            get
            {
                // A new tuple is made on every read: Item1 is the effective count and Item2 the
                // wizard count.
                return new Tuple<int, int>(effectiveCount, wizardCount);
            }
        }

        /// <summary>
        /// Wizard modules
        /// </summary>
        private int wizardCount;
        /// <summary>
        /// Effective modules
        /// </summary>
        private int effectiveCount;

        /// <summary>
        /// Creates a ZoneStatus with given values
        /// </summary>
        /// <param name="number">Zone number</param>
        /// <param name="name">Zone name</param>
        /// <param name="effective">Effective modules count</param>
        /// <param name="wizard">Wizard modules count</param>
        public ZoneStatus(int number, string name, int effective, int wizard)
        {
            // Counts are stored as given, with no range check.
            Number = number;
            Name = name;
            wizardCount = wizard;
            effectiveCount = effective;
        }
    }
}
