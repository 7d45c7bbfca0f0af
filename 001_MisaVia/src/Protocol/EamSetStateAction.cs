/*
 * OUT_TEST is 0 here and IN_SERVICE 0x03, against 0x04 and 0x01 in ChangeStateAction, so a cast
 * between the two swaps meanings; map by name.
 */
namespace MisaVia.Protocol
{
    public enum EamSetStateAction:byte
    {
        OUT_TEST                    =         0x00,
        IN_TEST                     =         0x01,
        OUT_SERVICE                 =         0x02,
        IN_SERVICE                  =         0x03
    };
}
