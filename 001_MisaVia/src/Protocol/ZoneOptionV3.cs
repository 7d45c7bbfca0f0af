/*
 * Byte-sized zone option selectors numbered from 1, so a default value of 0 names no member.
 */
namespace MisaVia.Protocol
{
    public enum ZoneOptionV3 : byte
    {
        LINE_FAULT = 1,
        SCAN_CONTROL = 2
    }
}
