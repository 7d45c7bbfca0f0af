/*
 * Relay codes that share ACKN, REPEAT and OK at 1, 2 and 5 with the other module code enums.
 */
namespace MisaVia.Protocol
{
    public enum RelayCode : byte
    {
        CODE_ACKN = 1,
        CODE_REPEAT = 2,
        CODE_OK = 5,

        CODE_REL_START_UP = 6,
        CODE_REL_RESTARTED = 8,
        CODE_REL_FAILURE = 9,
        CODE_REL_ACKN_WITH_STATUS = 16,
        CODE_REL_ASK_PRESENT = 32,
        CODE_REL_VERSION = 33,

        CODE_REL_ACTIVATE_RELAIS = 48,
        CODE_REL_DEACTIVATE_RELAIS = 49,
        /// <summary>
        /// Implicit values continue after 49: SILENCE 50, RESET 51, INTERVAL_RELAIS 52.
        /// </summary>
        CODE_REL_SILENCE,
        CODE_REL_RESET,
        CODE_REL_INTERVAL_RELAIS,

        CODE_REL_PROG_SILENCE = 64,
        /// <summary>
        /// Implicitly 65, one above CODE_REL_PROG_SILENCE.
        /// </summary>
        CODE_REL_SET_REL_STATE
    }
}
