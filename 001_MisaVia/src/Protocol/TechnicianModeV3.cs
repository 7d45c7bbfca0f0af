/*
 * Values 0 to 3, adding TECHNICIAN_MODE_TOKEN at 3 beyond TechnicianModeSA's range.
 */
namespace MisaVia.Protocol
{
    public enum TechnicianModeV3 : byte
    {
        TECHNICIAN_MODE_OFF = 0,
        TECHNICIAN_MODE_LOCAL = 1,
        TECHNICIAN_MODE_SPRINKLER = 2,
        TECHNICIAN_MODE_TOKEN = 3
    }
}
