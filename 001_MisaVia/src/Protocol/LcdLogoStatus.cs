/*
 * Logo status byte with explicit values, from STOP 0 through DATA 3.
 */
namespace MisaVia.Protocol
{
    public enum LcdLogoStatus : byte
    {
        STOP = 0,
        START = 1,
        NEXT = 2,
        DATA = 3
    }
}
