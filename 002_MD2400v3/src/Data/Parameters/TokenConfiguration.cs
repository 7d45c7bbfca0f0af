/*
 * Pairs a mutable configuration value, which starts at 0, with a language key. Each read of Name
 * looks up the localized text for that key through the PcConfig singleton.
 */
using MisaVia;
using System;
using System.Text;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// Token type class
    /// </summary>
    [Serializable()]
    public class TokenConfiguration
    {
        private string mKey;
        public int Config
        {
            get;
            set;
        }
        public string Name
        {
            get => Singleton<PcConfig>.Instance.GetString(mKey);
        }
        public TokenConfiguration(string languageKey)
        {
            mKey = languageKey;
            Config = 0;
        }
    }
}
