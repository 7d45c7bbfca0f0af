using MisaVia;
using MisaVia.Detector;
using System;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// A detector type (icon group) in the detector test controls.
    /// </summary>
    [Serializable]
    public class DetectorTestControlType
    {
        #region Getter/Setter

        public DetectorTypeIcon DetectorType { get; private set; }
        public bool Enable { get; set; }

        #endregion

        #region Functions

        public DetectorTestControlType(DetectorTypeIcon type)
        {
            DetectorType = type;
        }

        public override string ToString()
        {
            // The text key is the lower-cased enum member name, so renaming a DetectorTypeIcon
            // member changes which string is looked up.
            return Singleton<PcConfig>.Instance.GetString(DetectorType.ToString().ToLower());
        }

        #endregion
    }
}
