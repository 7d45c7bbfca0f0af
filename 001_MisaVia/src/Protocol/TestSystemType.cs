namespace MisaVia.Protocol
{
    /// <summary>
    /// Test system type byte with explicit values, from backbone 0 through analog 3.
    /// </summary>
    public enum TestSystemType : byte
    {
        TYPE_PC_BACKBONE = 0,
        TYPE_4_20_MA = 1,
        TYPE_DIGITAL_IO = 2,
        TYPE_ANALOG = 3
    }
}
