/*
 * Explicit, non-contiguous byte codes: 1, then 3 to 9, then CODE_BATTERY_RELAY at 36.
 */
namespace MisaVia.Protocol
{
    public enum MD780Code : byte
    {
        CODE_ACK = 1,
        CODE_SET_RESET_RELAY = 3,
        CODE_SET_RESET_OC = 4,
        CODE_START_BATTERY_TEST = 5,
        CODE_ZONE_STATE = 6,
        CODE_EXTERNAL_OC_STATES = 7,
        CODE_SUPPLY_FAULT_STATE = 8,
        CODE_TIME = 9,
        CODE_BATTERY_RELAY = 36
    }
}
