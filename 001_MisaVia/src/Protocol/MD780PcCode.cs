/*
 * Explicit byte codes grouped by high nibble: 1, 2, 6, 7, then 0x10–0x12, 0x20–0x24, 0x30–0x33,
 * 0x40–0x41, 0x50–0x56 without 84, 0x60–0x62 and 0x70–0x71. A GET_ code often sits one below the
 * matching code, as with CODE_GET_ANALOGE_VALUES 64 and CODE_ANALOGE_VALUES 65.
 */
namespace MisaVia.Protocol
{
    public enum MD780PcCode : byte
    {
        CODE_ACK = 1,
        CODE_START_STOP_TESTSYSTEEM = 2,
        CODE_POLL = 6,
        CODE_ACKN_POLL = 7,
        CODE_GET_CONFIGURATION = 16,
        CODE_RECEIVE_CONFIGURATION = 17,
        CONDE_ZEND_CONFIGURATION = 18,
        CODE_STILTE = 32,
        CODE_RESET = 33,
        CODE_SET_IN_UIT_DIENST = 34,
        CODE_IN_UIT_DIENST = 35,
        CODE_GET_IN_UIT_DIENST = 36,
        CODE_START_DETECTORTEST = 48,
        CODE_STOP_DETECTORTEST = 49,
        CODE_GET_VALUES_DETECTORTEST = 50,
        CODE_VALUES_DETECTORTEST = 51,
        CODE_GET_ANALOGE_VALUES = 64,
        CODE_ANALOGE_VALUES = 65,
        CODE_SET_DATE_TIME = 80,
        CODE_GET_LOGBOEK = 81,
        CODE_LOGS = 82,
        CODE_EINDE_LOGBOEK = 83,
        CODE_ZEND_CONFIGURATION_REL = 85,
        CODE_CONFIGURATION_REL = 86,
        CODE_GET_TAAL = 96,
        CODE_TAAL = 97,
        CODE_SET_TAAL = 98,
        CODE_GET_PERIFERIE = 112,
        CODE_PERIFERIE_SWV = 113
    }
}
