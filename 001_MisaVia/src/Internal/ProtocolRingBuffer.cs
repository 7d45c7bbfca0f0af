/*
 * Splits a byte stream into frames that begin with a start byte and end with a stop byte. Write
 * takes one byte at a time: it queues bytes that belong to a frame, reports bytes outside any
 * frame through Rogue, and counts frames that have closed. Check then dequeues the counted frames,
 * verifies each checksum with Packets.CheckCheckSum, and raises Packet or CrcError. When
 * embedded_enabled is set, a start byte inside a frame opens one nested level whose stop byte does
 * not end the frame. Check applies the same rule, so it splits at the same places Write did.
 */
using System.Collections.Generic;
using MisaVia.Protocol;

namespace MisaVia.Internal
{
    /// <summary>
    /// The buffer is the Queue&lt;byte&gt; itself; size is passed as its initial capacity.
    /// </summary>
    class ProtocolRingBuffer : Queue<byte>
    {
        public event Delegates.VoidGeneric<List<byte>> Packet;
        public event Delegates.VoidGeneric<byte> Rogue;
        public event Delegates.VoidGeneric<List<byte>> CrcError;
        private bool reading;
        private bool embedded_enabled;
        private bool embedded;
        private byte start;
        private byte stop;
        /// <summary>
        /// Number of complete frames queued and not yet consumed by Check.
        /// </summary>
        private int counter;

        public ProtocolRingBuffer(int size, byte start, byte stop, bool embedded_enabled) : base(size)
        {
            this.reading = false;
            this.counter = 0;
            this.start = start;
            this.stop = stop;
            this.embedded_enabled = embedded_enabled;
            this.embedded = false;
        }

        public void ClearBuffer()
        {
            this.Clear();
            this.reading = false;
            this.embedded = false;
            this.counter = 0;
        }

        public void Write(byte value)
        {
            if (value == this.start)
            {
                if (!this.reading)
                {
                    this.Enqueue(value);
                    this.reading = true;
                    return;
                }
                else
                {
                    // With nesting off, a start byte inside a frame falls through and is
                    // discarded, without a Rogue event.
                    if (this.embedded_enabled)
                    {
                        this.Enqueue(value);
                        this.embedded = true;
                        return;
                    }
                }
            }
            else if (value == this.stop && this.reading)
            {
                this.Enqueue(value);

                // Only one nesting level is tracked, so further start bytes inside a nested part
                // need no extra stop bytes.
                if (this.embedded_enabled & this.embedded)
                {
                    this.embedded = false;
                }
                else
                {
                    this.reading = false;
                    this.counter++;

                    return;
                }
            }
            else
            {
                if (this.reading)
                {
                    this.Enqueue(value);

                    return;
                }
                else
                {
                    // Stop bytes that arrive outside a frame are reported here as well.
                    if (this.Rogue != null)
                    {
                        this.Rogue(this, value);
                    }
                }
            }
        }

        /// <summary>
        /// Runs until every counted frame is consumed; bytes of a frame that is still open stay
        /// queued for a later call.
        /// </summary>
        public void Check()
        {
            byte byte_out = 0;
            bool embedded = false;
            // The same list is passed to each event and cleared afterwards, so a handler that
            // keeps it must copy it.
            List<byte> packet = new List<byte>();

            while (this.counter > 0)
            {
                byte_out = this.Dequeue();
                packet.Add(byte_out);

                // packet.Count > 1 skips the frame's own opening start byte.
                if (byte_out == this.start && packet.Count > 1 && this.embedded_enabled && !embedded)
                {
                    embedded = true;
                }

                if (byte_out == this.stop && packet[0] == this.start)
                {
                    if (this.embedded_enabled & embedded)
                    {
                        embedded = false;
                    }
                    else
                    {
                        if (Packets.CheckCheckSum(packet))
                        {
                            if (this.Packet != null)
                            {
                                this.Packet(this, packet);
                            }
                        }
                        else
                        {
                            if (this.CrcError != null)
                            {
                                this.CrcError(this, packet);
                            }
                        }

                        packet.Clear();

                        this.counter--;
                    }
                }
            }
        }
    }
}
