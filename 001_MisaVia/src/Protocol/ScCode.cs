/*
 * Shares ACKN 1, REPEAT 2 and OK 5 with the other module enums; its own codes run from 6 to 48.
 */
namespace MisaVia.Protocol
{
    public enum ScCode : byte
    {
        CODE_ACKN = 1,
        CODE_REPEAT = 2,
        CODE_OK = 5,

        CODE_SC_START_UP = 6,
        CODE_SC_RESTARTED = 8,
        CODE_SC_STATUS = 9,

        CODE_SC_RESET = 16,

        CODE_SC_ASK_VERSION = 32,
        CODE_SC_VERSION = 33,
        CODE_SC_START_BAT_TEST = 48
    }
}
