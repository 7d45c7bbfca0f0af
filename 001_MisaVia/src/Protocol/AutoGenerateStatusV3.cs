/*
 * Three byte-backed statuses, 0x00 to 0x02; ABSENT is 0, so it is the default value.
 */
namespace MisaVia.Protocol
{
    public enum AutoGenerateStatusV3:byte
    {
        ABSENT        =           0x00,
        DATA          =           0x01,
        STOP          =           0x02
    };
}
