/*
 * Paging byte codes: start 0, next 1, previous 2, the reverse of group paging.
 */
namespace MisaVia.Protocol
{
	public enum AskLastAlarmFailValue : byte
	{
		ASK_LAST_START,
		ASK_LAST_NEXT, 
		ASK_LAST_PREVIOUS
	}
}
