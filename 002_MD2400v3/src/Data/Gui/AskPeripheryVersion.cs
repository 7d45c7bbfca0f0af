/*
 * Bundles a periphery version number with two flags that say whether an update is recommended or
 * needed. The values are fixed at construction.
 */
using System;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Simple data bundling class.
    /// </summary>
    [Serializable()]
    public class AskPeripheryVersion
    {
        public double Version
        {
            get;
            private set;
        }
        public bool UpdateRecommended
        {
            get;
            private set;
        }
        public bool UpdateNeeded
        {
            get;
            private set;
        }

        /// <summary>
        /// The two flags are stored independently, and nothing here ties UpdateRecommended to
        /// UpdateNeeded.
        /// </summary>
        public AskPeripheryVersion(double version, bool updateRecommended, bool updateNeeded)
        {
            Version = version;
            UpdateRecommended = updateRecommended;
            UpdateNeeded = updateNeeded;
        }
    }
}
