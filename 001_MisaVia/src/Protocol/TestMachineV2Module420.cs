namespace MisaVia.Protocol
{
    /// <summary>
    /// Module codes 17 to 21, which lie above the general codes 1 to 10.
    /// </summary>
    public enum TestMachineV2Module420 : byte
    {
        CODE_TURN_ON_OUTPUTS = 17,
        CODE_TURN_OFF_OUTPUTS = 18,
        CODE_TURN_ON_ALL_OUTPUTS = 19,
        CODE_TURN_OFF_ALL_OUTPUTS = 20,
        CODE_UPDATE_VALUE = 21
    }
}
