namespace MD2400v3.Data
{
    /// <summary>
    /// Enum containing which type of grouping is selected for the detectors
    /// </summary>
    public enum GroupingDetectorTypes
    {
        /// <summary>
        /// All known zones
        /// </summary>
        CENTRAL,
        /// <summary>
        /// Zonenumber ascending
        /// </summary>
        ZONE,
        /// <summary>
        /// Group numbers ascending ( new 1.53)
        /// </summary>
        GROUP,
    }
}
