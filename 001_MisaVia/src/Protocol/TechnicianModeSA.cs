/*
 * Values 0 to 2, with SPRINKLER at 2 as in TechnicianModeV3.
 */
namespace MisaVia.Protocol
{
    public enum TechnicianModeSA : byte
    {
        NONE = 0,
        GLOBAL = 1,
        SPRINKLER = 2
    }
}
