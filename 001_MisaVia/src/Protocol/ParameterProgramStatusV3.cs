/*
 * Program status byte: ANSWER 0, NO_ANSWER 1, INACTIVE 2.
 */
namespace MisaVia.Protocol
{
    public enum ParameterProgramStatusV3 : byte
    {
        ANSWER = 0,
        NO_ANSWER = 1,
        INACTIVE = 2
    }
}
