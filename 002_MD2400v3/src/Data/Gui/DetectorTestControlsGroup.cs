using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;
using MisaVia;
using System;
using System.Collections.Generic;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// A group in the detector test controls, with copies of the control lines of its control.
    /// </summary>
    [Serializable]
    public class DetectorTestControlsGroup
    {
        #region Getter/Setter

        public Group Group { get; private set; }
        public bool Enable { get; set; }
        /// <summary>
        /// Copies, so selecting them leaves the parameters' lines untouched.
        /// </summary>
        public List<ControlLine> Lines { get; private set; }

        #endregion

        #region Functions

        public DetectorTestControlsGroup(Group group)
        {
            Group = group;
            Lines = ObjectUtilities.CloneObject(Singleton<PcConfig>.Instance.Parameters.ControlLines.FindAll(l => l.Control == group.Control));
        }

        public override string ToString()
        {
            return Group.FullName;
        }

        #endregion
    }
}
