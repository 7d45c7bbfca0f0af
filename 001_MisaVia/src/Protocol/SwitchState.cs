/*
 * Service and test switch state byte with explicit values 0 to 3.
 */
namespace MisaVia.Protocol
{
    public enum SwitchState : byte
    {
        IN_SERVICE = 0,
        OUT_SERVICE = 1,
        IN_TEST = 2,
        OUT_TEST = 3
    }
}
