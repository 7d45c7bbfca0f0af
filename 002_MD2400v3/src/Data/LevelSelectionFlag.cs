namespace MD2400v3.Data
{
    /// <summary>
    /// Enum distincting parameters to select a level from the level selection
    /// </summary>
    public enum LevelSelectionFlag
    {
        /// <summary>
        /// Selectionindex
        /// </summary>
        NUMBER,
        /// <summary>
        /// Name of the level (editable)
        /// </summary>
        NAME,
        /// <summary>
        /// Open alarm threshold of the level (editable)
        /// </summary>
        OPEN,
        /// <summary>
        /// Rest alarm threshold of the level (editable)
        /// </summary>
        REST,
        /// <summary>
        /// Pre alarm threshold of the level (editable)
        /// </summary>
        PRE,
        /// <summary>
        /// Alarm1 alarm threshold of level (editable) currently not used (future)
        /// </summary>
        ALARM1,
        /// <summary>
        /// Alarm2 alarm threshold of the level (editable)
        /// </summary>
        ALARM2,
        /// <summary>
        /// Short circuit threshold
        /// </summary>
        SHORTC,
    }
}
