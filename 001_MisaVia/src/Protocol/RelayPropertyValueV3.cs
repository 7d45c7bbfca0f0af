/*
 * Relay property byte with explicit values NONE 0 and FAILSAFE 1.
 */
namespace MisaVia.Protocol
{
    public enum RelayPropertyValueV3 : byte
    {
        NONE = 0,
        FAILSAFE = 1
    }
}
