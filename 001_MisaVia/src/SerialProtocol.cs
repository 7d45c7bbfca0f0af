/*
 * Runs a framed request/reply protocol over a serial port. Outgoing SendValue items go to a
 * PacketManager, which calls SendBytes to write them and reports timeouts and retries. Incoming
 * bytes are written into a ProtocolRingBuffer, which raises events for packets, CRC errors and
 * stray bytes. Each received packet is handed with the check function to PacketManager.CheckReply
 * and then raised as PacketReceived. Every event and callback is posted to the
 * SynchronizationContext, so with a null context none of them fire, and serialLock guards the port
 * field during open, reset, restart and write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using MisaVia.Internal;
using System.IO.Ports;

namespace MisaVia
{
    using MisaVia.Protocol;

    public class SerialProtocol
    {
        public event Delegates.VoidGeneric<SerialProtocolEventArgs> PacketReceived;
        public event Delegates.VoidGeneric<SerialProtocolEventArgs> PacketSend;
        public event Delegates.VoidGeneric<SerialProtocolEventArgs> CrcError;
        public event Delegates.VoidGeneric<SerialProtocolEventArgs> CorruptData;
        public event Delegates.VoidGeneric<SerialProtocolEventArgs> PortError;

        public bool IsOpen { get { return port != null && port.IsOpen; } }

        public int PacketCount { get { return packetmanager.GetPacketCount(); } }

        /// <summary>
        /// Reads port directly, so port must not be null: it is null before the first Open and
        /// after Stop.
        /// </summary>
        public int BaudRate { get { return port.BaudRate; } }

        /// <summary>
        /// Used by the short Send overloads. They are read at each call, so a change affects only
        /// later sends.
        /// </summary>
        public int DefaultDelay { get; set; }
        public int DefaultRetry { get; set; }

        /// <summary>
        /// The number of SendBytes calls in a row that may try Restart while the port is closed;
        /// any successful write resets the count.
        /// </summary>
        public int Reconnect { get; set; }

        public string PortName { get { return port.PortName; } }

        public Action<List<byte>> DefaultTimeOutCallBack { get; set; }
        public Action<List<byte>> DefaultRetryCallBack { get; set; }
        /// <summary>
        /// Passed to PacketManager with every packet added.
        /// </summary>
        public Action<List<byte>> EncryptionFunction { get; set; }

        private int reconnectCount;

        private ProtocolRingBuffer buffer;
        private SynchronizationContext context;
        private SerialPort port;

        private PacketManager packetmanager;
        /// <summary>
        /// Caller-supplied test, handed to PacketManager.CheckReply together with each received
        /// packet.
        /// </summary>
        private Func<List<byte>, SendValue, bool> checkPacket;

        /// <summary>
        /// C# locks are reentrant, so Restart → Open → ResetPort and SendBytes → Restart can take
        /// this lock again on the same thread.
        /// </summary>
        private readonly object serialLock = new object();

        /// <summary>
        /// Connects the ring buffer's events and the manager's callbacks. The start and stop bytes
        /// (default 0xE0 and 0xE1) and the embedded flag go only to the ring buffer. Timeout and
        /// retry share packetmanager_CallBack, which runs the callback it is given.
        /// </summary>
        public SerialProtocol(SynchronizationContext context, Func<List<byte>, SendValue, bool> check, byte startprotocol = 0xE0, byte stopprotocol = 0xE1, bool embedded = false)
        {
            this.context = context;
            this.checkPacket = check;
            this.reconnectCount = 0;
            this.buffer = new ProtocolRingBuffer(115200, startprotocol, stopprotocol, embedded);
            packetmanager = new PacketManager(SendBytes);
            DefaultDelay = 1;
            DefaultRetry = 3;
            Reconnect = 3;
            buffer.Packet += new Delegates.VoidGeneric<List<byte>>(PacketCallBack);
            buffer.CrcError += new Delegates.VoidGeneric<List<byte>>(CRCErrorCallBack);
            buffer.Rogue += new Delegates.VoidGeneric<byte>(CorruptDataCallBack);
            packetmanager.TimeOutCallBack += new Delegates.VoidGeneric<Action<List<byte>>, List<byte>>(packetmanager_CallBack);
            packetmanager.RetryCallBack += new Delegates.VoidGeneric<Action<List<byte>>, List<byte>>(packetmanager_CallBack);
        }

        public static List<string> GetComPorts()
        {
            return new List<string>(SerialPort.GetPortNames());
        }

        /// <summary>
        /// Drops only the outgoing packets queued in the manager; bytes in the receive buffer are
        /// kept.
        /// </summary>
        public void ClearBuffer()
        {
            packetmanager.ClearPackets();
        }

        public void Send(SendValue value)
        {
            Send(value, DefaultDelay, DefaultRetry, DefaultTimeOutCallBack, DefaultRetryCallBack);
        }

        public void Send(SendValue value, Action<List<byte>> timeoutcallback)
        {
            Send(value, DefaultDelay, DefaultRetry, timeoutcallback, DefaultRetryCallBack);
        }
       
        /// <summary>
        /// Only queues the packet; the write happens later, when PacketManager calls SendBytes.
        /// </summary>
        public void Send(SendValue value, int delay, int retry, Action<List<byte>> timeoutcallback, Action<List<byte>> retrycallback)
        {
            packetmanager.AddPacket(value, delay, retry, timeoutcallback, retrycallback, EncryptionFunction);
        }
       
        /// <summary>
        /// Afterwards port is null, so Restart does nothing and SendBytes reports
        /// PortNotOpenException until Open is called.
        /// </summary>
        public void Stop()
        {
            ResetPort();
            buffer.ClearBuffer();
        }

        public void Restart()
        {
            lock (serialLock)
            {
                // The settings are read from the old port before Open runs ResetPort, which sets
                // port to null.
                if (port != null && !port.IsOpen)
                    Open(port.PortName, port.BaudRate);
            }
        }

        /// <summary>
        /// Always uses 8 data bits, one stop bit, no parity and no handshake, with 1 s read and
        /// write timeouts. The old port is reset and the receive buffer cleared first. On failure
        /// PortError is posted and false returned, and port can still hold the unopened object,
        /// which Restart will try again.
        /// </summary>
        public bool Open(string portname, int baudrate)
        {
            bool b = true;
            try
            {
                ResetPort();
                buffer.ClearBuffer();
                lock (serialLock)
                {
                    port = new SerialPort();
                    port.DataBits = 8;
                    port.Handshake = Handshake.None;
                    port.ReadBufferSize = 32768;
                    port.WriteBufferSize = 32768;
                    port.ReadTimeout = 1000;
                    port.WriteTimeout = 1000;

                    port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
                    port.Disposed += new EventHandler(port_Disposed);
                    port.ErrorReceived += new SerialErrorReceivedEventHandler(port_ErrorReceived);
                    port.StopBits = StopBits.One;
                    port.Parity = Parity.None;
                    port.PortName = portname;
                    port.BaudRate = baudrate;

                    port.Open();
                }
            }
            catch (Exception e)
            {
                if (PortError != null && context != null)
                    context.Post(o =>
                     {
                         PortError(this, o as SerialProtocolEventArgs);
                     }, new SerialProtocolEventArgs(e));
                b = false;
            }
            return b;
        }

        /// <summary>
        /// Called by PacketManager for each write. A successful write resets reconnectCount and
        /// posts PacketSend with a copy of the bytes. A closed port calls Restart at most Reconnect
        /// times in a row: with Reconnect 3 and a port that stays closed, the first three calls try
        /// Restart and later calls only skip the write. This method does not repeat the write after
        /// a reopen.
        /// </summary>
        private void SendBytes(List<byte> data)
        {
            try
            {
                lock (serialLock)
                {
                    if (port != null)
                    {
                        if (port.IsOpen)
                        {
                            port.Write(data.ToArray(), 0, data.Count);
                            reconnectCount = 0;
                            if (PacketSend != null && context != null)
                                context.Post(o =>
                                {
                                    PacketSend(this, o as SerialProtocolEventArgs);
                                }, new SerialProtocolEventArgs(SerialProtocolEventArgs.SerialProtocolState.PACKET_SEND, new List<byte>(data)));
                        }
                        else
                        {
                            if (reconnectCount < Reconnect)
                            {
                                reconnectCount++;
                                this.Restart();
                            }
                        }
                    }
                    else
                        throw new PortNotOpenException();
                }
            }
            catch (IOException e)
            {
                if (PortError != null && context != null)
                    context.Post(o =>
                    {
                        PortError(this, o as SerialProtocolEventArgs);
                    }, new SerialProtocolEventArgs(e));
            }
            catch (Exception e)
            {
                if (PortError != null && context != null)
                    context.Post(o =>
                    {
                        PortError(this, o as SerialProtocolEventArgs);
                    }, new SerialProtocolEventArgs(e));
            }
        }

        private void ResetPort()
        {
            lock (serialLock)
            {
                if (port != null)
                {
                    try
                    {
                        if (port.IsOpen)
                        {
                            port.DiscardOutBuffer();
                            port.DiscardInBuffer();
                            port.Close();
                        }
                        port.Dispose();
                    }
                    catch (IOException e)
                    {
                        if (PortError != null && context != null)
                            context.Post(o =>
                             {
                                 PortError(this, o as SerialProtocolEventArgs);
                             }, new SerialProtocolEventArgs(e));
                    }
                    catch (Exception e)
                    {
                        if (PortError != null && context != null)
                            context.Post(o =>
                             {
                                 PortError(this, o as SerialProtocolEventArgs);
                             }, new SerialProtocolEventArgs(e));
                    }
                    // port is cleared even when Close or Dispose threw.
                    GC.Collect();
                    port = null;
                }
            }
        }

        /// <summary>
        /// CheckReply runs at once on the serial event thread; PacketReceived gets its own copy of
        /// the packet later, on the context.
        /// </summary>
        private void PacketCallBack(object sender, List<byte> packet)
        {
            packetmanager.CheckReply(checkPacket, packet);
            if (PacketReceived != null && context != null)
                context.Post(o =>
                {
                    PacketReceived(this, o as SerialProtocolEventArgs);
                }, new SerialProtocolEventArgs(SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED, new List<byte>(packet)));
        }

        private void CRCErrorCallBack(object sender, List<byte> packet)
        {
            if (CrcError != null && context != null)
                context.Post(o =>
                {
                    CrcError(this, o as SerialProtocolEventArgs);
                }, new SerialProtocolEventArgs(SerialProtocolEventArgs.SerialProtocolState.CRC_ERROR, new List<byte>(packet)));
        }

        /// <summary>
        /// Forwards the byte that the ring buffer reports through Rogue.
        /// </summary>
        private void CorruptDataCallBack(object sender, byte corrupt)
        {
            if(CorruptData != null && context != null)
                context.Post(o =>
                {
                    CorruptData(this, o as SerialProtocolEventArgs);
                }, new SerialProtocolEventArgs(corrupt));
        }

        /// <summary>
        /// Serves both timeout and retry notices. The callback supplied with the packet runs on the
        /// context with a copy of the data; a null callback or context means nothing happens.
        /// </summary>
        private void packetmanager_CallBack(object sender, Action<List<byte>> callback, List<byte> data)
        {
            if (callback != null && context != null)
                context.Post(o =>
                {
                    callback(o as List<byte>);
                }, new List<byte>(data));
        }

        /// <summary>
        /// Reads through the port field, not sender. All available bytes go into the ring buffer
        /// first, and Check runs once per batch. Any exception, including one from Check, is posted
        /// as PortError.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                for (int i = port.BytesToRead; i > 0; i--)
                {
                    buffer.Write((byte)port.ReadByte());
                }

                buffer.Check();
            }
            catch (Exception ex)
            {
                if (PortError != null && context != null)
                    context.Post(o =>
                    {
                        PortError(this, o as SerialProtocolEventArgs);
                    }, new SerialProtocolEventArgs(ex));
            }
        }

        private void port_Disposed(object sender, EventArgs e)
        {
            if (PortError != null && context != null)
                context.Post(o =>
                {
                    PortError(this, o as SerialProtocolEventArgs);
                }, new SerialProtocolEventArgs(new Exception("Disposed")));
        }

        private void port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (PortError != null && context != null)
                context.Post(o =>
                {
                    PortError(this, o as SerialProtocolEventArgs);
                }, new SerialProtocolEventArgs(e.EventType));
        }
    }
     
    /// <summary>
    /// Carries a packet, an exception, a serial error code or a rejected byte. State tells which
    /// one, and the other properties keep their defaults. An Exception and a SerialError both give
    /// SERIAL_EXCEPTION, so check which of the two properties is set.
    /// </summary>
    public class SerialProtocolEventArgs : EventArgs
    {
        public enum SerialProtocolState : int
        {
            PACKET_SEND = 0,
            PACKET_RECEIVED = 1,
            CRC_ERROR = 2,
            SERIAL_EXCEPTION = 3,
            CORRUPT_DATA = 4
        }

        public Exception Exception { get; private set; }
        public SerialError SerialError { get; private set; }
        public List<byte> Packet { get; private set; }
        public byte Corrupt { get; private set; }
        public SerialProtocolState State { get; private set; }

        public SerialProtocolEventArgs(Exception e)
        {
            Exception = e;
            State = SerialProtocolState.SERIAL_EXCEPTION;
        }

        public SerialProtocolEventArgs(SerialError se)
        {
            SerialError = se;
            State = SerialProtocolState.SERIAL_EXCEPTION;
        }

        public SerialProtocolEventArgs(SerialProtocolState state, List<byte> p)
        {
            Packet = p;
            State = state;
        }

        public SerialProtocolEventArgs(byte c)
        {
            Corrupt = c;
            State = SerialProtocolState.CORRUPT_DATA;
        }
    }
}
