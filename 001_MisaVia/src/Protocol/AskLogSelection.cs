/*
 * Byte filters for log requests, numbered 0 to 3 in declaration order.
 */
namespace MisaVia.Protocol
{
	public enum AskLogSelection: byte
	{
		ASK_LOG_SELECTION_ALL,
		ASK_LOG_SELECTION_ALARM,
		ASK_LOG_SELECTION_ALARM_FAULT,
		ASK_LOG_SELECTION_TEST_SERVICE
	}
}
