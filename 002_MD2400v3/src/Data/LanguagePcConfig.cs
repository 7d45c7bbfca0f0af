namespace MD2400v3.Data
{
    /// <summary>
    /// Language of the device parameters langauge indication
    /// </summary>
    public enum LanguagePcConfig
    {
        /// <summary>
        /// These are Windows locale IDs (en-US, fr-FR, nl-NL); the number is what matters.
        /// </summary>
        English = 1033,
        French = 1036,
        Dutch = 1043,
    }
}
