namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Simple class, to display overview of available languages in a combobox: "Name(Flag)".
    /// </summary>
    public class ConfigLanguage
    {
        /// <summary>
        /// The numeric culture identifier of the language.
        /// </summary>
        public int Culture
        {
            get;
            private set;
        }
        public string Name
        {
            get;
            private set;
        }
        public string Flag
        {
            get;
            private set;
        }

        /// <summary>
        /// Values are stored as given; Name and Flag feed the combobox text "Name(Flag)".
        /// </summary>
        public ConfigLanguage(int culture, string name, string flag)
        {
            Culture = culture;
            Name = name;
            Flag = flag;
        }
    }
}
