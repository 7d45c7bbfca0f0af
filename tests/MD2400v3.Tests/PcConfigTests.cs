/*
 * Tests the PcConfig singleton. Switching language changes what GetString returns and raises
 * LanguageChanged once per switch. A control-line test driven through DriverLineTestData checks
 * that a relay started on its own is stopped before the frame that starts the whole line. The
 * serial EncryptionFunction is replaced to capture outgoing frames, and it is set back to null in
 * finally, with delay 1 and retry 3, because the singleton outlives the test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MisaVia.Protocol;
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
            config.LanguageChanged += sender => changed++;
            foreach (var (language, text) in new[] { (LanguagePcConfig.French, "Avertissement"), (LanguagePcConfig.Dutch, "Waarschuwing"), (LanguagePcConfig.English, "Warning") })
            {
                config.SetLanguage(config.ConfigLanguages.Find(l => l.Culture == (int)language));
                Assert.Equal(text, config.GetString("warning"));
            }
            // Three SetLanguage calls, three events, even though the last one returns to English.
            Assert.Equal(3, changed);
        }

        [Fact]
        public void LineTestStopsARelayStartedAloneBeforeTheLineStart()
        {
            PcConfig config = PcConfig.Instance;
            config.Init();
            List<List<byte>> sent = new List<List<byte>>();
            config.Serial.DefaultDelay = 0;
            config.Serial.DefaultRetry = 1;
            // sent is locked both here and when read, since frames go out while the test thread
            // waits.
            config.Serial.EncryptionFunction = d => { lock (sent) sent.Add(new List<byte>(d)); };
            try
            {
                ControlLine line = new ControlLine(2, ControlModuleV3.CONTROL_MODULE_RELAIS_16, 3, 2, 0, 0x4001, Enumerable.Repeat(ControlRelayValueV3.CONTROL_RELAY_PULSE, 16).ToList(), Enumerable.Range(0, 16).ToList());
                DriverLineTestData data = new DriverLineTestData(line, config.Parameters, () => { });
                data.SetRelayActive(1, true);
                data.ExecuteLine = true;

                List<byte> relayStop = PcConfigV3.TestControlLine(config.CentralSelected, false, line.PacketSingleRelay(1), 0).Data;
                List<byte> lineStart = PcConfigV3.TestControlLine(config.CentralSelected, true, line.Packet(0), 0).Data;
                // Waits at most 400 × 10 ms, about 4 s, for the serial queue to empty.
                for (int i = 0; i < 400 && config.Serial.PacketCount > 0; i++)
                    Thread.Sleep(10);
                lock (sent)
                    Assert.InRange(sent.FindIndex(d => d.SequenceEqual(relayStop)), 0, sent.FindIndex(d => d.SequenceEqual(lineStart)) - 1);
                Assert.True(data.CheckRelayActive(1));
            }
            finally
            {
                config.Serial.EncryptionFunction = null;
                config.Serial.DefaultDelay = 1;
                config.Serial.DefaultRetry = 3;
            }
        }
    }
}
