/*
 * A separate type from AutoGenerateStatusV3, whose name differs only in case; the values match, so
 * a cast maps ABSENT, DATA and STOP one to one.
 */
namespace MisaVia.Protocol
{
    public enum AutogenerateStatusV3:byte
    {
        AUTOGENERATE_ABSENT        =            0,
        AUTOGENERATE_DATA          =            0x01,
        AUTOGENERATE_STOP          =            0x02
    };
}
