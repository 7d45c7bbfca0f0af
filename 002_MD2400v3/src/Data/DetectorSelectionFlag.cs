namespace MD2400v3.Data
{
    /// <summary>
    /// Enum distincting parameters to select a detector from the whole network
    /// </summary>
    public enum DetectorSelectionFlag
    {
        /// <summary>
        /// Address of the detector
        /// </summary>
        ADDRESS,
        /// <summary>
        /// Name of the detector (editable)
        /// </summary>
        NAME,
        /// <summary>
        /// Type of detector(editable) ( fire, skinpower etc)
        /// </summary>
        TYPE,
        /// <summary>
        /// Priority of dectectors, exception is EN-54 who chooses mode yes/no
        /// </summary>
        MODE,
        /// <summary>
        /// Day/Night seat/Ceiling
        /// </summary>
        BEHAVIOUR,
        /// <summary>
        /// Groups this detector is part of
        /// </summary>
        GROUP,
        /// <summary>
        /// threshold priorities of this detector being flagged for
        /// </summary>
        LEVEL,
        /// <summary>
        /// controls that can be flagged
        /// </summary>
        CONTROL,
        /// <summary>
        /// Which scans are activated in USA standard
        /// </summary>
        SCANS,
        /// <summary>
        /// Dual or single LED of detector (editable)
        /// </summary>
        LED,
        /// <summary>
        /// Evacuation (editable)
        /// </summary>
        EVAC,
        /// <summary>
        /// Used in flagging detectors changes oks depending of group destination to select
        /// </summary>
        GROUP_DEPENDANT
    }
}
