/*
 * Redundancy codes share ACKN, REPEAT and OK at 1, 2 and 5, then run from startup 6 through reset
 * 48.
 */
namespace MisaVia.Protocol
{
    public enum RedundancyCode : byte
    {
        CODE_ACKN = 1,
        CODE_REPEAT = 2,
        CODE_OK = 5,

        CODE_RD_START_UP = 6,
        CODE_RD_RESTARTED = 8,
        CODE_RD_STATUS = 9,

        CODE_RD_ASK_VERSION = 32,
        CODE_RD_VERSION = 33,

        CODE_RD_RESET = 48
    }
}
