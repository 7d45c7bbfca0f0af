/*
 * Pairs an encoded packet with the reply codes that count as its answer; an empty list means no
 * reply is awaited.
 */
namespace MisaVia.Protocol
{
    using System.Collections.Generic;

    public class SendValue
    {
        public List<byte> Data { get; private set; }

        public List<byte> ReplyCodes { get; private set; }

        public SendValue(List<byte> data, List<byte> replycodes)
        {
            this.Data = data;
            this.ReplyCodes = replycodes;
        }
    }
}
