/*
 * Six output settings with NotSet at 0 and as default; 0x03 is skipped, so Timer is 0x04, not
 * 0x03.
 */
namespace MisaVia.Protocol
{
    public enum ControlModuleValue:byte
    {
        NotSet        =              0x00,
        Off           =              0x01,
        Permanent     =              0x02,
        Timer         =              0x04,
        SirenPuls     =              0x05,
        SirenContinue =              0x06
    };
}
