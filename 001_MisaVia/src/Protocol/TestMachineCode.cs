/*
 * Test machine ask and answer codes, 1 and 2.
 */
namespace MisaVia.Protocol
{
    public enum TestMachineCode: byte
    {
        CODE_TEST_MACHINE_ASK = 1,
        CODE_TEST_MACHINE_ANSWER = 2
    }
}
