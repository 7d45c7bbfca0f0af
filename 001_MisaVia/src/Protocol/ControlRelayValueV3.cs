/*
 * Thirteen relay settings numbered 0x00 to 0x0C without gaps, CONTROL_RELAY_NOT_SET being the
 * default; the numbers are independent of ControlModuleValue, so convert by name.
 */
namespace MisaVia.Protocol
{
    public enum ControlRelayValueV3:byte
    {
        CONTROL_RELAY_NOT_SET                       =               0x00,
        CONTROL_RELAY_OFF_SIRENE_CONTINU            =               0x01,
        CONTROL_RELAY_ON_SIRENE_PULSE               =               0x02,
        CONTROL_RELAY_PULSE                         =               0x03,
        /// <summary>
        /// The four timer members alternate ON and OFF, minutes at 0x04/0x05 and seconds at
        /// 0x06/0x07, so within this block the low bit is 0 for ON and 1 for OFF.
        /// </summary>
        CONTROL_RELAY_TIMER_MIN_ON                  =               0x04,
        CONTROL_RELAY_TIMER_MIN_OFF                 =               0x05,
        CONTROL_RELAY_TIMER_SEC_ON                  =               0x06,
        CONTROL_RELAY_TIMER_SEC_OFF                 =               0x07,
        Single                                      =               0x08,
        DoubleOn                                    =               0x09,
        NO                                          =               0x0A,
        NC                                          =               0x0B,
        ROTATE                                      =               0x0C
    };
}
