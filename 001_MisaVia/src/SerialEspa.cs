/*
 * Reads a serial port, splits its byte stream into data packets and poll sequences, and raises
 * them as PacketReceived on a SynchronizationContext. Bytes arrive in port_DataReceived on the
 * serial port's event thread and are queued under a lock on buffer. A BackgroundWorker sleeps for
 * 50 ms, and its completion handler drains the queue through a state machine kept in dataBlock and
 * three flags, then restarts the worker, which gives a steady polling loop. Open, Stop and Restart
 * all go through ResetPort, which disposes the previous port. PortError is raised directly on
 * whichever thread met the problem, not through the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using System.IO;
using System.ComponentModel;

namespace MisaVia
{
    public class SerialEspa
    {
        private const byte ESPA_SOH = (byte)1; // Het verzending bericht is gestart vanaf de externe apparaat
        private const byte ESPA_STX = (byte)2; // Het data blok is gestart 
        private const byte ESPA_ETX = (byte)3; // Het data blok is beëindigt (pause)
        private const byte ESPA_EOT = (byte)4; // Het verzenden bericht is beeindigd vanaf het externe apparaat
        private const byte ESPA_ENQ = (byte)5; // Het externe apparaat controleert de Verbinding ter bepaling van de toegang (Acces granted)
        public const byte ESPA_ACK = (byte)6; // Het externe apparaat bevestigd het bericht
        private const byte ESPA_LF = (byte)10; // Het externe apparaat geeft aan dat het bericht af is
        private const byte ESPA_CR = (byte)12; // Het externe apparaat geeft aan dat de regel af is
        private const byte ESPA_NAK = (byte)21; // Het bericht is niet doorgekomen, retry vereist
        private const byte ESPA_RS = (byte)30; // Kolom scheidingsteken
        private const byte ESPA_US = (byte)31; // Etiket scheidingsteken

        /// <summary>
        /// Holds the bytes of the packet or poll being assembled; only the completion handler adds
        /// to it, and Open and Stop clear it.
        /// </summary>
        private List<byte> dataBlock;
        /// <summary>
        /// Hand-off queue between port_DataReceived and the parser; every access is made under
        /// lock(buffer).
        /// </summary>
        private Queue<byte> buffer;
        /// <summary>
        /// PacketReceived is posted here, so with a null context PacketReceived is never raised.
        /// </summary>
        private SynchronizationContext context;
        private BackgroundWorker worker;
        /// <summary>
        /// Set to 50 ms in the constructor and passed to every RunWorkerAsync as the sleep time.
        /// </summary>
        private TimeSpan timeOut;
        private SerialPort port;

        /// <summary>
        /// dataReading means an SOH opened a data packet; dataReadEnd means its ETX has been seen;
        /// pollReading means a '1' outside a data packet opened a poll sequence.
        /// </summary>
        private bool dataReading;
        private bool dataReadEnd;
        private bool pollReading;

        public event Delegates.VoidGeneric<SerialProtocolEventArgs> PacketReceived;
        public event Delegates.VoidGeneric<SerialProtocolEventArgs> PortError;

        public bool IsOpen { get { return port != null && port.IsOpen; } }

        /// <summary>
        /// The worker starts at once, so the polling loop runs even before Open; until a port
        /// delivers bytes, each round finds an empty queue.
        /// </summary>
        public SerialEspa(SynchronizationContext context)
        {
            this.context = context;
            dataBlock = new List<byte>();
            buffer = new Queue<byte>(512);
            worker = new BackgroundWorker();
            timeOut = new TimeSpan(0, 0, 0, 0, 50);

            dataReading = false;
            dataReadEnd = false;
            pollReading = false;

            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            worker.RunWorkerAsync(timeOut);
        }

        /// <summary>
        /// Reopens only when a port object exists and is closed; after Stop the port is null and
        /// this does nothing. The arguments are read from the old port before Open disposes it.
        /// </summary>
        public void Restart()
        {
            if (port != null && !port.IsOpen)
                Open(port.PortName, port.BaudRate, port.DataBits, port.Parity, port.StopBits);
        }

        /// <summary>
        /// Returns true only after the whole list has been written to an open port. A closed port
        /// gives false with no event. A null port throws PortNotOpenException, which the general
        /// catch turns into PortError, so that case also returns false.
        /// </summary>
        public bool Send(List<byte> data)
        {
            bool b = false;
            try
            {
                if (port != null)
                {
                    if (port.IsOpen)
                    {
                        port.Write(data.ToArray(), 0, data.Count);
                        b = true;
                    }
                }
                else
                    throw new PortNotOpenException();
            }
            catch (IOException e)
            {
                if (PortError != null)
                    PortError(this, new SerialProtocolEventArgs(e));
            }
            catch (Exception e)
            {
                if (PortError != null)
                    PortError(this, new SerialProtocolEventArgs(e));
            }
            return b;
        }

        /// <summary>
        /// Any previous port is closed and disposed, and queued and half-parsed bytes are dropped,
        /// before the new port is configured. A failure at any step raises PortError and returns
        /// false.
        /// </summary>
        public bool Open(string portname, int baudrate, int databits, Parity parity, StopBits stopbits)
        {
            
            bool b = true;
            try
            {
                ResetPort();
                lock (buffer) buffer.Clear();
                dataBlock.Clear();
                port = new SerialPort();
                port.DataBits = databits;
                port.Handshake = Handshake.None;
                port.ReadBufferSize = 32768;
                port.WriteBufferSize = 32768;

                port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
                port.Disposed += new EventHandler(port_Disposed);
                port.ErrorReceived += new SerialErrorReceivedEventHandler(port_ErrorReceived);
                port.StopBits = stopbits;
                port.Parity = parity;
                port.PortName = portname;
                port.BaudRate = baudrate;

                // Throws, for example, for an unknown port name or one already in use; the catch
                // below reports it.
                port.Open();
            }
            catch (Exception e)
            {
                if (PortError != null)
                    PortError(this, new SerialProtocolEventArgs(e));
                b = false;
            }
            return b;
        }

        /// <summary>
        /// Afterwards port is null, so Restart cannot reopen it; the worker keeps polling an empty
        /// queue.
        /// </summary>
        public void Stop()
        {
            ResetPort();
            lock (buffer) buffer.Clear();
            dataBlock.Clear();
        }

        /// <summary>
        /// Disposing a port raises its Disposed event, so every reset of an existing port also
        /// fires PortError with a "Disposed" exception through port_Disposed.
        /// </summary>
        private void ResetPort()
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
                    if (PortError != null)
                        PortError(this, new SerialProtocolEventArgs(e));
                }
                catch (Exception e)
                {
                    if (PortError != null)
                        PortError(this, new SerialProtocolEventArgs(e));
                }
                GC.Collect();
                // Cleared even when Close or Dispose threw, so IsOpen reads false afterwards.
                port = null;
            }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Milliseconds is only the millisecond part of the TimeSpan: 50 ms sleeps 50, and a
            // TimeSpan of 1.05 s would also sleep only 50.
            System.Threading.Thread.Sleep(((TimeSpan)e.Argument).Milliseconds);
        }

        /// <summary>
        /// Drains every queued byte through the parser and then restarts the worker, so parsing
        /// happens in rounds about 50 ms apart. Posted events carry a copy of dataBlock, because
        /// the list is cleared right after posting and the handler runs later.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            byte b = 0;
            while (true)
            {
                lock (buffer)
                {
                    // The lock covers only one dequeue at a time, so port_DataReceived can keep
                    // adding bytes while a byte is parsed.
                    if (buffer.Count == 0)
                        break;
                    b = buffer.Dequeue();
                }
                // A finished data packet goes out only when the next byte after ETX is dequeued,
                // and that byte is used up here without being added or checked. Example: SOH, 'A',
                // STX, 'B', ETX, x yields [SOH, 'A', STX, 'B', ETX].
                if (dataReading && dataReadEnd)
                {
                    if (PacketReceived != null && context != null)
                        context.Post(o =>
                        {
                            PacketReceived(this, o as SerialProtocolEventArgs);
                        }, new SerialProtocolEventArgs(SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED, new List<byte>(dataBlock)));

                    dataBlock.Clear();
                    dataReading = false;
                    dataReadEnd = false;
                }
                else
                {
                    switch (b)
                    {
                        // SOH always starts a new block and drops whatever was half-built.
                        case ESPA_SOH:
                            {
                                dataReading = true;
                                dataBlock.Clear();
                                dataBlock.Add(b);
                                break;
                            }
                        // Outside a data packet, a '1' opens a poll sequence and restarts the
                        // block; inside a data packet it is ordinary data.
                        case (byte)'1':
                            {
                                if (!dataReading)
                                {
                                    pollReading = true;
                                    dataBlock.Clear();
                                }
                                dataBlock.Add(b);
                                break;
                            }
                        // ENQ completes a poll only when it makes the block exactly 4 bytes long:
                        // '1', a, b, ENQ is delivered, while '1', a, ENQ stays in the block with
                        // pollReading still set.
                        case ESPA_ENQ:
                            {
                                if (!pollReading)
                                    break;

                                dataBlock.Add(b);
                                if (dataBlock.Count == 4)
                                {
                                    if (PacketReceived != null && context != null)
                                        context.Post(o =>
                                        {
                                            PacketReceived(this, o as SerialProtocolEventArgs);
                                        }, new SerialProtocolEventArgs(SerialProtocolEventArgs.SerialProtocolState.PACKET_RECEIVED, new List<byte>(dataBlock)));

                                    dataBlock.Clear();
                                    pollReading = false;
                                }
                                break;
                            }
                        // An ETX that arrives outside a data packet is dropped.
                        case ESPA_ETX:
                            {
                                if (!dataReading)
                                    break;

                                dataBlock.Add(b);
                                dataReadEnd = true;
                                break;
                            }
                        // Every other byte, STX and EOT included, is kept only while a data packet
                        // or poll sequence is open and is dropped otherwise.
                        case ESPA_STX:
                        case ESPA_EOT:
                        default:
                            {
                                if (dataReading || pollReading)
                                    dataBlock.Add(b);
                                break;
                            }
                    }
                }
            }
            // Schedules the next drain one timeOut later.
            if (!worker.IsBusy)
                worker.RunWorkerAsync(timeOut);
        }

        /// <summary>
        /// Runs on the serial port's event thread. BytesToRead is read once, so bytes that arrive
        /// during the loop wait for the next event. If the port closes mid-read, the
        /// InvalidOperationException or IOException thrown is ignored.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            try
            {
                for (int i = sp.BytesToRead; i > 0; i--)
                {
                    byte v = (byte)sp.ReadByte();
                    lock (buffer) buffer.Enqueue(v);
                }
            }
            catch (InvalidOperationException) { }
            catch (IOException) { }
        }

        /// <summary>
        /// Raised on the port's thread, not through context.
        /// </summary>
        private void port_Disposed(object sender, EventArgs e)
        {
            if (PortError != null)
                PortError(this, new SerialProtocolEventArgs(new Exception("Disposed")));
        }

        private void port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (PortError != null)
                PortError(this, new SerialProtocolEventArgs(e.EventType));
        }
       
        public static List<string> GetComPorts()
        {
            return new List<string>(SerialPort.GetPortNames());
        }

        /// <summary>
        /// Returns the name of a protocol control byte, the character itself for printable ASCII 32
        /// to 126, and an empty string otherwise: 4 gives "EOT", 65 gives "A" and 0 gives "". NAK
        /// is shown as "NACK".
        /// </summary>
        public static string GetESPAString(byte b)
        {
            string s = string.Empty;
            switch (b)
            {
                case ESPA_SOH:
                    {
                        s = "SOH";
                        break;
                    }
                case ESPA_STX:
                    {
                        s = "STX";
                        break;
                    }
                case ESPA_ETX:
                    {
                        s = "ETX";
                        break;
                    }
                case ESPA_EOT:
                    {
                        s = "EOT";
                        break;
                    }
                case ESPA_ENQ:
                    {
                        s = "ENQ";
                        break;
                    }
                case ESPA_ACK:
                    {
                        s = "ACK";
                        break;
                    }
                case ESPA_LF:
                    {
                        s = "LF";
                        break;
                    }
                case ESPA_CR:
                    {
                        s = "CR";
                        break;
                    }
                case ESPA_NAK:
                    {
                        s = "NACK";
                        break;
                    }
                case ESPA_RS:
                    {
                        s = "RS";
                        break;
                    }
                case ESPA_US:
                    {
                        s = "US";
                        break;
                    }
            }
            // All control constants are 31 or less, so a byte never gets both a name and a
            // character.
            if (b > 31 && b < 127)
                s = System.Convert.ToChar(b).ToString();
            return s;
        }
    }  
}
