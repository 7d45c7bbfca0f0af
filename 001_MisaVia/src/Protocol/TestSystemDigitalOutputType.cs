namespace MisaVia.Protocol
{
    /// <summary>
    /// Digital output type byte: open drain 0, external 27V 1, relay 2.
    /// </summary>
    public enum TestSystemDigitalOutputType : byte
    {
        OUTPUT_OPEN_DRAIN = 0,
        OUTPUT_EXTERN_27V = 1,
        OUTPUT_RELAIS = 2
    }
}
