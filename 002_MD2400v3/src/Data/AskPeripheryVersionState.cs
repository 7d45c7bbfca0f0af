namespace MD2400v3.Data
{
    /// <summary>
    /// Independant state of the version checking communications, regarding
    /// the alarm periphery and the version it is on
    /// </summary>
    public enum AskPeripheryVersionState
    {
        /// <summary>
        /// We do not know, either never ask, or error reply
        /// </summary>
        UNKNOWN,
        /// <summary>
        /// Update reccomended, but possible that we are fine
        /// </summary>
        UPDATE_RECOMMENDED,
        /// <summary>
        /// an update is needed for this app to work with the alarm periphery
        /// </summary>
        UPDATE_NEEDED,
        /// <summary>
        /// All up to date for optimal usage and not backwards compatible
        /// </summary>
        OK,
        /// <summary>
        /// Not initialized yet
        /// </summary>
        NONE,
    }
}
