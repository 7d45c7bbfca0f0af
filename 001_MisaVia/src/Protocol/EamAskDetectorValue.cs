/*
 * Six detector value selectors numbered 0x00 to 0x05 without gaps, ANALOG_VALUE being 0 and the
 * default; bytes above 0x05 have no member.
 */
namespace MisaVia.Protocol
{
    public enum EamAskDetectorValue:byte
    {
        ANALOG_VALUE                 =           0x00,
        LEVELS                       =           0x01,
        CENTRAL_STATE                =           0x02,
        SENSITIVITY_DATA             =           0x03,
        ISOLATOR                     =           0x04,
        DRIFT                        =           0x05
    };
}
