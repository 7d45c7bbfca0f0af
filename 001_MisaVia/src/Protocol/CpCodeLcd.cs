/*
 * Message codes for a second table, byte-backed and named for every value from 0x01 to 0x7F, with
 * CODE_CP_0xNN placeholders in the unassigned slots. Many names and values match CpCode, but this
 * is its own type and several bytes mean something else here. 0x00 and anything above 0x7F have no
 * member.
 */
using System;

namespace MisaVia.Protocol
{
    /// <summary>
    /// When converting from CpCode, map by name: 0x07 to 0x0A hold user codes here where CpCode has
    /// CODE_CP_SLAVE and placeholders, and 0x18 is a placeholder here but CODE_CP_GEN_INFO in
    /// CpCode.
    /// </summary>
    public enum CpCodeLcd:byte
    {
        //General Code
        CODE_ACKN			                = 0x01,
        CODE_REPEAT                       = 0x02,
        CODE_CP_ABSENT                    = 0x03,
        CODE_CP_0x04                      = 0x04,
        CODE_OK                           = 0x05,
        CODE_CP_RESTARTED                 = 0x06,
        //Maintenance
        CODE_CP_ASK_USER_NAME             = 0x07,
        CODE_CP_USER_NAME                 = 0x08,
        CODE_CP_CHANGE_USER_CODE          = 0x09,
        CODE_CP_USERS                     = 0x0A,
        CODE_CP_0x0B                      = 0x0B,
        CODE_CP_0x0C                      = 0x0C,
        //Beeper-Led Code
        CODE_CP_LED_STATE_EXT             = 0x0D,
        CODE_CP_SET_SILENCE_CONTROL       = 0x0E,
        CODE_CP_PERIPH_EXT                = 0x0F,
        CODE_CP_GEN_INFO_EXT              = 0x10,
        CODE_CP_MESS_EXT                  = 0x11,
        //Startup
        CODE_CP_PRESENT                   = 0x12,
        //Version 3 Codes
        CODE_CP_START_UP                  = 0x13,
        CODE_CP_LANGUAGE                  = 0x14,
        CODE_CP_MESS                      = 0x15,
        CODE_CP_ASK_TIME                  = 0x16,
        CODE_CP_NEW_TIME                  = 0x17,
        CODE_CP_0x18                      = 0x18,
        CODE_CP_VERSION                   = 0x19,
        /// <summary>
        /// The NP_DET_ST_EXT pair takes 0x1A and 0x1B, placeholders in CpCode; CpCode's plain pair
        /// sits at 0x77 and 0x78, which are placeholders here.
        /// </summary>
        CODE_CP_ASK_NP_DET_ST_EXT         = 0x1A,
        CODE_CP_NP_DET_ST_EXT             = 0x1B,
        //Report code
        CODE_CP_REPORT_DET_EXT2           = 0x1C,
        /// <summary>
        /// The test-service codes run ASK_, plain, REPORT_ at 0x1D, 0x1E, 0x1F; in CpCode these
        /// bytes are report codes such as CODE_CP_REPORT_DET_EXT at 0x1F.
        /// </summary>
        CODE_CP_ASK_TEST_SERVICE_STATE    = 0x1D,
        CODE_CP_TEST_SERVICE_STATE        = 0x1E,
        CODE_CP_REPORT_TEST_SERVICE       = 0x1F,
        CODE_CP_0x20                      = 0x20,
        CODE_CP_0x21                      = 0x21,
        CODE_CP_0x22                      = 0x22,
        CODE_CP_0x23                      = 0x23,
        CODE_CP_0x24                      = 0x24,
        CODE_CP_0x25                      = 0x25,
        CODE_CP_0x26                      = 0x26,
        CODE_CP_0x27                      = 0x27,
        //Zone-status Code
        CODE_CP_ASK_REL_STATE             = 0x28,
        CODE_CP_0x29                      = 0x29,
        CODE_CP_REMOVE_REPORT_EXT         = 0x2A,
        CODE_CP_REPORT_GEN_EXT            = 0x2B,
        CODE_CP_REPORT_DET_TEST_EXT2      = 0x2C,
        CODE_CP_REL_STATE_EXT             = 0x2D,
        /// <summary>
        /// The ASK_ and plain ST_STATE_EXT codes are at 0x2E and 0x2F, but CODE_CP_SET_ST_STATE_EXT
        /// is apart at 0x3F, unlike CpCode, where the ST_STATE triple is 0x66 to 0x68.
        /// </summary>
        CODE_CP_ASK_ST_STATE_EXT          = 0x2E,
        CODE_CP_ST_STATE_EXT              = 0x2F,
        //keyboard Code
        CODE_CP_KEY                       = 0x30,
        CODE_CP_EVAC_STATUS               = 0x31,
        CODE_CP_0x32                      = 0x32,
        CODE_CP_0x33                      = 0x33,
        CODE_CP_0x34                      = 0x34,
        CODE_CP_0x35                      = 0x35,
        CODE_CP_0x36                      = 0x36,
        //Detector-name Code
        CODE_CP_PROG_DET_NAME_EXT         = 0x37,
        CODE_CP_PROG_DET_NAME             = 0x38,
        /// <summary>
        /// From 0x39 to 0x3E the _EXT codes come as ASK_ and plain pairs: ZONE_AN_VAL 0x39/0x3A,
        /// DET_NAME 0x3B/0x3C, GROUP_NAME 0x3D/0x3E.
        /// </summary>
        CODE_CP_ASK_ZONE_AN_VAL_EXT       = 0x39,
        CODE_CP_ZONE_AN_VAL_EXT           = 0x3A,
        CODE_CP_ASK_DET_NAME_EXT          = 0x3B,
        CODE_CP_DET_NAME_EXT              = 0x3C,
        CODE_CP_ASK_GROUP_NAME_EXT        = 0x3D,
        CODE_CP_GROUP_NAME_EXT            = 0x3E,
        CODE_CP_SET_ST_STATE_EXT          = 0x3F,
        //Control code
        CODE_CP_SILENCE                   = 0x40,
        CODE_CP_RESET                     = 0x41,
        CODE_CP_0x42                      = 0x42,
        CODE_CP_0x43                      = 0x43,
        CODE_CP_0x44                      = 0x44,
        CODE_CP_0x45                      = 0x45,
        CODE_CP_EVACUATION_OFF            = 0x46,
        CODE_CP_0x47                      = 0x47,
        CODE_CP_0x48                      = 0x48,
        CODE_CP_0x49                      = 0x49,
        /// <summary>
        /// CODE_CP_EVACUATION_ON_EXT is 0x4A, whereas CpCode's CODE_CP_EVACUATION_ON is 0x47, a
        /// placeholder here; CODE_CP_EVACUATION_OFF keeps 0x46 in both.
        /// </summary>
        CODE_CP_EVACUATION_ON_EXT         = 0x4A,
        CODE_CP_0x4B                      = 0x4B,
        CODE_CP_ASK_LOGB_ITEM_EXT         = 0x4C,
        CODE_CP_LOGB_ITEM_EXT             = 0x4D,
        CODE_CP_ASK_GROUP_ITEM_EXT        = 0x4E,
        CODE_CP_TECHNICIAN_CNTRL          = 0x4F,
        //Version 3 Name Prog-inquiry codes
        CODE_CP_ASK_CENTR_NAME            = 0x50,
        CODE_CP_CENTR_NAME                = 0x51,
        CODE_CP_0x52                      = 0x52,
        CODE_CP_0x53                      = 0x53,
        CODE_CP_ASK_ZONE_NAME             = 0x54,
        CODE_CP_ZONE_NAME                 = 0x55,
        CODE_CP_0x56                      = 0x56,
        CODE_CP_0x57                      = 0x57,
        //Log - Startup Code
        CODE_CP_0x58                      = 0x58,
        CODE_CP_0x59                      = 0x59,
        CODE_CP_0x5A                      = 0x5A,
        CODE_CP_0x5B                      = 0x5B,
        CODE_CP_ASK_EVAC_DIRECT           = 0x5C,
        CODE_CP_EVAC_DIRECT               = 0x5D,
        CODE_CP_SET_EVAC_DIRECT           = 0x5E,
        CODE_CP_0x5F                      = 0x5F,
        CODE_CP_0x60                      = 0x60,
        CODE_CP_0x61                      = 0x61,
        CODE_CP_ASK_PERIPH                = 0x62,
        CODE_CP_0x63                      = 0x63,
        /// <summary>
        /// 0x64 and 0x65 match CpCode in value, but 0x64 is named CODE_CP_ASK_CVERSION here and
        /// CODE_CP_ASK_VERSION there, so a lookup by name does not carry across.
        /// </summary>
        CODE_CP_ASK_CVERSION              = 0x64,
        CODE_CP_CVERSION                  = 0x65,
        CODE_CP_0x66                      = 0x66,
        CODE_CP_0x67                      = 0x67,
        CODE_CP_0x68                      = 0x68,
        /// <summary>
        /// The detector-type _EXT triple runs ASK_, plain, SET_ at 0x69 to 0x6B, bytes CpCode uses
        /// for CODE_CP_ASK_REMOTE_STATE and its two REMOTE_ state codes.
        /// </summary>
        CODE_CP_ASK_DET_TYPE_EXT          = 0x69,
        CODE_CP_DET_TYPE_EXT              = 0x6A,
        CODE_CP_SET_DET_TYPE_EXT          = 0x6B,
        CODE_CP_0x6C                      = 0x6C,
        CODE_CP_0x6D                      = 0x6D,
        /// <summary>
        /// CODE_CP_SET_DET_TEST keeps CpCode's 0x6E, but its neighbours 0x6C and 0x6D are
        /// placeholders here.
        /// </summary>
        CODE_CP_SET_DET_TEST              = 0x6E,
        CODE_CP_0x6F                      = 0x6F,
        CODE_CP_0x70                      = 0x70,
        CODE_CP_0x71                      = 0x71,
        CODE_CP_0x72                      = 0x72,
        CODE_CP_0x73                      = 0x73,
        CODE_CP_0x74                      = 0x74,
        CODE_CP_0x75                      = 0x75,
        CODE_CP_0x76                      = 0x76,
        CODE_CP_0x77                      = 0x77,
        CODE_CP_0x78                      = 0x78,
        //Backup - How to Code
        CODE_CP_START_UPLOAD_BACKUP       = 0x79,
        CODE_CP_STOP_UPLOAD_BACKUP        = 0x7A,
        CODE_CP_0x7B                      = 0x7B,
        CODE_CP_0x7C                      = 0x7C,
        CODE_CP_0x7D                      = 0x7D,
        CODE_CP_0x7E                      = 0x7E,
        /// <summary>
        /// 0x7F is the last member; CpCode goes on to 0x85, so a CpCode value above 0x7F has no
        /// name in this type.
        /// </summary>
        CODE_CP_0x7F                      = 0x7F
    };
}
