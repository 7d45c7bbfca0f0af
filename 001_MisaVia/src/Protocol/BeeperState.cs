/*
 * Three beeper states, 0x00 to 0x02; OFF is 0 and so the default.
 */
namespace MisaVia.Protocol
{
    public enum BeeperState:byte
    {
        OFF           =            0x00,
        ON            =            0x01,
        SHORT_ON      =            0x02
    };
}
