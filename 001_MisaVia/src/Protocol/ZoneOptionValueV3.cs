/*
 * Byte-sized option values: forced off 0, forced on 1, default 2.
 */
namespace MisaVia.Protocol
{
    public enum ZoneOptionValueV3 : byte
    {
        FORCED_OFF = 0,
        FORCED_ON = 1,
        DEFAULT = 2
    }
}
