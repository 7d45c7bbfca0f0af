/*
 * Two sounder modes; CONTROL_SOUNDER_PULSE is 0 and so the default value.
 */
namespace MisaVia.Protocol
{
    public enum ControlSounderValueV3:byte
    {
        CONTROL_SOUNDER_PULSE           =           0x00,
        CONTROL_SOUNDER_CONTINU         =           0x01
    };
}
