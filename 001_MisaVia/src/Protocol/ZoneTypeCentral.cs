/*
 * Byte-sized central unit types 0 to 2, with 0 as the catch-all.
 */
namespace MisaVia.Protocol
{
    public enum ZoneTypeCentral : byte
    {
        OTHER = 0,
        MD2400 = 1,
        MD2400SA = 2
    }
}
