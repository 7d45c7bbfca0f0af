/*
 * Configuration parameter codes, explicit and without gaps. START_UPLOAD, START_DOWNLOAD and STOP
 * take 1 to 3, then SIZE 4 through PARTIAL 18.
 */
namespace MisaVia.Protocol
{
    public enum PcConfigParameterV3 : byte
    {
        START_UPLOAD = 1,
        START_DOWNLOAD = 2,
        STOP = 3,
        SIZE = 4,
        GENERAL = 5,
        PERIPHERY = 6,
        ZONE = 7,
        GROUP = 8,
        DETECTOR_LEVEL = 9,
        TOKEN = 10,
        RESERVE = 11,
        ESPA_MESSAGES = 12,
        CONTROL_LINE = 13,
        DETECTOR = 14,
        DETECTOR_NVM = 15,
        CLEAR = 16,
        BLOB = 17,
        PARTIAL = 18
    }
}
