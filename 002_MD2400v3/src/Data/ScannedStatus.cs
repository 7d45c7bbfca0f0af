/*
 * Four states, NOT, OK, MULTI and ABSENT, with int values 0 to 3.
 */
namespace MD2400v3.Data;

public enum ScannedStatus
{
    NOT,
    OK,
    MULTI,
    ABSENT
}
