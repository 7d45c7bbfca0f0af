/*
 * Log item state byte with explicit values 0 to 3.
 */
namespace MisaVia.Protocol
{
    public enum LogItemStateV3 : byte
    {
        START_LOG = 0,
        LOG_ITEM = 1,
        LOG_CLEARED = 2,
        LOG_CLEARED_ERROR = 3
    }
}
