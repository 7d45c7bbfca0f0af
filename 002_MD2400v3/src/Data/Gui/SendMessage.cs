using System;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Class to communicate between the gui and the communication channel when data is being send
    /// </summary>
    public class SendMessage
    {
        /// <summary>
        /// determines if an eror occured
        /// </summary>
        public bool    Error         { get; set; }
        /// <summary>
        /// text that will be shown in the sending window
        /// </summary>
        public string  Text          { get; private set; }
        /// <summary>
        /// Type of the parameter that is send
        /// </summary>
        public object  ParameterType { get; private set; }
        /// <summary>
        /// Parameter object that is very same and sensitive to trouble
        /// This parameter will be translated to its wanted type (implicit)
        /// causing trouble if the type doesnt match the cast in
        /// the GuiCommunicationChannel
        /// </summary>
        public object  Parameter     { get; private set; }
        /// <summary>
        /// callback to call when message is received, so gui can be redrawn a different
        /// way depending on response of the communication
        /// </summary>
        public Action  CallBack      { get; private set; }

        /// <summary>
        /// Creates message that needs to be sended to te communication channel
        /// </summary>
        /// <param name="text">text that will be shown in dialog</param>
        /// <param name="type">type of the parameter send</param>
        /// <param name="parameter">the parameter saved, very sensitive to errors</param>
        /// <param name="callBack">action to be called on receive</param>
        public SendMessage(string text, object type, object parameter, Action callBack = null )
        {
            // A new message has no error; Error is the only property that can change after
            // construction.
            Error = false;
            Text = text;
            ParameterType = type;
            // Must hold the exact type that the receiving side casts to for this ParameterType, or
            // the cast fails there.
            Parameter = parameter;
            // Optional; null means nothing is called when the reply arrives.
            CallBack = callBack;
        }
    }
}
