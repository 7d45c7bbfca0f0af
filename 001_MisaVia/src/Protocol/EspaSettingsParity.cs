/*
 * Three parity settings, with NONE at 0 and so the default.
 */
namespace MisaVia.Protocol
{
    public  enum EspaSettingsParity:byte
    {
        NONE           =  0x00,
        NOT_EVEN       =  0x01,
        EVEN           =  0x02
    };
}
