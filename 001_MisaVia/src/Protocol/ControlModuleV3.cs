/*
 * Thirty-three V3 module kinds; unlike ControlModule it starts with NONE at 0, so
 * default(ControlModuleV3) is NONE, and the kinds both types share carry different numbers.
 */
namespace MisaVia.Protocol
{
    /// <summary>
    /// Module kinds for the V3 messages, starting at 0x01 (NONE is 0x00). QUAD_CHANNEL_IO sits at
    /// 0x09 and is not next to TRIPLE_CHANNEL_IO; the control-line kinds follow from 0x13.
    /// </summary>
    public enum ControlModuleV3:byte
    {
        NONE                                    =       0x00,
        /// <summary>
        /// The relay, output, IO and siren kinds here do not line up with ControlModule:
        /// CONTROL_MODULE_RELAIS_10 is 0x01, while ControlModule has RELAY_CARD_1_8 at 0x01.
        /// </summary>
        CONTROL_MODULE_RELAIS_10                =       0x01,
        CONTROL_MODULE_RELAIS_16                =       0x02,
        CONTROL_MODULE_OUTPUT                   =       0x03,
        CONTROL_MODULE_IO                       =       0x04,
        CONTROL_MODULE_TRIPLE_CHANNEL_IO        =       0x05,
        CONTROL_MODULE_LOOP_POWERED_BEACON      =       0x06,
        CONTROL_MODULE_SIRENE_FLASH             =       0x07,
        CONTROL_MODULE_SIRENE_GROUP             =       0x08,
        CONTROL_MODULE_QUAD_CHANNEL_IO          =       0x09,
        /// <summary>
        /// Intern1 and Intern2 sit at 0x0D and 0x0E; 0x0A to 0x0C and 0x0F to 0x12 have no member,
        /// so Enum.IsDefined is false for them although a cast still succeeds.
        /// </summary>
        Intern1                                 =       0x0D,
        Intern2                                 =       0x0E,
        /// <summary>
        /// From here the values run unbroken from 0x13 to 0x27, 21 members, so any byte in that
        /// span maps to a name.
        /// </summary>
        SilentAlarm                             =       0x13,
        SilentSingle                            =       0x14,
        SilentDouble                            =       0x15,
        SilentLocal                             =       0x16,
        LocalSingle                             =       0x17,
        LocalDouble                             =       0x18,
        CyclicTest                              =       0x19,
        EngineResetTest                         =       0x1A,
        S126                                    =       0x1B,
        ECL_PANEL                               =       0x1C,
        ECL_MCPPLUS                             =       0x1D,
        ECL_OPTIMIZER                           =       0x1E,
        E_SIRENE                                =       0x1F,
        SYSTEM_VIRTUAL_ZONE                     =       0x20,
        DEDEKTOR_CASPER                         =       0x21,
        EVACUATION                              =       0x22,
        Aux                                     =       0x23,
        UniversalExtender                       =       0x24,
        SoftwareSiren                           =       0x25,
        DetectorLed                             =       0x26,
        RELAY_COMMON                            =       0x27
    };
}
