/*
 * Three selections: NONE at 0 and so the default, then ZONE 0x01 and GROUP 0x02.
 */
namespace MisaVia.Protocol
{
    public enum DetectortestSelectionV3:byte
    {
        NONE               =           0,
        ZONE               =           0x01,
        GROUP              =           0x02
    };
}
