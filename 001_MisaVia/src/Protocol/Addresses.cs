namespace MisaVia.Protocol
{
    /// <summary>
    /// Destination addresses of the devices that the PC talks to directly.
    /// </summary>
    public enum Addresses : byte
    {
        MD780 = 0x01
    }
}
