namespace MisaVia.Protocol
{
    /// <summary>
    /// Module kinds for the V3 messages, starting at 0x01. QUAD_CHANNEL_IO comes last at 0x09 and
    /// is not next to TRIPLE_CHANNEL_IO.
    /// </summary>
    public enum ControlModuleV3:byte
    {
        CONTROL_MODULE_RELAIS_10                =       0x01,
        CONTROL_MODULE_RELAIS_16                =       0x02,
        CONTROL_MODULE_OUTPUT                   =       0x03,
        CONTROL_MODULE_IO                       =       0x04,
        CONTROL_MODULE_TRIPLE_CHANNEL_IO        =       0x05,
        CONTROL_MODULE_LOOP_POWERED_BEACON      =       0x06,
        CONTROL_MODULE_SIRENE_FLASH             =       0x07,
        CONTROL_MODULE_SIRENE_GROUP             =       0x08,
        CONTROL_MODULE_QUAD_CHANNEL_IO          =       0x09,
        SNDR_MW                                 =       0x0A,
        SNDR_R                                  =       0x0B,
        SNDR_C                                  =       0x0C,
        Intern1                                 =       0x0D,
        Intern2                                 =       0x0E,
        Intern3                                 =       0x0F,
        CDI_DIO                                 =       0x10,
        CDO_3Z                                  =       0x11,
        CDO_DIO                                 =       0x12
    };
}
