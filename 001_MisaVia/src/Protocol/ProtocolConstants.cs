/*
 * Collects constants used elsewhere: start and stop byte values in plain and EAM variants, an EAM
 * end byte, offset and mask pairs for type values, a no-detector value, and characters for
 * trimming.
 */
namespace MisaVia.Protocol
{
    public static class ProtocolConstants
    {
        public const byte PROTOCOL_START = 0xE0;
        public const byte PROTOCOL_START_EAM = 0xD0;
        public const byte PROTOCOL_STOP = 0xE1;
        public const byte PROTOCOL_STOP_EAM = 0xD1;
        public const byte PROTOCOL_EAM_EOD = 0xD2;

        public const int APOLLO_TYPE_OFFSET = 13;
        public const int APOLLO_TYPE_MASK = 0x1FFF;

        public const int APOLLO_FULL_TYPE_OFFSET = 16;
        public const int APOLLO_FULL_TYPE_MASK = 0xFFFF;

        public const int APOLLO_NO_DETECTOR = 0x7F7F;

        public static char[] TRIMCHARS = new char[] { '\0', ' ' };
    }
}
