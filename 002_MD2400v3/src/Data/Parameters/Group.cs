using System;
using System.Collections.Generic;
using System.Linq;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// An alarm group: detectors point at it by Number.
    /// </summary>
    [Serializable]
    public class Group
    {
        #region Getter/Setter
        public int Number { get; private set; }

        public string Name { get; set; }

        public string FullName => string.Format("{0} {1}", Number, Name);

        public bool EvacDelayed { get; set; }

        public int Control { get; set; }

        public int Delay { get; set; }

        public int EvsWaitTime { get; set; }

        public List<int> AlarmUnits { get; private set; }

        /// <summary>
        /// Panels and ESPA that do not react to this group, kept ordered by group, then address.
        /// </summary>
        public List<Periphery> SupressedPeriphery { get; private set; }
        #endregion

        #region Functions
        public Group(int number, string name, bool evacDelayed, int control, int delay, int evsWaitTime, List<int> alarmUnits, List<Periphery> supressedPeriphery)
        {
            Number = number;
            Name = name;
            EvacDelayed = evacDelayed;
            Control = control;
            Delay = delay;
            EvsWaitTime = evsWaitTime;
            AlarmUnits = alarmUnits;
            SupressedPeriphery = supressedPeriphery;
        }

        /// <summary>
        /// Suppressed peripheries are compared by group and address, in order.
        /// </summary>
        public override bool Equals(object obj)
        {
            Group g = obj as Group;
            if (g == null)
                return false;
            if (g.Number != Number || g.Name != Name || g.EvacDelayed != EvacDelayed || g.Control != Control)
                return false;
            if (g.Delay != Delay || g.EvsWaitTime != EvsWaitTime || !g.AlarmUnits.SequenceEqual(AlarmUnits))
                return false;
            return g.SupressedPeriphery.Select(p => Tuple.Create(p.Group, p.Address)).SequenceEqual(SupressedPeriphery.Select(p => Tuple.Create(p.Group, p.Address)));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
