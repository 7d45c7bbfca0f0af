/*
 * Nineteen module kinds numbered without a gap from 0x00 (RELAY_CARD_1_4) to 0x12; this numbering
 * differs from ControlModuleV3, so a value must be mapped by name, not cast.
 */
namespace MisaVia.Protocol
{
    /// <summary>
    /// Example of the mismatch: SIRENE_GROUP is 0x0A here but CONTROL_MODULE_SIRENE_GROUP is 0x08
    /// in ControlModuleV3, and Intern1 is 0x0E here but 0x0D there.
    /// </summary>
    public enum ControlModule:byte
    {
        RELAY_CARD_1_4          =          0x00,
        RELAY_CARD_1_8          =          0x01,
        RELAY_CARD_9_10         =          0x02,
        RELAY_CARD_9_16         =          0x03,
        OUTPUT_UNIT             =          0x04,
        IO_UNIT                 =          0x05,
        IO_UNIT_3_CHANNEL       =          0x06,
        IO_UNIT_4_CHANNEL       =          0x07,
        LP_BEACON               =          0x08,
        SIRENE_FLASH            =          0x09,
        SIRENE_GROUP            =          0x0A,
        SNDR_MW                 =          0x0B,
        SNDR_R                  =          0x0C,
        SNDR_C                  =          0x0D,
        Intern1                 =          0x0E,
        Intern2                 =          0x0F,
        CDI_DIO                 =          0x10,
        CDO_3Z                  =          0x11,
        CDO_DIO                 =          0x12
    };
}
