using MisaVia;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// Value with Name for filter
    /// </summary>
    /// <typeparam name="T">type of value saved</typeparam>
    public class NameValue<T>
    {
        /// <summary>
        /// special  behaviour for the name, only name or name and value are used
        /// </summary>
        protected bool mNameOnly;
        /// <summary>
        /// determines if the name is key for language to look for
        /// </summary>
        protected bool mLanguageKey;
        /// <summary>
        /// actual name, only refferes to label, not to value
        /// </summary>
        protected string mName;
        /// <summary>
        /// The name, is value + name to show (bv 1 zone)
        /// </summary>
        public string Name
        {
            // With value 1 and name "zone", this gives "1 zone" when nameOnly is false, and only
            // "zone" when it is true.
            get
            {
                if (mNameOnly)
                {
                    if (mLanguageKey)
                    {
                        // In this case the name is a language key, so the text follows the
                        // language currently selected.
                        return Singleton<PcConfig>.Instance.GetString(mName);
                    }
                    else
                    {
                        return mName;
                    }
                }
                else
                {
                    return string.Format("{0} {1}", Value, (mLanguageKey ? Singleton<PcConfig>.Instance.GetString(mName) : mName));
                }
            }
        }
        /// <summary>
        /// Value of the nameValue pair
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// Without a name, Name is the value followed by a space.
        /// </summary>
        public NameValue(T value)
        {
            mNameOnly = false;
            mName = string.Empty;
            mLanguageKey = false;
            Value = value;
        }

        /// <summary>
        /// Creates a pair
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="name">name</param>
        /// <param name="languagekey">determines if languagekey</param>
        /// <param name="nameOnly">determines if we only want names, or combination names and values</param>
        public NameValue(T value, string name, bool languagekey = true, bool nameOnly = true)
        {
            mNameOnly = nameOnly;
            mName = name;
            mLanguageKey = languagekey;
            Value = value;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Two pairs are equal when their values are equal, whatever their names; a null Value on
        /// the other pair throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            NameValue<T> nv = obj as NameValue<T>;

            if (nv == null)
            {
                return false;
            } else
            {
                return nv.Value.Equals(this.Value);
            }
        }
    }
}
