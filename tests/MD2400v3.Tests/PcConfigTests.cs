using MD2400v3.Data;
using Xunit;

namespace MD2400v3.Tests
{
    public class PcConfigTests
    {
        [Fact]
        public void GetStringFollowsSetLanguage()
        {
            PcConfig config = PcConfig.Instance;
            config.Init();
            int changed = 0;
            // Counts one event per SetLanguage call.
            config.LanguageChanged += sender => changed++;
            // English comes last, leaving the shared instance in English for later tests.
            foreach (var (language, text) in new[] { (LanguagePcConfig.French, "Avertissement"), (LanguagePcConfig.Dutch, "Waarschuwing"), (LanguagePcConfig.English, "Warning") })
            {
                config.SetLanguage(config.ConfigLanguages.Find(l => l.Culture == (int)language));
                Assert.Equal(text, config.GetString("warning"));
            }
            Assert.Equal(3, changed);
        }
    }
}
