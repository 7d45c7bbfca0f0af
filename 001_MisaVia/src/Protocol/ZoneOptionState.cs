/*
 * Byte-sized zone option states; unnumbered members take 0, 1, 2 in declaration order.
 */
namespace MisaVia.Protocol
{
    public enum ZoneOptionState : byte
    {
        /// <summary>
        /// Reordering these members changes their numeric values.
        /// </summary>
        STATE_OUT,
        STATE_IN,
        STATE_DEFAULT
    }
}
