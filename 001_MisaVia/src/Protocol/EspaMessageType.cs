/*
 * Five message types, 0x00 to 0x04; ALARM is 0 and therefore the default.
 */
namespace MisaVia.Protocol
{
    public enum EspaMessageType : byte
    {
        ALARM       =         0x00,
        PREALARM    =         0x01,
        FAULT       =         0x02,
        CYCLIC_TEST =         0x03,
        TEST        =         0x04
    };
}
