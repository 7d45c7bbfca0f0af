/*
 * Explicit byte codes for PC configuration messages. Most ASK codes sit one below their reply:
 * ASK_DEVICE_NVM_DATA 10 and DEVICE_NVM_DATA 11, ASK_CENTRAL_ID 48 and CENTRAL_ID 49, and
 * ASK_SYSTEM_TIME 66 and SYSTEM_TIME 67. The same holds for analog values, detector type, detector
 * range, logbook, periphery, language, driver status, detectors present and memory checksum.
 */
namespace MisaVia.Protocol
{
    public enum PcConfigSACode : byte
    {
        CODE_PC_ACKN= 1,
        CODE_PC_ASK_DEVICE_NVM_DATA = 10,
        CODE_PC_DEVICE_NVM_DATA = 11,
        CODE_PC_DEVICE_NVM_DATA_PAGE = 12,
        CODE_PC_CLEAN_INSTALL = 17,
        CODE_PC_LOG_STOP = 18,
        CODE_PC_PAR_DATA = 35,
        CODE_PC_REQUEST_PARAM_DOWNLOAD = 36,
        CODE_PC_ASK_CENTRAL_ID = 48,
        CODE_PC_CENTRAL_ID = 49,
        CODE_PC_RESET = 63,
        CODE_PC_SILENCE = 64,
        CODE_PC_ASK_SYSTEM_TIME = 66,
        CODE_PC_SYSTEM_TIME = 67,
        CODE_PC_ASK_AN_VAL = 68,
        CODE_PC_AN_VAL = 69,
        CODE_PC_ASK_DETECTOR_TYPE = 70,
        CODE_PC_DETECTOR_TYPE = 71,
        CODE_PC_ZONE_DET_TEST = 72,
        CODE_PC_AN_VAL_START_STOP = 73,
        CODE_PC_IN_OUT_ST = 74,
        CODE_PC_BLOCK_AN_VALUES = 75,
        CODE_PC_ASK_DETECTOR_RANGE = 77,
        CODE_PC_DETECTOR_RANGE = 78,
        CODE_PC_ASK_LOGBOOK = 81,
        CODE_PC_LOGBOOK = 82,
        CODE_PC_ASK_PERIPH = 83,
        CODE_PC_PERIPH = 84,
        CODE_PC_ASK_LANGUAGE = 85,
        CODE_PC_LANGUAGE = 86,
        CODE_PC_SET_LANGUAGE = 87,
        CODE_PC_TECHNICIAN_CNTRL = 91,
        CODE_PC_DRIVER_TEST = 93,
        CODE_PC_ASK_DRIVER_STATUS = 94,
        CODE_PC_DRIVER_STATUS = 95,
        CODE_PC_DETECTORS_STILL_IN_ALARM = 100,
        CODE_PC_DRIVER_TEST_EVENT = 101,
        CODE_PC_PARAMETER_CORRUPT = 106,
        /// <summary>
        /// CODE_PC_DETECTORS_ALARM_STATUS at 107 sits below its ASK code at 109, the reverse of the
        /// usual order, with CODE_PC_DETECTOR_LED 108 between them.
        /// </summary>
        CODE_PC_DETECTORS_ALARM_STATUS = 107,
        CODE_PC_DETECTOR_LED = 108,
        CODE_PC_ASK_DETECTORS_ALARM_STATUS = 109,
        CODE_PC_ASK_DETECTORS_PRESENT = 110,
        CODE_PC_DETECTORS_PRESENT = 111,
        /// <summary>
        /// CODE_PC_ASK_TECHNICIAN_MODE has no reply code one higher; 113 is
        /// CODE_PC_DETECTOR_TEST_ALARM_ON.
        /// </summary>
        CODE_PC_ASK_TECHNICIAN_MODE = 112,
        CODE_PC_DETECTOR_TEST_ALARM_ON = 113,
        CODE_PC_DETECTOR_TEST_ALARM_OFF = 114,
        CODE_PC_ASK_MEM_CHECKSUM = 115,
        CODE_PC_MEM_CHECKSUM = 116
    }
}
