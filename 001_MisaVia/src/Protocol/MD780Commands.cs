namespace MisaVia.Protocol
{
    /// <summary>
    /// MD780 PC codes that have no member in MD780PcCode; the value sits in the configuration block.
    /// </summary>
    public enum MD780Commands : byte
    {
        EamReceivePacketType_CleanInstall_Verify = 0x13
    }
}
