/*
 * Five key values from 0x01 to 0x05; 0 has no member, and EamEvent uses some of the same names at
 * other values.
 */
namespace MisaVia.Protocol
{
    public enum CpKeyValue:byte
    {
        SILENCE_OUT_CONTROL     =         0x01,
        RESET                   =         0x02,
        EVAC_DELAYED_ON         =         0x03,
        STOP_SIRENES            =         0x04,
        SILENCE_IN_CONTROL      =         0x05
    };
}
