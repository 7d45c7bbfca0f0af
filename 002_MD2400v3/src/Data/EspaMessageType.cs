namespace MD2400v3.Data
{
    /// <summary>
    /// Message contained in ESPA message detectorevent
    /// </summary>
    public enum EspaMessageType
    {
        /// <summary>
        /// Cyclic request
        /// </summary>
        CYCLIC_TEST,
        /// <summary>
        /// Test activated ...
        /// </summary>
        TEST,
        /// <summary>
        /// Pre alarm caused by this detector, check alarmµicontroller
        /// </summary>
        PRE_ALARM,
        /// <summary>
        /// Fault
        /// </summary>
        FAULT,
        /// <summary>
        /// Alarm by this detector
        /// </summary>
        ALARM,
    }
}
