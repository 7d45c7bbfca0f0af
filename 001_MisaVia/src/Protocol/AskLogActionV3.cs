/*
 * Byte codes for either reading the log items or clearing them.
 */
namespace MisaVia.Protocol
{
	public enum AskLogActionV3 : byte
	{
		ASK_LOG_ITEMS,
		CLEAR_LOG_ITEMS
	}
}
