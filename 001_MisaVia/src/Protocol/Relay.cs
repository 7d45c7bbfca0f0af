/*
 * Builds packets carrying the leading value 20, one method per message code, each returning a
 * SendValue that pairs the packet with the codes of acceptable replies. ActivateRelay (48),
 * DeactivateRelay (49) and Silence (50) wait for 16, the code AckWithStatus builds, so their
 * acknowledgement carries a status. ProgramSilence and SetState wait for plain Ack (1), and
 * AskPresent (32) waits for 33, the code Version builds. StartUp, Silence and Reset are all built
 * with destination 0.
 */
namespace MisaVia.Protocol
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Relay interface.
    /// </summary>
    public static class Relay
    {
        /// <summary>
        /// Makes an ack.
        /// </summary>
        /// <param name="destination">Destination address.</param>
        /// <param name="code">Request code.</param>
        /// <returns>SendValue.</returns>
        public static SendValue Ack(byte destination, byte source, byte code)
        {
            List<byte> body = new List<byte>();

            body.Add(code);

            // Only the acknowledged code goes in the body, with no status, unlike AckWithStatus.
            return new SendValue(Packets.CreateIoPacket(20, destination, source, 1, 0, body), new List<byte>());
        }
        public static SendValue Ok(byte destination, byte source)
        {
            // Waits for 1, 8 or 9, which in this class are Ack, Restarted and RelayFailure.
            return new SendValue(Packets.CreateIoPacket(20, destination, source, 5, 0, new List<byte>()), new List<byte>()
            {
                1, 8, 9
            });
        }

        public static SendValue StartUp(byte source)
        {
            return new SendValue(Packets.CreateIoPacket(20, (byte)0, source, 6, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue Restarted(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(20, destination, source, 8, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue RelayFailure(byte destination, byte source, bool fault, byte relayError)
        {
            List<byte> body = new List<byte>();

            // The body is the fault flag as 0 or 1 followed by the relay error byte, two bytes in
            // all.
            body.Add(Convert.ToByte(fault));
            body.Add(relayError);

            return new SendValue(Packets.CreateIoPacket(20, destination, source, 9, 0, body), new List<byte>());
        }

        public static SendValue AckWithStatus(byte destination, byte source, byte code, int status)
        {
            List<byte> body = new List<byte>();

            body.Add(code);

            // Le status est non 16 bits: on inverse les octets!
            List<byte> status_byte = Utils.SplitShortToNibbles(status);
            // Reverse works in place on the list that SplitShortToNibbles returned, so its byte
            // order is flipped before the bytes join the body, and the code byte stays first.
            status_byte.Reverse();
            body.AddRange(status_byte);

            return new SendValue(Packets.CreateIoPacket(20, destination, source, 16, 0, body), new List<byte>());
        }

        public static SendValue AskPresent(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(20, destination, source, 32, 0, new List<byte>()), new List<byte>()
            {
                33
            });
        }

        public static SendValue Version(byte destination, byte source, byte mainVersion, byte subVersion)
        {
            List<byte> body = new List<byte>();

            body.Add(mainVersion);
            body.Add(subVersion);

            return new SendValue(Packets.CreateIoPacket(20, destination, source, 33, 0, body), new List<byte>());
        }

        public static SendValue ActivateRelay(byte destination, byte source, RelayPart part,  byte valuePermanent, byte valuePulse)
        {
            List<byte> body = new List<byte>();

            // Convert.ToByte takes the enum's numeric value and throws OverflowException outside 0
            // to 255; the permanent and pulse values then each go through SplitNibbles.
            body.Add(Convert.ToByte(part));
            body.AddRange(Utils.SplitNibbles(valuePermanent));
            body.AddRange(Utils.SplitNibbles(valuePulse));

            return new SendValue(Packets.CreateIoPacket(20, destination, source, 48, 0, body), new List<byte>()
            {
                16
            });
        }

        public static SendValue DeactivateRelay(byte destination, byte source, RelayPart part, byte valuePermanent)
        {
            List<byte> body = new List<byte>();

            body.Add(Convert.ToByte(part));
            body.AddRange(Utils.SplitNibbles(valuePermanent));

            // Carries only the permanent value, unlike ActivateRelay, and waits for the same code
            // 16.
            return new SendValue(Packets.CreateIoPacket(20, destination, source, 49, 0, body), new List<byte>()
            {
                16
            });
        }

        public static SendValue Silence(byte destination, byte source)
        {
            return new SendValue(Packets.CreateIoPacket(20, (byte)0, source, 50, 0, new List<byte>()), new List<byte>()
            {
                16
            });
        }

        public static SendValue Reset(byte source)
        {
            // Reset is built with code 51 and awaits no reply.
            return new SendValue(Packets.CreateIoPacket(20, (byte)0, source, 51, 0, new List<byte>()), new List<byte>());
        }

        public static SendValue ProgramSilence(byte destination, byte source, int state)
        {
            List<byte> body = new List<byte>();

            // Encoded like the status in AckWithStatus: split, then reversed in place, with
            // nothing else in the body.
            List<byte> state_byte = Utils.SplitShortToNibbles(state);
            state_byte.Reverse();
            body.AddRange(state_byte);

            return new SendValue(Packets.CreateIoPacket(20, destination, source, 64, 0, body), new List<byte>()
            {
                1
            });
        }
        /// <summary>
        /// Same body layout as ProgramSilence; only the message code 65 differs.
        /// </summary>
        public static SendValue SetState(byte destination, byte source, int state)
        {
            List<byte> body = new List<byte>();

            List<byte> state_byte = Utils.SplitShortToNibbles(state);
            state_byte.Reverse();
            body.AddRange(state_byte);

            return new SendValue(Packets.CreateIoPacket(20, destination, source, 65, 0, body), new List<byte>()
            {
                1
            });
        }
    }
}
