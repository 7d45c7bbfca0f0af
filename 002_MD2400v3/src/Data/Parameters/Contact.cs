using System;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// One contact line of a person.
    /// </summary>
    [Serializable]
    public class Contact
    {
        public string Name { get; set; }

        public Contact(string name)
        {
            Name = name;
        }
    }
}
