/*
 * Thrown when a send is attempted while no serial port object exists.
 */
using System;

namespace MisaVia
{
    public class PortNotOpenException : Exception
    {
        public PortNotOpenException() : base("Poort niet geopend") { }
    }
}
