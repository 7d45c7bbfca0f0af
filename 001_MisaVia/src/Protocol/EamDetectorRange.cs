/*
 * Two ranges: DETECTOR is 0 and the default, SOUNDER is 1.
 */
namespace MisaVia.Protocol
{
    public enum EamDetectorRange:byte
    {
        DETECTOR                  =         0x00,
        SOUNDER                   =         0x01
    };
}
