/*
 * Holds program-wide UI state as a singleton: connection flag, serial link, rolling packet number,
 * event log and the current parameters. Setters and methods raise events that windows subscribe
 * to. Initialise builds the serial protocol with CheckPacket as its reply filter.
 */
using MisaVia;
using static MisaVia.Delegates;
using MD2400v3.ProgramUI.Data.Gui;
using MD2400v3.ProgramUI.Data.Parameters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MD2400v3.ProgramUI
{
    public class UIConfig : Singleton<UIConfig>
    {
        private bool mConnected;
        private byte mPacket;
        private string mComport;

        private List<LoggingValue> mLogevents;

        /// <summary>
        /// Each event starts with an empty handler, so Invoke works even with no subscribers.
        /// </summary>
        public event VoidGeneric<bool> ModuleConnected = new VoidGeneric<bool>((a,b) => { });
        public event VoidGeneric<bool> ParameterPresent = new VoidGeneric<bool>((a, b) => { });
        public event VoidGeneric<LoggingValue> LogEventChanged = new VoidGeneric<LoggingValue>((a,b) => { });
        
        public bool Connected 
        { 
            get => mConnected;
            set
            {
                // ModuleConnected is raised only on an actual change.
                if (mConnected != value)
                {
                    mConnected = value;
                    ModuleConnected.Invoke(this, mConnected);
                }
            }
        }

        public bool ParametersPresent 
        { 
            get => Parameters != null; 
        }
        
        public string Comport 
        {
            get => mComport;
            set
            {
                // A different port stops the serial link; setting the same port does nothing.
                if (!mComport.Equals(value))
                {
                    mComport = value;
                    Serial.Stop();
                }
            }
        }
        
        public ReadOnlyCollection<LoggingValue> LogEvents { get => mLogevents.AsReadOnly(); }
        public bool Logging { get; set; }

        public SerialProtocol Serial { get; private set; }

        public ParametersUI Parameters { get; private set; }



        

        /// <summary>
        /// Returns the current number, then advances it, wrapping to 0 on reaching 127, so values
        /// run from 0 to 126. For example, if the counter is 126, the call returns 126 and the next
        /// call returns 0.
        /// </summary>
        public byte Packet()
        {
            byte packet = mPacket;

            mPacket++;

            if (mPacket == 127)
            {
                mPacket = 0;
            }

            return packet;
        }



        public void AddLogging(LoggingValue log)
        {
            mLogevents.Add(log);

            LogEventChanged?.Invoke(this, log);
        }

        /// <summary>
        /// The file name is set only when setFileName is true; ParameterPresent is raised with true
        /// on every call.
        /// </summary>
        public void SetParameters(ParametersUI parameters, bool setFileName = false, string fileName = "")
        {
            Parameters = parameters;

            if (setFileName)
            {
                Parameters.FileName = fileName;
            }

            ParameterPresent.Invoke(this, true);
        }

        /// <summary>
        /// Accepts a reply only if its code is among the reply codes expected for the sent value
        /// and its source is 0.
        /// </summary>
        internal bool CheckPacket(List<byte> packet, MisaVia.Protocol.SendValue buffervalue)
        {
            var success = false;
            var buf = new MisaVia.Protocol.EamPacket(packet);

            if (buffervalue.ReplyCodes.Contains(buf.Code))
            {
                if (buf.Source == 0)
                {
                    success = true;
                }
            }

            return success;
        }


        protected override void Initialise()
        {
            mConnected = false;
            mPacket = 0;
            mComport = string.Empty;
            // Captures the synchronization context of the thread running Initialise.
            Serial = new SerialProtocol(System.Threading.SynchronizationContext.Current, CheckPacket, 208, 209, false);
            mLogevents = new List<LoggingValue>();
        }
    }
}
