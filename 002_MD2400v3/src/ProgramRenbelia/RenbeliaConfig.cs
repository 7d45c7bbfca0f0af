using MisaVia;
using static MisaVia.Delegates;
using MisaVia.Protocol;
using MD2400v3.ProgramRenbelia.Data.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;

namespace MD2400v3.ProgramRenbelia
{
    /// <summary>
    /// Application-wide state for the Renbelia module's serial link; one instance is shared through
    /// Singleton.
    /// </summary>
    public class RenbeliaConfig : Singleton<RenbeliaConfig>
    {
        private bool mConnected;
        /// <summary>
        /// The current packet id, each request message should have a new id.
        /// </summary>
        private byte mPacket;
        private string mComport;

        /// <summary>
        /// Returns if there is a device attached
        /// </summary>
        public bool Connected
        {
            get
            {
                return mConnected;
            }
            set
            {
                // The event fires only on an actual change, so repeated assignments of the same
                // state do not notify windows again.
                if (mConnected != value)
                {
                    mConnected = value;
                    ModuleConnected(this, mConnected);
                }
            }
        }

        /// <summary>
        /// Returns if there are renbelia parameters.
        /// Parameters are downloaded from renbelia module.
        /// </summary>
        public bool ParametersPresent
        {
            get
            {
                // Null until SetParameters is called; Initialise resets it to null.
                return Parameters != null;
            }
        }

        /// <summary>
        /// Initialised with empty handlers so raising them needs no null check, even with no
        /// subscribers.
        /// </summary>
        public event VoidGeneric<bool> ModuleConnected = (a, b) => { };
        public event VoidGeneric<bool> ParameterPresent = (a, b) => { };

        /// <summary>
        /// Gets or sets the connected Renbelia modbus address.
        /// </summary>
        public byte ConnectedAddress { get; set; }

        /// <summary>
        /// Returns and sets the comport currently in use.
        /// It will stop the serial protocol if the comport changes, to attempt to reconnect.
        /// </summary>
        public string Comport
        {
            get
            {
                return mComport;
            }
            set
            {
                // mComport starts as an empty string in Initialise, so this compare never sees a
                // null on the left; a null value is treated as a change.
                if (!mComport.Equals(value))
                {
                    mComport = value;
                    //Stop the serial, this will make sure we connect to the correct device.
                    Serial.Stop();
                }
            }
        }

        /// <summary>
        /// Handles serial protocol communication with the Renbelia device.
        /// </summary>
        public SerialProtocol Serial { get; private set; }

        /// <summary>
        /// Contains the parameters stored in the Renbelia device.
        /// </summary>
        public ParametersRenbelia Parameters { get; private set; }



        /// <summary>
        /// Returns a unique universal packet number.
        /// This will wrap to 0 after packet number 126 is returned.
        /// It has a maximum packet number of 126, due to using 1 bit as a msb flag.
        /// </summary>
        /// <returns></returns>
        public byte Packet()
        {
            // Returns the value before incrementing, so ids run 0 to 126 and then restart at 0;
            // 0x7F itself is never handed out.
            byte temp = mPacket++;
            if (mPacket == 0x7F)
            {
                mPacket = 0;
            }
            return temp;
        }

        /// <summary>
        /// Sets the Renbelia parameters.
        /// </summary>
        /// <param name="parameters"></param>
        public void SetParameters(ParametersRenbelia parameters)
        {
            Parameters = parameters;

            // Raised with true every time, even when the same parameters are set again.
            ParameterPresent(this, true);
        }

        /// <summary>
        /// Check if received packet has correct code.
        /// </summary>
        /// <param name="packet">Packet received by serial communication.</param>
        /// <param name="buffervalue">Sent packet buffer.</param>
        /// <returns>Check result <see cref="SerialProtocol"/> .</returns>
        bool CheckPacket(List<byte> packet, SendValue buffervalue)
        {
            bool recognized = false;
            // Parsing is delegated to IoPacket; the reply is accepted only if its code is one the
            // sent message listed as expected.
            IoPacket ethernet = new IoPacket(packet);

            if (buffervalue.ReplyCodes.Contains(ethernet.Code))
            {
                recognized = true;
            }
            return recognized;
        }

        /// <summary>
        /// Check if received packet has correct code.
        /// </summary>
        /// <param name="packet">Packet received by serial communication.</param>
        /// <param name="buffervalue">Sent packet buffer.</param>
        /// <returns>Check result <see cref="SerialProtocol"/> .</returns>
        bool CheckPacketEam(List<byte> packet, SendValue buffervalue)
        {
            bool recognized = false;
            EamPacket eam = new EamPacket(packet);

            if (buffervalue.ReplyCodes.Contains(eam.Code))
            {
                recognized = true;
            }
            return recognized;
        }

        protected override void Initialise()
        {
            mConnected = false;
            mPacket = 0;
            mComport = string.Empty;
            ConnectedAddress = 0;
            Parameters = null;
            // Serial is created here, so it exists before any window subscribes to it; replies are
            // matched with CheckPacket, not CheckPacketEam.
            Serial = new SerialProtocol(SynchronizationContext.Current, CheckPacket, 0xE0, 0xE1, false);
        }
    }
}
