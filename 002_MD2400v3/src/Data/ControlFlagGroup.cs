namespace MD2400v3.Data
{
    /// <summary>
    /// Enum distincting settings avaiable for the control
    /// </summary>
    public enum ControlFlagGroup
    {
        /// <summary>
        /// general supplervision of the control buttons and the display
        /// </summary>
        GENERAL,
        /// <summary>
        /// Detectorm,many more require this ControlFlagGroup
        /// </summary>
        DETECTOR,
        /// <summary>
        /// Flagging a group
        /// </summary>
        GROUP,
        /// <summary>
        /// VARIOUS Setting, also interfacing
        /// </summary>
        VARIA
    }
}
