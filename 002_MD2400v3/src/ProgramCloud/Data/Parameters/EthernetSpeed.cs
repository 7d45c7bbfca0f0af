/*
 * Byte-backed speeds whose values are low-bit masks 3, 15 and 63, each two bits wider.
 */
namespace MD2400v3.ProgramCloud.Data.Parameters
{
    public enum EthernetSpeed : byte
    {
        SPEED_10MB = 0b00000011,
        SPEED_100MB = 0b00001111,
        SPEED_1000MB = 0b00111111
    }
}
