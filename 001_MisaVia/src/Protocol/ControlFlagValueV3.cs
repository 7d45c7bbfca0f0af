/*
 * Twenty-eight flags numbered without a gap from 0x00 to 0x1B, one byte each, so every value in
 * that range has a name and FLAG_GENERAL_ALARM, at 0, is the default.
 */
namespace MisaVia.Protocol
{
  /// <summary>
  /// Because the range is unbroken, a byte names a flag exactly when it is at most FLAG_RESERVE_5
  /// (0x1B); any higher byte still casts without error but has no name.
  /// </summary>
  public enum ControlFlagValueV3:byte
  {
      FLAG_GENERAL_ALARM                 =                 0x00,
      FLAG_GENERAL_ERROR                 =                 0x01,
      FLAG_POWER_SUPPLY_ERROR            =                 0x02,
      FLAG_TOKEN_ERROR                   =                 0x03,
      FLAG_RESET_PULSE                   =                 0x04,
      FLAG_SERVICE_TEST                  =                 0x05,
      FLAG_ALARM_1                       =                 0x06,
      FLAG_ALARM_2                       =                 0x07,
      FLAG_PRE_ALARM                     =                 0x08,
      FLAG_FAULT                         =                 0x09,
      /// <summary>
      /// The BEEN_ACK and IS_ACK members come in adjacent pairs: detector at 0x0A/0x0B, group at
      /// 0x0C/0x0D, and token group further on at 0x14/0x15.
      /// </summary>
      FLAG_DETECTOR_DEPENDANT_BEEN_ACK   =                 0x0A,
      FLAG_DETECTOR_DEPENDANT_IS_ACK     =                 0x0B,
      FLAG_GROUP_DEPENDANT_BEEN_ACK      =                 0x0C,
      FLAG_GROUP_DEPENDANT_IS_ACK        =                 0x0D,
      FLAG_WARNING                       =                 0x0E,
      FLAG_EVAC_RESET                    =                 0x0F,
      FLAG_EVAC_SILENCE                  =                 0x10,
      FLAG_EVAC_SIRENES                  =                 0x11,
      FLAG_DETECTOR_TEST                 =                 0x12,
      FLAG_RWA                           =                 0x13,
      FLAG_TOKEN_GROUP_BEEN_ACK          =                 0x14,
      FLAG_TOKEN_GROUP_IS_ACK            =                 0x15,
      FLAG_SILENCE                       =                 0x16,
      FLAG_EVACUATION_PANEL              =                 0x17,
      /// <summary>
      /// The reserve members take 0x18 to 0x1B, the top of the range, so a new flag added after
      /// them lands at 0x1C.
      /// </summary>
      FLAG_RESERVE_2                     =                 0x18,
      FLAG_RESERVE_3                     =                 0x19,
      FLAG_RESERVE_4                     =                 0x1A,
      FLAG_RESERVE_5                     =                 0x1B
  } ;
}
