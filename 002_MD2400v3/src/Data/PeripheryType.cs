namespace MD2400v3.Data
{
    /// <summary>
    /// Enum determining perihpery unit type
    /// </summary>
    public enum PeripheryType
    {
        /// <summary>
        /// The implicit numbers follow this order; reordering changes every stored or compared
        /// number.
        /// </summary>
        LEG_CONTROL_PANEL,
        LEG_REPEAT_PANEL,
        LEG_LCD_PANEL,
        LCD_PANEL,
        SUPPLY,
        PRINTER,
        RELAY_CARD,
        ZONE,
        EAM,
        REDUNDANCY,
        REDUNDANCY_TOKEN,
        ESPA,
    }
}
