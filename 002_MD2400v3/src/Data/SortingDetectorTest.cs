/*
 * Two options, SEQUENCE (0) and ZONE_ADDRESS (1), so the type's default is SEQUENCE.
 */
namespace MD2400v3.Data;

public enum SortingDetectorTest
{
    SEQUENCE,
    ZONE_ADDRESS
}
