/*
 * Message action byte: new 0, update 1, delete 2.
 */
namespace MisaVia.Protocol
{
    public enum MessageAction : byte
    {
         MESSAGE_NEW = 0,
         MESSAGE_UPDATE = 1,
         MESSAGE_DELETE = 2
    }
}
