namespace MisaVia.Protocol
{
    /// <summary>
    /// Source byte of a parameter transmission; Begin (0) is the PC.
    /// </summary>
    public enum PcConfigV3TransmissionType : byte
    {
        Begin = 0
    }
}
