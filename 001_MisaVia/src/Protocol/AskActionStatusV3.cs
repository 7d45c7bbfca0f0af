/*
 * Byte codes for the start, data and stop phases of an action.
 */
namespace MisaVia.Protocol
{
	public enum AskActionStatusV3 : byte
	{
		ACTION_START,
		ACTION_DATA,
		ACTION_STOP
	}
}
