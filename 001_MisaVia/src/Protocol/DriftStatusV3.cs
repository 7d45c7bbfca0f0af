/*
 * Three drift statuses; DRIFT_ERROR is 0, so a zeroed or default value reads as the error status.
 */
namespace MisaVia.Protocol
{
    public enum DriftStatusV3:byte
    {
        DRIFT_ERROR               =          0x00,
        DRIFT_SIZE                =          0x01,
        DRIFT_DATA                =          0x02
    };
}
