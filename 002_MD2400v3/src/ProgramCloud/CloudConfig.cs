/*
 * Holds the shared state of the cloud connection as a singleton: a connected flag, a rolling
 * packet counter, the chosen COM port, the serial protocol object and the loaded parameter set.
 * Initialise creates the serial object and hands it CheckPacket as its reply check, so Serial
 * exists only once the singleton has initialised. Setting Connected raises ModuleConnected and
 * calling SetParameters raises ParameterPresent. WindowBaseCloud subscribes to ModuleConnected and
 * to the serial PacketReceived event.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MisaVia;

using MD2400v3.ProgramCloud.Data.Parameters;

namespace MD2400v3.ProgramCloud
{
    public class CloudConfig : Singleton<CloudConfig>
    {
        #region Variables
        private bool mConnected;
        private byte mPacket;
        private string mComport;
        #endregion

        #region Events
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Delegates.VoidGeneric<bool> ModuleConnected = (object a, bool b) => { };
        public event Delegates.VoidGeneric<bool> ParameterPresent = (object a, bool b) => { };
        #endregion

        #region Getter/Setter
        public bool Connected
        {
            get
            {
                return mConnected;
            }
            set
            {
                // ModuleConnected fires only on a real change; setting the same value twice raises
                // nothing.
                if (mConnected != value)
                {
                    mConnected = value;
                    ModuleConnected(this, mConnected);
                }
            }
        }
        public bool ParametersPresent
        {
            get
            {
                return (this.Parameters != null);
            }
        }
        public string Comport
        {
            get
            {
                return mComport;
            }
            set
            {
                // mComport is set to an empty string in Initialise, so this comparison depends on
                // Initialise having run. A new port only stops the serial link here; nothing
                // reopens it on the new port in this setter.
                if (mComport.Equals(value) == false)
                {
                    mComport = value;
                    this.Serial.Stop();
                }
            }
        }
        public MisaVia.SerialProtocol Serial { get; private set; }
        public ParametersCloud Parameters { get; private set; }
        #endregion

        #region Functions
        /// <summary>
        /// Returns the current counter and then advances it, so values run from 0 to 126 and wrap.
        /// Example: the call that returns 126 leaves the counter at 127, which is reset to 0, so
        /// the next call returns 0.
        /// </summary>
        public byte Packet()
        {
            byte returnvalue = mPacket;
            mPacket++;
            if (mPacket == 127)
                mPacket = 0;
            return returnvalue;
        }
        /// <summary>
        /// With setFileName the parameters take fileName, so Save writes back to that file.
        /// ParameterPresent is raised with true every time, even when the same parameters are set
        /// again.
        /// </summary>
        public void SetParameters(ParametersCloud parameters, bool setFileName = false, string fileName = "")
        {
            this.Parameters = parameters;
            if (setFileName)
                this.Parameters.FileName = fileName;
            ParameterPresent(this, true);
        }
        #endregion

        #region Private
        /// <summary>
        /// Reply check used by SerialProtocol: it parses the raw bytes as an EamPacket and accepts
        /// them only if the packet code is one of the reply codes expected for the value that was
        /// sent.
        /// </summary>
        private bool CheckPacket(List<byte> packet, MisaVia.Protocol.SendValue buffervalue)
        {
            bool result = false;
            MisaVia.Protocol.EamPacket p = new MisaVia.Protocol.EamPacket(packet);
            if (buffervalue.ReplyCodes.Contains(p.Code))
                result = true;
            return result;
        }

        protected override void Initialise()
        {
            mConnected = false;
            mPacket = 0;
            mComport = string.Empty;
            // The serial object is given the SynchronizationContext that is current when
            // Initialise runs, so the thread that first touches the instance decides which context
            // it keeps.
            this.Serial = new MisaVia.SerialProtocol(SynchronizationContext.Current, this.CheckPacket, (byte)208, (byte)209, false);
        }
        #endregion
    }
}
