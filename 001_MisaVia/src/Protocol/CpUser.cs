/*
 * Holds a user code and a rights byte. Packet writes the code through Utils.GetByteListFromString
 * at width 6, the width the access-code messages also use, followed by Rights.
 */
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public class CpUser
    {
        public string UserCode { get; set; }
        public byte Rights { get; set; }

        public CpUser(string code, byte rights)
        {
            UserCode = code;
            Rights = rights;
        }

        public List<byte> Packet()
        {
            List<byte> tr = new List<byte>();

            tr.AddRange(Utils.GetByteListFromString(UserCode, 6, 0x00));
            tr.Add(Rights);

            return tr;
        }
    }
}
