/*
 * Three central types, 0x00 to 0x02; CENTRAL_TYPE_MD2400 is 0 and the default.
 */
namespace MisaVia.Protocol
{
    public enum GeneralInfoCentralType:byte
    {
        CENTRAL_TYPE_MD2400      = 0x00,
        CENTRAL_TYPE_MD2400_TOKEN= 0x01,
        CENTRAL_TYPE_MD2400_SA   = 0x02
    };
}
