/*
 * Queues outgoing frames and sends them one at a time, resending the head of the queue until a
 * matching reply removes it or its retry limit runs out. A BackgroundWorker whose only work is a 5
 * ms sleep drives the loop. Each time it completes, the handler takes the shared lock, looks only
 * at the head packet, may send a copy of it through the send delegate, and restarts the worker.
 * CheckReply is the other way a packet leaves the queue: it matches an incoming frame against the
 * head with a predicate the caller supplies. Retries and timeouts are reported through events that
 * carry the packet's own callback and its untransformed data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MisaVia.Protocol;
using System.Threading;

namespace MisaVia.Internal
{
    class PacketManager
    {
        /// <summary>
        /// Raised once per packet when its sends are used up, with the packet's timeout callback
        /// and original Data; the packet is dequeued right after.
        /// </summary>
        public event Delegates.VoidGeneric<Action<List<byte>>, List<byte>> TimeOutCallBack;
        /// <summary>
        /// Raised before each resend, never before the first send.
        /// </summary>
        public event Delegates.VoidGeneric<Action<List<byte>>, List<byte>> RetryCallBack;
        private Action<List<byte>> send;
        /// <summary>
        /// Nothing shown cancels the worker, so once the constructor starts it the loop keeps
        /// restarting itself.
        /// </summary>
        private BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Only the head is ever sent, so a packet waiting for a reply holds back every packet
        /// behind it.
        /// </summary>
        private Queue<PacketManagerPacket> sendpackets = new Queue<PacketManagerPacket>();
        /// <summary>
        /// Static, so one lock is shared by every PacketManager instance.
        /// </summary>
        private static object syncroot = new object();

        /// <summary>
        /// The loop starts at once, so send must already be usable when the constructor runs.
        /// </summary>
        public PacketManager(Action<List<byte>> send)
        {
            this.send = send;

            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// delay is the number of seconds between sends and retry is the total number of sends.
        /// With retry 3 the packet goes out three times and the fourth expiry raises the timeout.
        /// With retry 0 it times out without ever being sent.
        /// </summary>
        public void AddPacket(SendValue sendvalue, int delay, int retry, Action<List<byte>> timeoutcallback, Action<List<byte>> retrycallback, Action<List<byte>> encryptionfunction)
        {
            lock (syncroot)
            {
                this.sendpackets.Enqueue(new PacketManagerPacket(sendvalue, delay, retry, timeoutcallback, retrycallback, encryptionfunction));
            }
        }

        /// <summary>
        /// Only the head packet is compared, so a reply to a later packet is ignored. An empty
        /// queue makes this a no-op.
        /// </summary>
        public void CheckReply(Func<List<byte>, SendValue, bool> check, List<byte> packet)
        {
            lock (syncroot)
            {
                if (this.sendpackets.Count > 0)
                {
                    if (check.Invoke(packet, this.sendpackets.Peek().SendValue))
                    {
                        this.sendpackets.Dequeue();
                    }
                }
            }
        }

        /// <summary>
        /// Dropped packets raise neither timeout nor retry events.
        /// </summary>
        public void ClearPackets()
        {
            lock (syncroot)
            {
                this.sendpackets.Clear();
            }
        }

        public int GetPacketCount()
        {
            int count = 0;

            lock (syncroot)
            {
                count = this.sendpackets.Count;
            }

            return count;
        }

        /// <summary>
        /// One step of the send loop, run after every worker pass. Holding the lock keeps
        /// AddPacket, CheckReply and ClearPackets from changing the head during the step.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                lock (syncroot)
                {
                    if (sendpackets.Count > 0)
                    {
                        PacketManagerPacket packet = sendpackets.Peek();

                        // MinValue marks a packet that was never sent, so it goes out on the first
                        // pass. After that it waits until strictly more than Delay seconds have
                        // passed; with Delay 2, the resend happens on the first pass after 2 s.
                        if (packet.DateFired == DateTime.MinValue || (DateTime.Now - packet.DateFired).TotalSeconds > packet.Delay)
                        {
                            // The limit is checked before sending, so the last send still gets a
                            // full Delay to be answered.
                            if (packet.Count >= packet.Retry)
                            {
                                if (TimeOutCallBack != null)
                                {
                                    TimeOutCallBack.Invoke(this, packet.TimeOutCallback, packet.SendValue.Data);
                                }

                                sendpackets.Dequeue();
                            }
                            else
                            {
                                if (packet.Count > 0)
                                {
                                    if (RetryCallBack != null)
                                    {
                                        RetryCallBack.Invoke(this, packet.RetryCallBack, packet.SendValue.Data);
                                    }
                                }

                                // Transforms a copy of Data before each send, so every attempt
                                // carries the frame transformed once.
                                List<byte> data = new List<byte>(packet.SendValue.Data);
                                if (packet.EncryptionFunction != null)
                                {
                                    packet.EncryptionFunction(data);
                                }

                                send(data);

                                packet.Count++;
                                packet.DateFired = DateTime.Now;

                                // A packet with no reply codes is sent once and removed, so it is
                                // never retried or timed out.
                                if (packet.SendValue.ReplyCodes.Count == 0)
                                {
                                    sendpackets.Dequeue();
                                }
                            }
                        }
                    }
                }

                // Restarted even when the queue is empty, so a newly added packet is picked up
                // within one sleep.
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Only paces the loop; all queue work happens in the completion handler.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(5);
        }
    }

    /// <summary>
    /// Per-packet bookkeeping that PacketManager keeps while the packet is queued.
    /// </summary>
    class PacketManagerPacket
    {
        /// <summary>
        /// Number of sends so far; PacketManager increments it after each send.
        /// </summary>
        public int Count { get; set; }
        public int Retry { get; private set; }
        public int Delay { get; private set; }
        public SendValue SendValue { get; private set; }
        public DateTime DateFired { get; set; }
        public Action<List<byte>> TimeOutCallback { get; private set; }
        public Action<List<byte>> RetryCallBack { get; private set; }
        public Action<List<byte>> EncryptionFunction { get; private set; }

        public PacketManagerPacket(SendValue sendvalue, int delay, int retry, Action<List<byte>> timeoutcallback, Action<List<byte>> retrycallback, Action<List<byte>> encryptionfunction)
        {
            this.Count = 0;
            this.Retry = retry;
            this.Delay = delay;
            this.SendValue = sendvalue;
            this.TimeOutCallback = timeoutcallback;
            this.RetryCallBack = retrycallback;
            this.EncryptionFunction = encryptionfunction;
            this.DateFired = DateTime.MinValue;
        }
    }
}
