/*
 * Implicitly numbered 0 to 2, the same values SetStateSelectionV3 sets explicitly.
 */
namespace MisaVia.Protocol
{
    public enum LcdSetState : byte
    {
        SET_STATE_DETECTOR,
        SET_STATE_ZONE,
        SET_STATE_GROUP
    }
}
