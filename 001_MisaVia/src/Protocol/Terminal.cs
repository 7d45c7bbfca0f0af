namespace MisaVia.Protocol
{
    /// <summary>
    /// Module addresses on the EAM link: the destination of packets sent to a module and the source
    /// of its replies.
    /// </summary>
    public static class Terminal
    {
        public const byte Cloud = 0x01;
    }
}
