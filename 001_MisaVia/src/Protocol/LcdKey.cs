/*
 * Key bytes numbered implicitly from KEY_SILENCE_OUT_CONTROL at 0 to KEY_SIRENE_OUT_SERVICE at 6.
 */
namespace MisaVia.Protocol
{
    public enum LcdKey : byte
    {
        KEY_SILENCE_OUT_CONTROL,
        KEY_SILENCE_IN_CONTROL,
        KEY_RESET,
        KEY_EVAC_DELAYED,
        KEY_EVACUATION,
        KEY_SIRENE_START_STOP,
        KEY_SIRENE_OUT_SERVICE
    }
}
