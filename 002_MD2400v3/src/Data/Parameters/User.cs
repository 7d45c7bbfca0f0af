/*
 * Serializable user record holding a name, an access code and a rights value. It offers a
 * dictionary form and a display string.
 */
using System;
using System.Collections.Generic;

namespace MD2400v3.Data.Parameters
{
    [Serializable()]
    public class User
    {
        public int Rights
        {
            get;
            set;
        }
        public string Code
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves Name and Code null and Rights at 0 until they are set through the public setters.
        /// </summary>
        public User()
        {

        }

        public User(string name, string code, int rights)
        {
            Name = name;
            Code = code;
            Rights = rights;
        }

        /// <summary>
        /// Returns json representation of object.
        /// </summary>
        /// <returns>A json representation of the user object.</returns>
        public Dictionary<string, object> Json()
        {
            // The dictionary has only the "name" and "code" keys; Rights is not included.
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("name", Name);
            data.Add("code", Code);
            return data;
        }

        public override string ToString()
        {
            // For example, Name "Admin" with Code "42" gives "Admin : [42]".
            return string.Format("{0} : [{1}]", Name, Code);
        }
    }
}
