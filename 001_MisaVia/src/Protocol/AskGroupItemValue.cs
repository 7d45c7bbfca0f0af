/*
 * Group paging byte codes: start 0, previous 1, next 2.
 */
namespace MisaVia.Protocol
{
	public enum AskGroupItemValue : byte
	{
		ASK_GROUP_START,
		ASK_GROUP_PREVIOUS,
		ASK_GROUP_NEXT
	}
}
