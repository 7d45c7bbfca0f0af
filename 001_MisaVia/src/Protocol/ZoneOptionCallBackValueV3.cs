/*
 * Byte-sized result codes 0 to 3 returned for a zone option request.
 */
namespace MisaVia.Protocol
{
    public enum ZoneOptionCallBackValueV3 : byte
    {
        OK = 0,
        BUSY = 1,
        OLD_ZONECARD = 2,
        ERROR_ZONECARD = 3
    }
}
