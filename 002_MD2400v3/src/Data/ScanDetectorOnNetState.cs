namespace MD2400v3.Data
{
    /// <summary>
    /// Independant enum for scandetecor on network state function
    /// </summary>
    public enum ScanDetectorOnNetState
    {
        /// <summary>
        /// The numbers follow the declaration order, from START (0) to STOP (3).
        /// </summary>
        START,
        NEXT_DETECTOR,
        NEXT_ZONE,
        STOP,
    }
}
