/*
 * Byte selector for asking for all drift values or only a range.
 */
namespace MisaVia.Protocol
{
	public enum AskDriftRangeV3:byte
	{
		ASK_ALL,
		ASK_RANGE
	}
}
