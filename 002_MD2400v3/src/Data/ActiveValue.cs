namespace MD2400v3.Data
{
    /// <summary>
    /// All combinations of The value is active
    /// </summary>
    public enum ActiveValue
    {
        /// <summary>
        /// EMPTY-No value is active
        /// </summary>
        NONE,
        /// <summary>
        /// NO-After seeing is active
        /// </summary>
        NO,
        /// <summary>
        /// YES-After took sample is active
        /// </summary>
        YES,
    }
}
