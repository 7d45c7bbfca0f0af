namespace MisaVia.Protocol
{
    /// <summary>
    /// General codes from 1 to 10, with 3 not defined. From 5 on, each ask code is followed by its
    /// reply one higher.
    /// </summary>
    public enum TestMachineV2General : byte
    {
        CODE_ACK = 1,
        CODE_NACK = 2,
        CODE_SOFTWARE_RESET = 4,
        CODE_ASK_PRESENT = 5,
        CODE_PRESENT = 6,
        CODE_ASK_SUPPLY_STATUS = 7,
        CODE_SUPPLY_STATUS = 8,
        CODE_ASK_SUPPLY_STATUS_OVERVIEW = 9,
        CODE_SUPPLY_STATUS_OVERVIEW = 10
    }
}
