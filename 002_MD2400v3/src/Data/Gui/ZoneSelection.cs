using System.Collections.Generic;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Semi user friendly implementation of zone network
    /// </summary>
    public class ZoneSelection
    {
        /// <summary>
        /// zone numbers this selection contains
        /// </summary>
        public List<int> Zones { get; protected set; }
        /// <summary>
        /// Name of selection, for user friendliness
        /// </summary>
        public string Name     { get; protected set; }

        /// <summary>
        /// Keeps the given list itself, so later changes to that list show up here.
        /// </summary>
        public ZoneSelection(List<int> zones, string name)
        {
            Name = name;
            Zones = zones;
        }
    }
}
