/*
 * DRIFT is the only member, with value 0, so default instances equal DRIFT.
 */
namespace MD2400v3.Data;

public enum SoteriaAskData
{
    DRIFT,
}
