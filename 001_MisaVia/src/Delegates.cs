/*
 * Declares the event delegate types used here: a sender plus zero, one or two typed values.
 */
namespace MisaVia
{
    public class Delegates
    {
        public delegate void VoidGeneric(object sender);
        public delegate void VoidGeneric<T>(object sender, T i);
        public delegate void VoidGeneric<T, U>(object sender, T i, U i2);
    }
}
