namespace MisaVia.Protocol
{
    /// <summary>
    /// Digital module codes 17 to 29, all explicit and contiguous. ASK_230VAC_STATUS 21 and
    /// ASK_INPUT_STATUS 23 each sit one below their reply, while CODE_ASK_STATUS 17 is followed by
    /// CODE_UPDATE_OUTPUTS.
    /// </summary>
    public enum TestMachineV2ModuleDigital : byte
    {
        CODE_ASK_STATUS = 17,
        CODE_UPDATE_OUTPUTS = 18,
        CODE_TURN_ON_OUTPUTS = 19,
        CODE_TURN_OFF_OUTPUTS = 20,
        CODE_ASK_230VAC_STATUS = 21,
        CODE_230VAC_STATUS = 22,
        CODE_ASK_INPUT_STATUS = 23,
        CODE_INPUT_STATUS = 24,
        CODE_UPDATE_INPUT_REF_VALUE = 25,
        CODE_UPDATE_REF_INPUT_STATUS = 26,
        CODE_TURN_ON_REF_INPUT = 27,
        CODE_TURN_OFF_REF_INPUT = 28,
        CODE_STATUS_OK = 29
    }
}
