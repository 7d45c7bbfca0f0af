/*
 * Thirty-seven V3 detector behaviours numbered 0x00 to 0x24 with no gaps;
 * DETECTOR_BEHAVIOUR_STANDARD is 0 and so the default, and any byte above 0x24 casts without error
 * but has no name.
 */
namespace MisaVia.Protocol
{
    public enum DetectorBehaviourV3:byte
    {
        DETECTOR_BEHAVIOUR_STANDARD                                =        0,
        /// <summary>
        /// The behaviours shared with DetectorBehaviour move by no fixed amount: SPRINKLER is 0x03
        /// there and 0x04 here, BUTTON_SILENCE 0x09 there and 0x0C here, and
        /// EVACUATION_2_DETECTORS_CENTRAL_START moves down from 0x0F to 0x0E, so no offset converts
        /// between them.
        /// </summary>
        DETECTOR_BEHAVIOUR_DOUBLE_DETECTION                        =        0x01,
        DETECTOR_BEHAVIOUR_EVACUATION_2_DETECTORS_GROUP            =        0x02,
        DETECTOR_BEHAVIOUR_EVACUATION                              =        0x03,
        DETECTOR_BEHAVIOUR_SPRINKLER                               =        0x04,
        DETECTOR_BEHAVIOUR_TECHNICAL_MESSAGE                       =        0x05,
        DETECTOR_BEHAVIOUR_ALARM_TRACKER                           =        0x06,
        DETECTOR_BEHAVIOUR_ALARM_GROUP_OUT_SERVICE                 =        0x07,
        DETECTOR_BEHAVIOUR_ALARM_GROUP_TEMP_OUT_SERVICE            =        0x08,
        DETECTOR_BEHAVIOUR_ALARM_DETECTOR_DEPENDENT_OUT_SERVICE    =        0x09,
        DETECTOR_BEHAVIOUR_MUTUAL_DEPENDENT                        =        0x0A,
        DETECTOR_BEHAVIOUR_SWITCH_EVAC_DELAYED                     =        0x0B,
        DETECTOR_BEHAVIOUR_BUTTON_SILENCE                          =        0x0C,
        DETECTOR_BEHAVIOUR_BUTTON_RESET                            =        0x0D,
        DETECTOR_BEHAVIOUR_EVACUATION_2_DETECTORS_CENTRAL_START    =        0x0E,
        DETECTOR_BEHAVIOUR_EVACUATION_2_DETECTORS_CENTRAL_NOT_START=        0x0F,
        DETECTOR_BEHAVIOUR_TRANSMISSION                            =        0x10,
        /// <summary>
        /// Members from 0x11 onward drop the DETECTOR_BEHAVIOUR_ prefix, so matching that prefix in
        /// ToString output misses ALARMUNIT through Sounder.
        /// </summary>
        ALARMUNIT                                                  =        0x11,
        SILENTALARMUNIT                                            =        0x12,
        ACKNOWLEDGEBUTTON                                          =        0x13,
        SIRENEONOFF                                                =        0x14,
        SILENCERESET                                               =        0x15,
        STROBEONOFF                                                =        0x16,
        RETEST                                                     =        0x17,
        MANUALALARMBUTTON                                          =        0x18,
        MANUALFIREBUTTON                                           =        0x19,
        MANUALEVACBUTTONALARM                                      =        0x1A,
        MANUALEVACBUTTONFIRE                                       =        0x1B,
        /// <summary>
        /// The entries from 0x1C to 0x24 use mixed-case names, so a lookup by name must match that
        /// casing exactly unless it ignores case.
        /// </summary>
        BatteryPlug                                                =        0x1C,
        Battery                                                    =        0x1D,
        BatteryHood                                                =        0x1E,
        OutMulti                                                   =        0x1F,
        Socket                                                     =        0x20,
        IsafeRelay                                                 =        0x21,
        IRemote                                                    =        0x22,
        ManualControl                                              =        0x23,
        Sounder                                                    =        0x24
    };
}
