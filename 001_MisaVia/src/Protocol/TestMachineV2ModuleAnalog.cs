namespace MisaVia.Protocol
{
    /// <summary>
    /// Analog module codes 17 to 21; each ASK code is followed by its reply one higher.
    /// </summary>
    public enum TestMachineV2ModuleAnalog : byte
    {
        CODE_ASK_LAST_VALUE = 17,
        CODE_LAST_VALUE = 18,
        CODE_ASK_LAST_VALUE_RANGE = 19,
        CODE_LAST_VALUE_RANGE = 20,
        CODE_SET_SENSE = 21
    }
}
