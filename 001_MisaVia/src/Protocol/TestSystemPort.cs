namespace MisaVia.Protocol
{
    /// <summary>
    /// PORT_485_2 is 13, and PORT_485_1 and PORT_232 follow implicitly as 14 and 15.
    /// </summary>
    public enum TestSystemPort : byte
    {
        PORT_485_2 = 13,
        PORT_485_1,
        PORT_232
    }
}
