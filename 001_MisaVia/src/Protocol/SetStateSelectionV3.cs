/*
 * Explicit values 0 to 2, the same numbering LcdSetState gets implicitly.
 */
namespace MisaVia.Protocol
{
    public enum SetStateSelectionV3 : byte
    {
        SET_STATE_DETECTOR = 0,
        SET_STATE_ZONE = 1,
        SET_STATE_GROUP = 2
    }
}
