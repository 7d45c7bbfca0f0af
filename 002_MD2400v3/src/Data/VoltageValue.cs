/*
 * Five levels from NONE (0) to OTHER (4), so the type's default is NONE.
 */
namespace MD2400v3.Data;

public enum VoltageValue
{
    NONE,
    ZERO,
    VOLT_12,
    VOLT_24,
    OTHER
}
