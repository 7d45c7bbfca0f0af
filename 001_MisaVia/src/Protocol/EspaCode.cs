/*
 * Sparse codes: only twelve bytes between 0x01 and 0x50 have members, so Enum.IsDefined is false
 * for bytes such as 0x03 or 0x07 even though a cast succeeds.
 */
namespace MisaVia.Protocol
{
    public enum EspaCode : byte
    {
        CODE_ACKN			                =	0x01,
        CODE_REPEAT                         =   0x02,
        CODE_OK                             =   0x05,
        /// <summary>
        /// 0x06 is CODE_ESPA_START_UP here while CpCode uses 0x06 for CODE_CP_RESTARTED; the
        /// restart code in this set is 0x08.
        /// </summary>
        CODE_ESPA_START_UP                  =   0x06,
        CODE_ESPA_RESTARTED                 =   0x08,
        CODE_ESPA_STATUS                    =   0x09,
        CODE_ESPA_FAILMESS                  =   0x10,
        CODE_ESPA_ASK_VERSION               =   0x20,
        CODE_ESPA_VERSION                   =   0x21,
        CODE_ESPA_MESSAGE                   =   0x30,
        CODE_ESPA_RESET                     =   0x40,
        CODE_ESPA_SETTINGS                  =   0x50
    };
}
