/*
 * Periphery state byte codes: absent 0, present 1, no answer 2.
 */
namespace MisaVia.Protocol
{
	public enum AskPeripheryStatus : byte
	{
		ASK_PERIPHERY_STATUS_ABSENT,
		ASK_PERIPHERY_STATUS_PRESENT,
		ASK_PERIPHERY_STATUS_NO_ANSWER
	}
}
