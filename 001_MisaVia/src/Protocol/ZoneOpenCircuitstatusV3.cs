/*
 * Byte-sized codes 0 to 2 for a zone's open-circuit line status.
 */
namespace MisaVia.Protocol
{
    public enum ZoneOpenCircuitstatusV3 : byte
    {
        ZONE_OPEN_CIRCUIT_NO_LINE_FAULT = 0,
        ZONE_OPEN_CIRCUIT_LINE_FAULT = 1,
        ZONE_OPEN_CIRCUIT_OLD_ZONE_CARD=2
    }
}
