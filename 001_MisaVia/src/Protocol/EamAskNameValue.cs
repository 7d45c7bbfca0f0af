/*
 * Four name selectors, 0x00 to 0x03, with CENTRAL at 0 and so the default.
 */
namespace MisaVia.Protocol
{
    public enum EamAskNameValue:byte
    {
        CENTRAL            =          0x00,
        ZONE               =          0x01,
        DETECTOR           =          0x02,
        GROUP              =          0x03
    };
}
