/*
 * Serializable number-and-name pair for a token group. The parameterless constructor leaves Number
 * at 0 and Name null, and both can be set later through the public setters.
 */
using System;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// The token group class
    /// </summary>
    [Serializable()]
    public class TokenGroup
    {
        public int Number
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }

        public TokenGroup()
        {
        }

        public TokenGroup(int number, string name)
        {
            Number = number;
            Name = name;
        }
    }
}
