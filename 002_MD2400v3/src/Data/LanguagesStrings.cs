namespace MD2400v3.Data
{
    /// <summary>
    /// String keys named in code through nameof, so a rename reaches every caller.
    /// </summary>
    public enum LanguagesStrings
    {
        relay_card,
        lcd_panel,
        control_panel,
        repeat_panel,
        zone,
    }
}
