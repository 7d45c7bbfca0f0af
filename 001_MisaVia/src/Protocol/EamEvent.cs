/*
 * Six events from 0x01 to 0x06; several share names with CpKeyValue at other values, e.g. RESET is
 * 0x03 here but 0x02 there, so convert by name.
 */
namespace MisaVia.Protocol
{
    public enum EamEvent :byte
    {
        SILENCE_OUT_CONTROL             =          0x01,
        SILENCE_IN_CONTROL              =          0x02,
        RESET                           =          0x03,
        EVACUATION                      =          0x04,
        EVAC_DELAYED_ON                 =          0x05,
        STOP_SIRENES                    =          0x06
    };
}
