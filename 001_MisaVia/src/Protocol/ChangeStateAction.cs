/*
 * Paired IN_ and OUT_ actions for service, test and simulation at 0x01 to 0x06; 0 has no member,
 * so default(ChangeStateAction) is unnamed.
 */
namespace MisaVia.Protocol
{
    public enum ChangeStateAction : byte
    {
        IN_SERVICE              =       0x01,
        OUT_SERVICE             =       0x02,
        IN_TEST                 =       0x03,
        OUT_TEST                =       0x04,
        IN_SIMULATION           =       0x05,
        OUT_SIMULATION          =       0x06
    };
}
