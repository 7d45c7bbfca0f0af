/*
 * Log paging byte codes: start 0, next 1, previous 2.
 */
namespace MisaVia.Protocol
{
	public enum AskLogValue : byte
	{
		ASK_LOG_START,
		ASK_LOG_NEXT, 
		ASK_LOG_PREVIOUS,
	}
}
