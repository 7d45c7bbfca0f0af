/*
 * Byte-backed periphery codes 0x01 to 0x06, then 0x0A; bytes 0x00 and 0x07 to 0x09 have no member.
 */
namespace MisaVia.Protocol
{
  public enum AskPeripheryValue:byte
  {
      ASK_PERIPHERY_LCD       =    0x01,
      ASK_PERIPHERY_RELAY     =    0x02,
      ASK_PERIPHERY_SUPPLY    =    0x03,
      ASK_PERIPHERY_PRINTER   =    0x04,
      ASK_PERIPHERY_REDUNDANCY=    0x05,
      ASK_PERIPHERY_EAM       =    0x06,
      ASK_PERIPHERY_ZONE      =	0x0A
  };


}
