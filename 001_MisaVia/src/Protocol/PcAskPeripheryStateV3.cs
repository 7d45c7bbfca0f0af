namespace MisaVia.Protocol
{
    /// <summary>
    /// Periphery query result values; 0 means present.
    /// </summary>
    public enum PcAskPeripheryStateV3 : byte
    {
        PC_ASK_PERIPHERY_PRESENT = 0,
        PC_ASK_PERIPHERY_NO_ANSWER = 1,
        PC_ASK_PERIPHERY_NOT_PROGRAMMED = 2,
        /// <summary>
        /// Not asked yet, or no reply yet.
        /// </summary>
        NONE = 0xFF
    }
}
