/*
 * Relay part bytes: RELAY_8_1 is 30 and RELAY_16_9 is 31.
 */
namespace MisaVia.Protocol
{
    public enum RelayPart : byte
    {
        RELAY_8_1 = 30,
        RELAY_16_9 = 31
    }
}
