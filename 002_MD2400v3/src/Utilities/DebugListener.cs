/*
 * Trace listener that raises DebugReceived with each Write or WriteLine message; the empty default
 * handler lets it fire without subscribers.
 */
using static MisaVia.Delegates;
using System.Diagnostics;

namespace MD2400v3.Utilities
{
    public class DebugListener : TraceListener
	{
		public event VoidGeneric<string> DebugReceived = (_, __) => { };

		public override void Write(string message)
		{
			WriteLine(message);
		}

		public override void WriteLine(string message)
		{
			DebugReceived(this, message);
		}
	}
}
