namespace MD2400v3.Data
{
    /// <summary>
    /// Enum distincting parameters to select a group from the whole network
    /// </summary>
    public enum GroupSelectionFlag
    {
        /// <summary>
        /// Number of the group
        /// </summary>
        NUMBER,
        /// <summary>
        /// Name of the group (editable)
        /// </summary>
        NAME,
        /// <summary>
        /// control that can flag a group
        /// </summary>
        CONTROL,
        /// <summary>
        /// Delayed trigger of the evacuation group
        /// </summary>
        EVAC_DELAYED,
    }
}
