/*
 * Byte-backed message codes named for every value from 0x01 to 0x85 without a gap: slots with no
 * assigned meaning carry placeholder names of the form CODE_CP_0xNN, so any byte in that range
 * casts to a named member and ToString shows a name. The section comments group the codes by area.
 * 0x00 has no member, so default(CpCode) and any byte above 0x85 are unnamed and fail
 * Enum.IsDefined.
 */
using System;

namespace MisaVia.Protocol
{
  /// <summary>
  /// Several bytes carry other names in CpCodeLcd and EamCode, so a cast between these enums keeps
  /// the number but can change the meaning: 0x07 is CODE_CP_SLAVE here and CODE_CP_ASK_USER_NAME in
  /// CpCodeLcd, and 0x05 is CODE_OK here but CODE_EAM_ABSENT in EamCode.
  /// </summary>
  public enum CpCode:byte
  {
      //General Code
      CODE_ACKN			                = 0x01,
      CODE_REPEAT                       = 0x02,
      CODE_CP_ABSENT                    = 0x03,
      /// <summary>
      /// Placeholders such as this keep the numbering dense; renaming one changes its ToString and
      /// Enum.Parse result but not its byte.
      /// </summary>
      CODE_CP_0x04                      = 0x04,
      CODE_OK                           = 0x05,
      CODE_CP_RESTARTED                 = 0x06,
      CODE_CP_SLAVE                     = 0x07,
      CODE_CP_0x08                      = 0x08,
      CODE_CP_0x09                      = 0x09,
      CODE_CP_0x0A                      = 0x0A,
      CODE_CP_0x0B                      = 0x0B,
      CODE_CP_0x0C                      = 0x0C,
      CODE_CP_0x0D                      = 0x0D,
      CODE_CP_0x0E                      = 0x0E,
      CODE_CP_0x0F                      = 0x0F,
      //Startup code
      CODE_CP_0x10                      = 0x10,
      CODE_CP_0x11                      = 0x11,
      CODE_CP_PRESENT                   = 0x12,
      //Version 3 Codes
      CODE_CP_START_UP                  = 0x13,
      CODE_CP_LANGUAGE                  = 0x14,
      CODE_CP_MESS                      = 0x15,
      CODE_CP_ASK_TIME                  = 0x16,
      CODE_CP_NEW_TIME                  = 0x17,
      CODE_CP_GEN_INFO                  = 0x18,
      CODE_CP_VERSION                   = 0x19,
      CODE_CP_0x1A                      = 0x1A,
      CODE_CP_0x1B                      = 0x1B,
      CODE_CP_0x1C                      = 0x1C,
      //Report Code
      CODE_CP_REPORT_ZONE_EXT           = 0x1D,
      CODE_CP_REMOVE_REPORT_DET_EXT     = 0x1E,
      CODE_CP_REPORT_DET_EXT            = 0x1F,
      CODE_CP_REPORT_DET                = 0x20,
      CODE_CP_REPORT_ZONE               = 0x21,
      CODE_CP_REPORT_GEN                = 0x22,
      CODE_CP_REMOVE_REPORT             = 0x23,
      CODE_CP_REPORT_DET_TEST           = 0x24,
      CODE_CP_GROUP_STATUS              = 0x25,
      CODE_CP_REPORT_DET_TEST_EXT       = 0x26,
      CODE_CP_0x27                      = 0x27,
      //Zone-status Code
      CODE_CP_ASK_REL_STATE             = 0x28,
      CODE_CP_REL_STATE                 = 0x29,
      CODE_CP_0x2A                      = 0x2A,
      CODE_CP_0x2B                      = 0x2B,
      CODE_CP_0x2C                      = 0x2C,
      CODE_CP_0x2D                      = 0x2D,
      CODE_CP_0x2E                      = 0x2E,
      CODE_CP_0x2F                      = 0x2F,
      //keyboard code
      CODE_CP_KEY                       = 0x30,
      CODE_CP_EVAC_STATUS               = 0x31,
      //Beeper-Led Code
      CODE_CP_BEEPER                    = 0x32,
      CODE_CP_LED_STATE                 = 0x33,
      CODE_CP_ASK_LED_STATE             = 0x34,
      CODE_CP_ASK_ZONE_AN_VAL           = 0x35,
      CODE_CP_ZONE_AN_VAL               = 0x36,
      CODE_CP_0x37                      = 0x37,
      //Detector-name Code
      CODE_CP_PROG_DET_NAME             = 0x38,
      CODE_CP_0x39                      = 0x39,
      CODE_CP_0x3A                      = 0x3A,
      CODE_CP_0x3B                      = 0x3B,
      CODE_CP_0x3C                      = 0x3C,
      CODE_CP_0x3D                      = 0x3D,
      CODE_CP_0x3E                      = 0x3E,
      CODE_CP_0x3F                      = 0x3F,
      //Control code
      CODE_CP_SILENCE                   = 0x40,
      CODE_CP_RESET                     = 0x41,
      CODE_CP_EVAC_DELAY_OFF            = 0x42,
      CODE_CP_EVAC_DELAY_ON             = 0x43,
      CODE_CP_ZONE_SWITCH_ST            = 0x44,
      CODE_CP_GROUP_SWITCH_ST           = 0x45,
      CODE_CP_EVACUATION_OFF            = 0x46,
      CODE_CP_EVACUATION_ON             = 0x47,
      CODE_CP_0x48                      = 0x48,
      CODE_CP_0x49                      = 0x49,
      CODE_CP_0x4A                      = 0x4A,
      CODE_CP_0x4B                      = 0x4B,
      CODE_CP_0x4C                      = 0x4C,
      CODE_CP_0x4D                      = 0x4D,
      CODE_CP_0x4E                      = 0x4E,
      CODE_CP_TECHNICIAN_CNTRL          = 0x4F,
      //Version 3 Name Prog-inquiry codes
      CODE_CP_ASK_CENTR_NAME            = 0x50,
      CODE_CP_CENTR_NAME                = 0x51,
      CODE_CP_ASK_DET_NAME              = 0x52,
      CODE_CP_DET_NAME                  = 0x53,
      CODE_CP_ASK_ZONE_NAME             = 0x54,
      CODE_CP_ZONE_NAME                 = 0x55,
      CODE_CP_ASK_GROUP_NAME            = 0x56,
      CODE_CP_GROUP_NAME                = 0x57,
      //Log - Startup Code
      CODE_CP_ASK_AN_VAL                = 0x58,
      CODE_CP_AN_VAL                    = 0x59,
      CODE_CP_ASK_LOGB_ITEM             = 0x5A,
      CODE_CP_LOGB_ITEM                 = 0x5B,
      /// <summary>
      /// From here many subjects use an ASK_, plain, SET_ triple one byte apart in that order, as
      /// with EVAC_DIRECT at 0x5C, 0x5D, 0x5E and ST_STATE at 0x66, 0x67, 0x68.
      /// </summary>
      CODE_CP_ASK_EVAC_DIRECT           = 0x5C,
      CODE_CP_EVAC_DIRECT               = 0x5D,
      CODE_CP_SET_EVAC_DIRECT           = 0x5E,
      CODE_CP_ASK_ACCESS_CODE           = 0x5F,
      CODE_CP_ACCESS_CODE               = 0x60,
      CODE_CP_SET_ACCESS_CODE           = 0x61,
      CODE_CP_ASK_PERIPH                = 0x62,
      CODE_CP_PERIPH                    = 0x63,
      /// <summary>
      /// CODE_CP_ASK_VERSION (0x64) sits next to CODE_CP_CVERSION (0x65), away from CODE_CP_VERSION
      /// at 0x19; CpCodeLcd names the same 0x64 CODE_CP_ASK_CVERSION.
      /// </summary>
      CODE_CP_ASK_VERSION               = 0x64,
      CODE_CP_CVERSION                  = 0x65,
      CODE_CP_ASK_ST_STATE              = 0x66,
      CODE_CP_ST_STATE                  = 0x67,
      CODE_CP_SET_ST_STATE              = 0x68,
      CODE_CP_ASK_REMOTE_STATE          = 0x69,
      CODE_CP_REMOTE_LCD_STATE          = 0x6A,
      CODE_CP_REMOTE_LED_STATE          = 0x6B,
      CODE_CP_ASK_DET_TEST              = 0x6C,
      CODE_CP_DET_TEST_STATE            = 0x6D,
      CODE_CP_SET_DET_TEST              = 0x6E,
      CODE_CP_ASK_TKN_CNTRL_STAT        = 0x6F,
      CODE_CP_TKN_CNTRL_STATE           = 0x70,
      CODE_CP_SET_TKN_CNTRL             = 0x71,
      CODE_CP_ASK_LAST_ALRM_FAIL        = 0x72,
      CODE_CP_LAST_ALRM_FAIL            = 0x73,
      CODE_CP_ASK_GRP_IN_USE            = 0x74,
      CODE_CP_GRP_IN_USE                = 0x75,
      CODE_CP_SET_GRP_IN_USE            = 0x76,
      CODE_CP_ASK_NP_DET_ST             = 0x77,
      CODE_CP_NP_DET_ST                 = 0x78,
      //Backup - How to Code
      CODE_CP_START_UPLOAD_BACKUP       = 0x79,
      CODE_CP_STOP_UPLOAD_BACKUP        = 0x7A,
      //EAM Communication
      CODE_CP_EAM_TO_CENTRAL            = 0x7B,
      CODE_CP_EAM_FROM_CENTRAL          = 0x7C,
      CODE_CP_ASK_DET_ZONE_NAME         = 0x7D,
      CODE_CP_DET_ZONE_NAME             = 0x7E,
      /// <summary>
      /// The NIV1 access-code group breaks the ASK_, plain, SET_ order: the plain code is 0x7F,
      /// below ASK at 0x80 and SET at 0x81, so its neighbours cannot be found by adding one to the
      /// ASK value.
      /// </summary>
      CODE_CP_ACCESS_CODE_NIV1          = 0x7F,
      CODE_CP_ASK_ACCESS_CODE_NIV1      = 0x80,
      CODE_CP_SET_ACCESS_CODE_NIV1      = 0x81,
      CODE_CP_ASK_DET_TYPE              = 0x82,
      CODE_CP_DET_TYPE                  = 0x83,
      CODE_CP_SET_DET_TYPE              = 0x84,
      /// <summary>
      /// CODE_CP_ASK_GROUP_ITEM at 0x85 is the highest member, above 0x7F, where CpCodeLcd and
      /// EamCode end.
      /// </summary>
      CODE_CP_ASK_GROUP_ITEM            = 0x85
    };
}
