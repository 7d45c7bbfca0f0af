/*
 * Exercises the panel-protocol library through its public calls: frame building and checksums, and
 * the receive ring buffer's split into packets, CRC errors and stray bytes. It also covers the
 * send queue's reply matching, retries and scrambling, a serial port failure, the detector
 * catalogue, the module list and the bit helpers. Tests with background sending or events poll
 * through WaitFor and lock the shared lists, because the callbacks arrive on other threads. The
 * catalogue tests call PcConfig.Instance.Init first, and the culture test changes the thread
 * culture only inside try/finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MisaVia;
using MisaVia.Detector;
using MisaVia.Internal;
using MisaVia.Protocol;
using Xunit;

namespace MD2400v3.Tests
{
    /// <summary>
    /// The panel-protocol library: framing, receive buffer, send queue, serial port, EAM and IO frames, helpers.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Polls up to 400 times with a 10 ms pause between checks, about 4 seconds, then evaluates
        /// the condition once more so that a condition met during the last pause still passes.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 400 && !condition(); i++)
                Thread.Sleep(10);
            return condition();
        }

        [Fact]
        public void CommandFrameHasHeaderBodyChecksumAndStop()
        {
            SendValue value = PcConfigV3.AskCentralId(3, 2, 7);
            List<byte> frame = value.Data;

            // The arguments 3, 2 and 7 show up at positions 2, 6 and 7, after the start byte, and
            // the stop byte closes the frame.
            Assert.Equal(new byte[] { ProtocolConstants.PROTOCOL_START, 85, 3, 0, 48, 0, 2, 7 }, frame.Take(8));
            Assert.Equal(ProtocolConstants.PROTOCOL_STOP, frame.Last());
            // The accepted reply code is 49, which differs from the code 48 sent at position 4.
            Assert.Equal(new List<byte> { 49 }, value.ReplyCodes);
            Assert.True(Packets.CheckCheckSum(frame));

            List<byte> changed = new List<byte>(frame);
            // Flipping a single bit of the byte at position 6 must make the checksum fail.
            changed[6] ^= 0x01;
            Assert.False(Packets.CheckCheckSum(changed));
        }

        [Fact]
        public void RingBufferCutsStreamIntoPacketCrcErrorAndRogue()
        {
            // A 1024-byte buffer whose frames start with 0xE0 and end with 0xE1, matching the
            // frames that CreateIoPacket builds here.
            ProtocolRingBuffer buffer = new ProtocolRingBuffer(1024, 0xE0, 0xE1, false);
            List<List<byte>> packets = new List<List<byte>>();
            List<List<byte>> crcErrors = new List<List<byte>>();
            List<byte> rogue = new List<byte>();
            buffer.Packet += (s, p) => packets.Add(new List<byte>(p));
            buffer.CrcError += (s, p) => crcErrors.Add(new List<byte>(p));
            buffer.Rogue += (s, b) => rogue.Add(b);

            List<byte> good = Packets.CreateIoPacket(85, 1, 0, 48, 0, new List<byte> { 1, 2 });
            List<byte> bad = Packets.CreateIoPacket(85, 1, 0, 49, 0, new List<byte> { 3 });
            // Flips a bit in the byte just before the final one, so the frame still closes but
            // fails its check.
            bad[bad.Count - 2] ^= 0x01;

            // The two bytes that come before any frame start are reported to Rogue one at a time,
            // and nothing is reported until Check runs.
            foreach (byte b in new byte[] { 0x11, 0x22 }.Concat(good).Concat(bad))
                buffer.Write(b);
            buffer.Check();

            Assert.Equal(new List<byte> { 0x11, 0x22 }, rogue);
            Assert.Equal(good, Assert.Single(packets));
            Assert.Equal(bad, Assert.Single(crcErrors));
        }

        [Fact]
        public void SendQueueDequeuesOnReplyAndTimesOutAfterRetries()
        {
            List<List<byte>> sent = new List<List<byte>>();
            List<List<byte>> timedOut = new List<List<byte>>();
            PacketManager manager = new PacketManager(d => { lock (sent) sent.Add(new List<byte>(d)); });
            manager.TimeOutCallBack += (s, callback, data) => { lock (timedOut) timedOut.Add(data); };
            // A reply matches when its IoPacket code is in the queued frame's ReplyCodes.
            Func<List<byte>, SendValue, bool> check = (reply, value) => value.ReplyCodes.Contains(new IoPacket(reply).Code);

            SendValue answered = PcConfigV3.AskCentralId(1, 2, 0);
            manager.AddPacket(answered, 5, 3, null, null, null);
            Assert.True(WaitFor(() => { lock (sent) return sent.Count == 1; }));
            // Code 48 is not among the reply codes {49}, so the frame stays queued.
            manager.CheckReply(check, Packets.CreateIoPacket(85, 0, 1, 48, 0, new List<byte>()));
            Assert.Equal(1, manager.GetPacketCount());
            manager.CheckReply(check, Packets.CreateIoPacket(85, 0, 1, 49, 0, new List<byte>()));
            Assert.Equal(0, manager.GetPacketCount());

            SendValue unanswered = PcConfigV3.AskCentralId(2, 2, 0);
            // With 2 as the third argument, the frame is sent exactly twice before the time-out
            // callback receives it and the queue empties.
            manager.AddPacket(unanswered, 0, 2, null, null, null);
            Assert.True(WaitFor(() => { lock (timedOut) return timedOut.Count == 1; }));
            lock (sent)
                Assert.Equal(2, sent.Count(d => d.SequenceEqual(unanswered.Data)));
            Assert.Equal(unanswered.Data, timedOut[0]);
            Assert.Equal(0, manager.GetPacketCount());
        }

        [Fact]
        public void RetriedFrameGoesOutScrambledOnceEachTime()
        {
            List<List<byte>> sent = new List<List<byte>>();
            bool timedOut = false;
            PacketManager manager = new PacketManager(d => { lock (sent) sent.Add(new List<byte>(d)); });
            manager.TimeOutCallBack += (s, callback, data) => timedOut = true;
            // The XOR scrambler WindowMain installs; the window cannot load under Mono.
            Action<List<byte>> scramble = d => { for (int i = 6; i < d.Count - 2; i++) d[i] ^= 0x5A; };

            SendValue value = PcConfigV3.TestControlLine(1, true, new List<byte> { 1, 2, 3 }, 0);
            List<byte> plain = new List<byte>(value.Data);
            List<byte> scrambled = new List<byte>(plain);
            scramble(scrambled);
            // Each of the three sends must equal the plain frame scrambled once, and value.Data
            // must stay plain. If the XOR scrambler were applied cumulatively, the second send
            // would come out plain again.
            manager.AddPacket(value, 0, 3, null, null, scramble);
            Assert.True(WaitFor(() => timedOut));
            lock (sent)
                Assert.Equal(new[] { scrambled, scrambled, scrambled }, sent);
            Assert.Equal(plain, value.Data);
        }

        [Fact]
        public void OpeningMissingPortFailsAndRaisesPortError()
        {
            // A plain SynchronizationContext posts its work to the thread pool, so PortError
            // arrives asynchronously and must be awaited.
            SerialProtocol serial = new SerialProtocol(new SynchronizationContext(), (p, v) => true);
            SerialProtocolEventArgs error = null;
            serial.PortError += (s, e) => error = e;

            // Open returns false immediately, and the error event follows later.
            Assert.False(serial.Open("/dev/no-such-port-md2400", 115200));
            Assert.True(WaitFor(() => error != null));
            Assert.Equal(SerialProtocolEventArgs.SerialProtocolState.SERIAL_EXCEPTION, error.State);
        }

        [Fact]
        public void CatalogueGivesTypeClassAndNameByCulture()
        {
            PcConfig.Instance.Init();
            // 0x1400 maps to exactly one S90Optical, and the unknown code 0x7FFF still yields one
            // entry, of type Other.
            DetectorType type = Assert.Single(PcConfig.Instance.GetDetectorType(0x1400));
            Assert.IsType<S90Optical>(type);
            Assert.IsType<Other>(Assert.Single(PcConfig.Instance.GetDetectorType(0x7FFF)));

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // LCIDs 1033, 1036 and 1043 are English (United States), French (France) and Dutch
                // (Netherlands); Name follows the current thread culture.
                foreach (var (lcid, name) in new[] { (1033, "[S90] Optical"), (1036, "[S90] Optique"), (1043, "[S90] Optisch") })
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(lcid);
                    Assert.Equal(name, type.Name);
                }
            }
            finally
            {
                // Restores the culture so that later tests on this thread are not affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ModuleListGivesUnitsUnderTheKindsTheMenusLookFor()
        {
            PcConfig.Instance.Init();
            Parameters parameters = new Parameters();
            parameters.Detectors.Add(new Detector(1, 1) { Type = new XpOutputUnit() });
            parameters.Detectors.Add(new Detector(1, 2) { Type = new XpIoUnit() });
            parameters.Detectors.Add(new Detector(1, 3) { Type = new XpLoopPowBeacon() });

            // Only zone 1 is kept. The expected kinds come in insertion order, with Address equal
            // to the second argument of each Detector constructor.
            List<ModuleGui> modules = parameters.GetModules().FindAll(m => m.Zone == 1);
            Assert.Equal(new[] { (ControlModuleV3.CONTROL_MODULE_OUTPUT, 1), (ControlModuleV3.CONTROL_MODULE_IO, 2), (ControlModuleV3.CONTROL_MODULE_LOOP_POWERED_BEACON, 3) }, modules.Select(m => (m.Module, m.Address)));
        }

        [Fact]
        public void EamAndIoFramesReadBack()
        {
            SendValue askParams = EamConfig.AskParams(9);
            EamPacket eam = new EamPacket(askParams.Data);
            Assert.Equal(9, eam.Packet);
            Assert.Equal((byte)EamCode.CODE_EAM_ASK_PARAMS, eam.Code);
            Assert.True(Packets.CheckCheckSum(askParams.Data));

            List<byte> body = new List<byte> { 5, 6, 7 };
            // The values 300 and 5000 read back as HeaderLong and HeaderLong2, 6 reads back as
            // Central, and the three-byte body survives unchanged.
            EamPacket padded = new EamPacket(Packets.CreateEamPacket(4, 1, 2, 3, 0, 0x22, 1, 2, 6, 8, 300, 5000, body));
            Assert.Equal(body, padded.Body);
            Assert.Equal(300, padded.HeaderLong);
            Assert.Equal(5000, padded.HeaderLong2);
            Assert.Equal(6, padded.Central);
            // A body byte equal to the 210 end marker stays in the body.
            List<byte> markerValue = new List<byte> { 210, 7 };
            Assert.Equal(markerValue, new EamPacket(Packets.CreateEamPacket(4, 1, 2, 3, 0, 0x22, 1, 2, 6, 8, 300, 5000, markerValue)).Body);

            IoPacket io = new IoPacket(Lcd.SetState(4, 0x3F, LcdSetState.SET_STATE_ZONE, true, false, 200, 0).Data);
            Assert.Equal((byte)ProtocolGroup.GROUP_LCD_PANEL, io.Group);
            Assert.Equal(4, io.Destination);
            Assert.Equal(0x3F, io.Source);
            Assert.Equal((byte)LcdCodes.CODE_LCD_SET_STATE, io.Code);
            // The value 200 is above 0x7F, so it is read back by merging body bytes 3 and 4.
            Assert.Equal(200, Utils.MergeValue(io.Body[3], io.Body[4]));
        }

        [Fact]
        public void BitNibbleAndSevenBitHelpersRoundTrip()
        {
            Assert.True(Utils.CheckBit(Utils.SetBit(0, 5, true), 5));
            // Clearing bit 0 of 0x21 leaves 0x20.
            Assert.Equal(0x20, Utils.SetBit(0x21, 0, false));

            // An int splits into eight nibbles and a short into four, and each set must merge back
            // to the original value.
            List<byte> nibbles = Utils.SplitIntNibbles(0x12345678);
            Assert.Equal(0x12345678, Utils.MergeNibblesToInt(nibbles[0], nibbles[1], nibbles[2], nibbles[3], nibbles[4], nibbles[5], nibbles[6], nibbles[7]));
            List<byte> shortNibbles = Utils.SplitShortToNibbles(0xBEEF);
            Assert.Equal(0xBEEF, Utils.MergeNibblesToShort(shortNibbles[0], shortNibbles[1], shortNibbles[2], shortNibbles[3]));

            List<byte> split = Utils.SplitValue(12345);
            // Every part stays below 0x80, so two parts carry 14 bits, and 12345 fits below 16384.
            Assert.All(split, b => Assert.True(b < 0x80));
            Assert.Equal(12345, Utils.MergeValue(split[0], split[1]));
        }
    }
}
