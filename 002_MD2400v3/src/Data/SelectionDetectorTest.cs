/*
 * Three options, COMPLETE, TESTED and UNTESTED, with int values 0 to 2.
 */
namespace MD2400v3.Data;

public enum SelectionDetectorTest
{
    COMPLETE,
    TESTED,
    UNTESTED
}
