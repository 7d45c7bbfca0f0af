namespace MD2400v3.Data
{
    /// <summary>
    /// Config on papercontrol alarmµcontroller v3
    /// </summary>
    public enum ParameterTypeDocu
    {
        /// <summary>
        /// The implicit numbers are 0, 1 and 2, so new members go at the end.
        /// </summary>
        General,
        Lcd,
        Notes,
    }
}
