/*
 * Byte codes for messages exchanged with the LCD panel. Only CODE_LCD_ACKN has an explicit value
 * (1). Every later member takes the previous value plus one, so each name ending in a hex number
 * equals that number, and the list ends at CODE_LCD_0x7F = 127.
 */
namespace MisaVia.Protocol
{
    public enum LcdCodes : byte
    {
        /// <summary>
        /// Because later values are implicit, adding, removing or reordering any member shifts
        /// every code after it. The hex-named members keep the numbering aligned with the names;
        /// for example, CODE_LCD_0x08 is 8.
        /// </summary>
        CODE_LCD_ACKN = 1,
        CODE_LCD_0x02,
        CODE_LCD_ABSENT,
        CODE_LCD_0x04,
        CODE_LCD_OK,
        CODE_LCD_RESTARTED,
        CODE_LCD_STARTUP,
        CODE_LCD_0x08,
        CODE_LCD_0x09,
        CODE_LCD_0x0A,
        CODE_LCD_0x0B,
        CODE_LCD_0x0C,
        CODE_LCD_0x0D,
        CODE_LCD_0x0E,
        CODE_LCD_0x0F,
        /// <summary>
        /// CODE_LCD_MESSAGE falls on 0x10 (16), so the run up to CODE_LCD_MANUAL_INFO covers 16 to
        /// 20.
        /// </summary>
        CODE_LCD_MESSAGE,
        CODE_LCD_USERS,
        CODE_LCD_GENERAL_INFO,
        CODE_LCD_LED_BEEP_STATE,
        CODE_LCD_MANUAL_INFO,
        CODE_LCD_0x15,
        CODE_LCD_0x16,
        CODE_LCD_0x17,
        CODE_LCD_0x18,
        CODE_LCD_0x19,
        CODE_LCD_0x1A,
        CODE_LCD_0x1B,
        CODE_LCD_0x1C,
        CODE_LCD_0x1D,
        CODE_LCD_0x1E,
        CODE_LCD_0x1F,
        /// <summary>
        /// CODE_LCD_REPORT_EVENT is 0x20 (32), followed by REMOVE_EVENT 33, RESET 34 and
        /// REPORT_DET_TEST 35.
        /// </summary>
        CODE_LCD_REPORT_EVENT,
        CODE_LCD_REMOVE_EVENT,
        CODE_LCD_RESET,
        CODE_LCD_REPORT_DET_TEST,
        CODE_LCD_0x24,
        CODE_LCD_0x25,
        CODE_LCD_0x26,
        CODE_LCD_0x27,
        CODE_LCD_0x28,
        CODE_LCD_0x29,
        CODE_LCD_0x2A,
        CODE_LCD_0x2B,
        CODE_LCD_0x2C,
        CODE_LCD_0x2D,
        CODE_LCD_0x2E,
        CODE_LCD_0x2F,
        /// <summary>
        /// CODE_LCD_KEY is 0x30 (48), and the codes after it run on to CODE_LCD_LOGO at 58.
        /// </summary>
        CODE_LCD_KEY,
        CODE_LCD_TECHNICIAN_MODE,
        CODE_LCD_SET_STATE,
        CODE_LCD_SET_DATE_TIME,
        CODE_LCD_SET_USER_CODE,
        CODE_LCD_SET_DET_TEST,
        CODE_LCD_DET_TEST_STATUS_GENERAL,
        CODE_LCD_DET_TEST_ASK_STATUS_ZONE,
        CODE_LCD_DET_TEST_STATUS_ZONE,
        CODE_LCD_DET_TEST_STATUS_BACKUP,
        CODE_LCD_LOGO,
        CODE_LCD_0x3B,
        CODE_LCD_0x3C,
        CODE_LCD_0x3D,
        CODE_LCD_0x3E,
        CODE_LCD_0x3F,
        /// <summary>
        /// CODE_LCD_NAME_DATA is 0x40 (64), and this run ends with CODE_LCD_ASK_GENERAL_INFO at 79,
        /// just before CODE_LCD_0x50.
        /// </summary>
        CODE_LCD_NAME_DATA,
        CODE_LCD_ZONE_GROUP_DATA,
        CODE_LCD_DETECTOR_RANGE,
        CODE_LCD_DETECTOR_SINGLE,
        CODE_LCD_VERSION,
        CODE_LCD_LOG_ITEM,
        CODE_LCD_CENTRAL_INFO,
        CODE_LCD_INSTALLER_DATA,
        CODE_LCD_INSTALLER_INFO,
        CODE_LCD_PERIPHERY,
        CODE_LCD_EVENT_INFO,
        CODE_LCD_ASK_DETECTOR_TYPE,
        CODE_LCD_SET_DETECTOR_TYPE,
        CODE_LCD_SET_DETECTOR_NAME,
        CODE_LCD_PROGRAM_ADVANCED,
        CODE_LCD_ASK_GENERAL_INFO,
        CODE_LCD_0x50,
        CODE_LCD_0x51,
        CODE_LCD_0x52,
        CODE_LCD_0x53,
        CODE_LCD_0x54,
        CODE_LCD_0x55,
        CODE_LCD_0x56,
        CODE_LCD_0x57,
        CODE_LCD_0x58,
        CODE_LCD_0x59,
        CODE_LCD_0x5A,
        CODE_LCD_0x5B,
        CODE_LCD_0x5C,
        CODE_LCD_0x5D,
        CODE_LCD_0x5E,
        CODE_LCD_0x5F,
        CODE_LCD_0x60,
        CODE_LCD_0x61,
        CODE_LCD_0x62,
        CODE_LCD_0x63,
        CODE_LCD_0x64,
        CODE_LCD_0x65,
        CODE_LCD_0x66,
        CODE_LCD_0x67,
        CODE_LCD_0x68,
        CODE_LCD_0x69,
        CODE_LCD_0x6A,
        CODE_LCD_0x6B,
        CODE_LCD_0x6C,
        CODE_LCD_0x6D,
        CODE_LCD_0x6E,
        CODE_LCD_0x6F,
        CODE_LCD_0x70,
        CODE_LCD_0x71,
        CODE_LCD_0x72,
        CODE_LCD_0x73,
        CODE_LCD_0x74,
        CODE_LCD_0x75,
        CODE_LCD_0x76,
        CODE_LCD_0x77,
        CODE_LCD_0x78,
        CODE_LCD_0x79,
        CODE_LCD_0x7A,
        CODE_LCD_0x7B,
        CODE_LCD_0x7C,
        CODE_LCD_0x7D,
        CODE_LCD_0x7E,
        CODE_LCD_0x7F
    }
}
