/*
 * This enum has no byte base, so its underlying type is int, with values 0 and 1.
 */
namespace MisaVia.Protocol
{
    public enum PeripheryOtherV3
    {
        REDUNDANCY = 0,
        REDUNDANCY_TOKEN = 1
    }
}
