namespace MD2400v3.Data
{
    /// <summary>
    /// Enum determining the options of markers of unit
    /// </summary>
    public enum AnalogMarker
    {
        /// <summary>
        /// NONE marker
        /// </summary>
        NONE,
        /// <summary>
        /// Alarm is off for this detector
        /// </summary>
        ALARM_OFF,
        /// <summary>
        /// Alarm is on for this detector
        /// </summary>
        ALARM_ON,
        /// <summary>
        /// Observation is detected of the detector
        /// </summary>
        OBSERVATION_DETECTED,
        /// <summary>
        /// There is still an alarm of the detector
        /// </summary>
        STILL_ALARM,
        /// <summary>
        /// Not Supported by reporter (endless sequencer not found in xml)
        /// </summary>
        NOT_SUPPORTED,
    }
}
