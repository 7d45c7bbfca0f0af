/*
 * Codes for a separate message set, byte-backed and named for every value from 0x01 to 0x7F, with
 * CODE_EAM_0xNN placeholders filling the free slots; the section comments group them by area. The
 * numbers overlap CpCode and CpCodeLcd but the names do not follow them, and 0x00 has no member.
 */
namespace MisaVia.Protocol
{
    /// <summary>
    /// Cross-table example: 0x05 is CODE_EAM_ABSENT here and CODE_OK in CpCode and CpCodeLcd, while
    /// CpCode's absent code, 0x03, is CODE_EAM_ASK_OK here.
    /// </summary>
    public enum EamCode : byte
    {
        // General Code
        CODE_EAM_ACK_CENTRAL	        =    0x01,
        /// <summary>
        /// CODE_EAM_ACK_CENTRAL and CODE_EAM_ACK are distinct codes at 0x01 and 0x02; in CpCode
        /// 0x02 is CODE_REPEAT.
        /// </summary>
        CODE_EAM_ACK                    =    0x02,
        CODE_EAM_ASK_OK                 =    0x03,
        CODE_EAM_STARTUP                =    0x04,
        CODE_EAM_ABSENT                 =    0x05,
        CODE_EAM_0x06                   =    0x06,
        /// <summary>
        /// The params group runs ASK_, plain, SET_, then SET_PARAMS_ACK, one byte apart from 0x07
        /// to 0x0A.
        /// </summary>
        CODE_EAM_ASK_PARAMS             =    0x07,
        CODE_EAM_PARAMS                 =    0x08,
        CODE_EAM_SET_PARAMS             =    0x09,
        CODE_EAM_SET_PARAMS_ACK         =    0x0A,
        CODE_EAM_0x0B                   =    0x0B,
        CODE_EAM_0x0C                   =    0x0C,
        CODE_EAM_0x0D                   =    0x0D,
        CODE_EAM_0x0E                   =    0x0E,
        CODE_EAM_0x0F                   =    0x0F,
        CODE_EAM_FAULT                  =    0x10,
        CODE_EAM_0x11                   =    0x11,
        // Event Code
        CODE_EAM_EVENT                  =    0x12,
        /// <summary>
        /// The event codes 0x12 to 0x19 leave 0x16 and 0x18 as placeholders between the named
        /// events.
        /// </summary>
        CODE_EAM_CENTRAL_EVENT          =    0x13,
        CODE_EAM_SIM_ALARM              =    0x14,
        CODE_EAM_DETECTOR_EVENT         =    0x15,
        CODE_EAM_0x16                   =    0x16,
        CODE_EAM_CENTRAL_FAULT_EVENT    =    0x17,
        CODE_EAM_0x18                   =    0x18,
        CODE_EAM_REMOVE_STATE           =    0x19,
        // Detector Test Code
        CODE_EAM_DETECTORTEST           =    0x1A,
        CODE_EAM_DETECTORTEST_STATE     =    0x1B,
        //Test-Control Code
        CODE_EAM_TEST_CONTROL           =    0x1C,
        CODE_EAM_0x1D                   =    0x1D,
        CODE_EAM_TEST_CONTROL_SPECIFIC  =    0x1E,
        CODE_EAM_0x1F                   =    0x1F,
        // Start-up Code
        CODE_EAM_0x20                   =    0x20,
        /// <summary>
        /// From 0x21 each ASK_ code sits one byte below its plain code: VERSION 0x21/0x22, NAME
        /// 0x24/0x25, then through the status block from CVERSION 0x26/0x27 to LOG_ITEM 0x2E/0x2F.
        /// </summary>
        CODE_EAM_ASK_VERSION            =    0x21,
        CODE_EAM_VERSION                =    0x22,
        CODE_EAM_0x23                   =    0x23,
        CODE_EAM_ASK_NAME               =    0x24,
        CODE_EAM_NAME                   =    0x25,
        // Status Code
        CODE_EAM_ASK_CVERSION           =    0x26,
        CODE_EAM_CVERSION               =    0x27,
        CODE_EAM_ASK_RELAY_STATE        =    0x28,
        CODE_EAM_RELAY_STATE            =    0x29,
        CODE_EAM_ASK_PERIPHERY          =    0x2A,
        CODE_EAM_PERIPHERY              =    0x2B,
        CODE_EAM_ASK_EVAC_DIRECT        =    0x2C,
        CODE_EAM_EVAC_DIRECT            =    0x2D,
        CODE_EAM_ASK_LOG_ITEM           =    0x2E,
        CODE_EAM_LOG_ITEM               =    0x2F,
        // Detector Code
        CODE_EAM_ASK_DETECTOR_TYPE      =    0x30,
        CODE_EAM_DETECTOR_TYPE          =    0x31,
        CODE_EAM_ASK_DETECTOR_VALUES    =    0x32,
        CODE_EAM_DETECTOR_VALUES        =    0x33,
        CODE_EAM_ASK_DETECTOR_GROUP     =    0x34,
        CODE_EAM_DETECTOR_GROUP         =    0x35,
        CODE_EAM_ASK_DETECTOR_STATE     =    0x36,
        CODE_EAM_DETECTOR_STATE         =    0x37,
        CODE_EAM_0x38                   =    0x38,
        CODE_EAM_0x39                   =    0x39,
        CODE_EAM_0x3A                   =    0x3A,
        CODE_EAM_0x3B                   =    0x3B,
        CODE_EAM_0x3C                   =    0x3C,
        CODE_EAM_0x3D                   =    0x3D,
        CODE_EAM_0x3E                   =    0x3E,
        CODE_EAM_0x3F                   =    0x3F,
        // Control Code
        CODE_EAM_CHANGE_USER_CODE       =    0x40,
        CODE_EAM_0x41                   =    0x41,
        CODE_EAM_CHANGE_DETECTOR_NAME   =    0x42,
        CODE_EAM_0x43                   =    0x43,
        CODE_EAM_CHANGE_DETECTOR_TYPE   =    0x44,
        CODE_EAM_0x45                   =    0x45,
        CODE_EAM_CHANGE_STATE           =    0x46,
        CODE_EAM_0x47                   =    0x47,
        CODE_EAM_CHANGE_TECHNICIAN      =    0x48,
        CODE_EAM_0x49                   =    0x49,
        CODE_EAM_CHANGE_TIME            =    0x4A,
        CODE_EAM_0x4B                   =    0x4B,
        CODE_EAM_CHANGE_EVAC_DIRECT     =    0x4C,
        CODE_EAM_0x4D                   =    0x4D,
        CODE_EAM_0x4E                   =    0x4E,
        CODE_EAM_0x4F                   =    0x4F,
        // Etc
        CODE_EAM_0x50                   =	 0x50,
        /// <summary>
        /// From 0x50 to 0x57 the named codes sit on odd bytes (0x51, 0x53, 0x55, 0x57) with
        /// placeholders on the even ones; the USER_NAME pair then takes 0x58 and 0x59.
        /// </summary>
        CODE_EAM_NOTIFICATION           =    0x51,
        CODE_EAM_0x52                   =	 0x52,
        CODE_EAM_UPLOAD_BACKUP          =    0x53,
        CODE_EAM_0x54                   =	 0x54,
        CODE_EAM_GENERAL_INFO           =    0x55,
        CODE_EAM_0x56                   =	 0x56,
        CODE_EAM_USERS                  =    0x57,
        CODE_EAM_ASK_USER_NAME          =    0x58,
        CODE_EAM_USER_NAME              =    0x59,
        CODE_EAM_0x5A                   =    0x5A,
        CODE_EAM_0x5B                   =    0x5B,
        CODE_EAM_0x5C                   =    0x5C,
        /// <summary>
        /// Some placeholder names use an upper-case X (CODE_EAM_0X5D, 0X67, 0X6D, 0X77, 0X7D);
        /// Enum.Parse is case-sensitive by default, so a name built as CODE_EAM_0x5D does not match
        /// them.
        /// </summary>
        CODE_EAM_0X5D                   =    0x5D,
        CODE_EAM_0x5E                   =    0x5E,
        CODE_EAM_0x5F                   =    0x5F,
        CODE_EAM_0x60                   =    0x60,
        CODE_EAM_0x61                   =    0x61,
        CODE_EAM_0x62                   =    0x62,
        CODE_EAM_0x63                   =    0x63,
        CODE_EAM_0x64                   =    0x64,
        CODE_EAM_0x65                   =    0x65,
        CODE_EAM_0x66                   =    0x66,
        CODE_EAM_0X67                   =    0x67,
        CODE_EAM_0x68                   =    0x68,
        CODE_EAM_0x69                   =    0x69,
        CODE_EAM_0x6A                   =    0x6A,
        CODE_EAM_0x6B                   =    0x6B,
        CODE_EAM_0x6C                   =    0x6C,
        CODE_EAM_0X6D                   =    0x6D,
        CODE_EAM_0x6E                   =    0x6E,
        CODE_EAM_0x6F                   =    0x6F,
        CODE_EAM_0x70                   =    0x70,
        CODE_EAM_0x71                   =    0x71,
        CODE_EAM_0x72                   =    0x72,
        CODE_EAM_0x73                   =    0x73,
        CODE_EAM_0x74                   =    0x74,
        CODE_EAM_0x75                   =    0x75,
        CODE_EAM_0x76                   =    0x76,
        CODE_EAM_0X77                   =    0x77,
        CODE_EAM_0x78                   =    0x78,
        CODE_EAM_0x79                   =    0x79,
        CODE_EAM_0x7A                   =    0x7A,
        CODE_EAM_0x7B                   =    0x7B,
        CODE_EAM_0x7C                   =    0x7C,
        CODE_EAM_0X7D                   =    0x7D,
        CODE_EAM_0x7E                   =    0x7E,
        /// <summary>
        /// 0x7F is the highest member; bytes from 0x80 up have no name in this type.
        /// </summary>
        CODE_EAM_0x7F                   =    0x7F
    };
}
