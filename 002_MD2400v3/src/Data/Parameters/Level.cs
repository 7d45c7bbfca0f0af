namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// User rights; bit 1 marks a technician (rights 3).
    /// </summary>
    public static class Level
    {
        public const int Normal = 1;
    }
}
