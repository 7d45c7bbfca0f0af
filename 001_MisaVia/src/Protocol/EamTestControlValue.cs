/*
 * Three test-control selectors, 0x00 to 0x02; GENERAL_CONTROL is 0 and the default.
 */
namespace MisaVia.Protocol
{
    public enum EamTestControlValue:byte
    {
        GENERAL_CONTROL            =       0x00,
        WARNING_EVACUATION_CONTROL =       0x01,
        DETECTOR_CONTROL           =       0x02
    };
}
