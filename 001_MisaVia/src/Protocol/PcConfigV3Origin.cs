namespace MisaVia.Protocol
{
    /// <summary>
    /// Group byte of a reply seen by the upload: Main is the PC config group (85).
    /// </summary>
    public enum PcConfigV3Origin : byte
    {
        Main = ProtocolGroup.GROUP_PC_CONFIG,
        Periphery = 86
    }
}
