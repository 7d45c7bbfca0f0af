namespace MisaVia.Protocol
{
    /// <summary>
    /// Row of a detector test message: unrest in the area shown on the LCD, or on the console.
    /// </summary>
    public enum DetectorTestConsoleMessageV3 : byte
    {
        UNREST_IN_AREA = 0,
        UNREST_IN_AREA_2 = 1
    }
}
