/*
 * Five states, OPTIONS through DRIVERS, numbered 0 to 4 in declaration order.
 */
namespace MD2400v3.Data;

public enum WizardStates
{
    OPTIONS,
    ZONES,
    DETECTORS,
    GROUPS,
    DRIVERS
}
