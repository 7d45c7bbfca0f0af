namespace MisaVia.Protocol
{
    /// <summary>
    /// Backbone codes start at 17, above TestMachineV2General's 1 to 10.
    /// </summary>
    public enum TestMachineV2BackBone : byte
    {
        CODE_ASK_MODULES_CONNECTED = 17,
        CODE_MODULES_CONNECTED = 18,
        CODE_EMBEDDED = 19
    }
}
