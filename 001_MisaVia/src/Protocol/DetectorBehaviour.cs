/*
 * Seventeen detector behaviours numbered 0x00 to 0x10 without gaps, STANDARD being 0 and the
 * default.
 */
namespace MisaVia.Protocol
{
    /// <summary>
    /// Not interchangeable with DetectorBehaviourV3, which inserts DOUBLE_DETECTION at 0x01:
    /// EVACUATION is 0x02 here but DETECTOR_BEHAVIOUR_EVACUATION is 0x03 there, so convert by name.
    /// </summary>
    public enum DetectorBehaviour:byte
    {
        STANDARD                                =        0x00,
        EVACUATION_2_DETECTORS_GROUP            =        0x01,
        EVACUATION                              =        0x02,
        SPRINKLER                               =        0x03,
        TECHNICAL_MESSAGE                       =        0x04,
        ALARM_FOLLOWER                          =        0x05,
        ALARM_GROUP_DEPENDANT_OUT_SERVICE       =        0x06,
        GROUP_TEMP_OUT_SERVICE                  =        0x07,
        EVACUATION_DELAYED                      =        0x08,
        BUTTON_SILENCE                          =        0x09,
        BUTTON_RESET                            =        0x0A,
        GAS                                     =        0x0B,
        CO                                      =        0x0C,
        RWA                                     =        0x0D,
        SIRENE_GROUP                            =        0x0E,
        EVACUATION_2_DETECTORS_CENTRAL_START    =        0x0F,
        EVACUATION_2_DETECTORS_CENTRAL_NOT_START =       0x10
    };
}
