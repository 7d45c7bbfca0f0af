namespace MD2400v3.Data
{
    /// <summary>
    /// indipendant enumeration of the testing the network scan
    /// </summary>
    public enum GroupingDetectorTest
    {
        /// <summary>
        /// None =  no means of grouping
        /// </summary>
        NONE,
        /// <summary>
        /// Zone = zone is mean of grouping
        /// </summary>
        ZONE,
        /// <summary>
        /// group = group number is mean of grouping
        /// </summary>
        GROUP,
    }
}
