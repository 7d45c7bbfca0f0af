/*
 * Baud codes in ascending rate order; the rate equals 1200 shifted left by the code only up to
 * 0x05 (38400), since 0x06 would give 76800, not 57600.
 */
namespace MisaVia.Protocol
{
    public enum EspaSettingBaud:byte
    {
        BAUD_1200      =  0x00,
        BAUD_2400      =  0x01,
        BAUD_4800      =  0x02,
        BAUD_9600      =  0x03,
        BAUD_19200     =  0x04,
        BAUD_38400     =  0x05,
        BAUD_57600     =  0x06,
        BAUD_115200    =  0x07
    };
}
