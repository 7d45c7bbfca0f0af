namespace MisaVia.Protocol
{
    /// <summary>
    /// Printer codes. ACKN 1, REPEAT 2 and OK 5 match RedundancyCode, RelayCode and ScCode, and
    /// printer-specific codes start at 6.
    /// </summary>
    public enum PrinterCode : byte
    {
        CODE_ACKN = 1,
        CODE_REPEAT = 2,
        CODE_OK = 5,

        CODE_PR_STARTUP = 6,
        CODE_PR_RESTARTED = 8,
        CODE_PR_FAILURE = 9,

        CODE_PR_RESET = 16,

        CODE_PR_LANGUAGE = 20,

        CODE_PR_ASK_VERSION = 22,
        CODE_PR_VERSION = 23,

        CODE_PR_DATA = 32
    }
}
