namespace MisaVia.Protocol
{
    /// <summary>
    /// External UDP message codes with explicit, sparse values from CODE_HEARTBEAT 0 to
    /// CODE_TEST_ALARM 39. Ask codes sit one below their reply, as with zone status at 33 and 34
    /// and detector values at 35 and 36. CODE_SET_CHANGE_STATE 23 likewise sits one below
    /// CODE_CHANGE_STATE 24.
    /// </summary>
    public enum UdpExternCode : byte
    {
        CODE_HEARTBEAT = 0,
        CODE_ACK_EXTERN = 1,
        CODE_ACK = 2,
        CODE_ABSENT = 4,
        CODE_DETECTOR_EVENT = 16,
        CODE_CENTRAL_FAULT_EVENT = 18,
        CODE_CENTRAL_EVENT = 20,
        CODE_CHANGE_TECHNICIAN = 22,
        CODE_SET_CHANGE_STATE = 23,
        CODE_CHANGE_STATE = 24,
        CODE_STARTUP_CENTRAL = 26,
        CODE_STARTUP_EXTERN = 27,
        CODE_REMOVE_EVENT = 28,
        CODE_ASK_ZONE_STATUS = 33,
        CODE_ZONE_STATUS = 34,
        CODE_ASK_DETECTOR_VALUES = 35,
        CODE_DETECTOR_VALUES = 36,
        CODE_DO_CENTRAL_EVENT = 37,
        CODE_TEST_ALARM = 39
    }
}
