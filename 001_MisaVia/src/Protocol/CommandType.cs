namespace MisaVia.Protocol
{
    /// <summary>
    /// Command codes of the cloud module; Parameter is the code of the packet carrying its settings
    /// (EamCode.CODE_EAM_PARAMS).
    /// </summary>
    public static class CommandType
    {
        public const byte Parameter = 0x08;
    }
}
