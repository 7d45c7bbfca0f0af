namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// Periphery groups of the zone lines.
    /// </summary>
    public static class EN60849
    {
        /// <summary>
        /// Group of the zone units on the periphery bus.
        /// </summary>
        public const int Line7 = 7;
    }
}
