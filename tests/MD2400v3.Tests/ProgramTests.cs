/*
 * Tests that sub-program settings survive the frames their windows exchange with the modules.
 * Cloud settings are packed into an EAM parameter frame and parsed back. A Renbelia IO reply is
 * decoded and then re-encoded by PcConfigV2.SendRenbelia with the same group, code and body.
 * UIConfig.CheckPacket accepts an acknowledgement whose subcode equals each request's code. Cloud
 * parameters loaded from a file keep its path once handed to CloudConfig.
 */
using System.Collections.Generic;
using System.IO;
using MD2400v3.ProgramCloud;
using MD2400v3.ProgramCloud.Data.Parameters;
using MD2400v3.ProgramUI;
using MD2400v3.Utilities;
using MD2400v3.ProgramRenbelia.Data.Parameters;
using MisaVia.Protocol;
using Xunit;

namespace MD2400v3.Tests
{
    /// <summary>
    /// The sub-programs' module settings as their windows send and receive them.
    /// </summary>
    public class ProgramTests
    {
        [Fact]
        public void CloudSettingsComeBackThroughTheModuleReply()
        {
            // Each field gets its own recognisable value so that a dropped or swapped field shows
            // up in the comparison below.
            ParametersCloud sent = new ParametersCloud { SSH = true, DHCP = false, DnsAutomatic = true, Ping = true, NetworkTimeoutEnable = true, Address = 7, TimeOut = 30, NetworkTimeOut = 12, IpAddress = "192.168.1.20", Netmask = "255.255.255.0", Gateway = "192.168.1.1", Dns1 = "8.8.8.8", Dns2 = "8.8.4.4", Speed = EthernetSpeed.SPEED_100MB };

            // The frame as the cloud module answers WindowCloudMain's request, carrying the settings body.
            List<byte> frame = Packets.CreateEamPacketUnlimited(1, 0x00, Terminal.Cloud, 0, 0, CommandType.Parameter, 0, 0, 0, 0, 0, 0, sent.Packet());
            // The body is ASCII text that quotes every value, so the boolean Ping appears as the
            // string "true".
            Assert.Contains("\"ping\":\"true\"", System.Text.Encoding.ASCII.GetString(sent.Packet().ToArray()));
            // Parsing the built frame back checks that EamPacket reads the terminal and command
            // code from the positions where CreateEamPacketUnlimited placed them.
            EamPacket packet = new EamPacket(frame);
            Assert.Equal(Terminal.Cloud, packet.Source);
            Assert.Equal(CommandType.Parameter, packet.Code);
            ParametersCloud received = new ParametersCloud(packet.Body);

            // Both sides are packed into object arrays so that one assertion covers all fourteen
            // fields in declaration order.
            Assert.Equal(new object[] { true, false, true, true, true, 7, 30, 12, "192.168.1.20", "255.255.255.0", "192.168.1.1", "8.8.8.8", "8.8.4.4", EthernetSpeed.SPEED_100MB },
                new object[] { received.SSH, received.DHCP, received.DnsAutomatic, received.Ping, received.NetworkTimeoutEnable, received.Address, received.TimeOut, received.NetworkTimeOut, received.IpAddress, received.Netmask, received.Gateway, received.Dns1, received.Dns2, received.Speed });
        }

        [Fact]
        public void RenbeliaReplyGoesOutAgainWithSameCyclicTime()
        {
            // The module's reply to PcConfigV2.AskRenbelia: group 0x55, code 0x2A, body hour, minute, repeat.
            IoPacket reply = new IoPacket(Packets.CreateIoPacket(0x55, 0x00, 5, 0x2A, 0, new List<byte> { 6, 45, 12 }));
            // ParametersRenbelia reads the three body bytes in order as hour, minute and repeat,
            // so 6, 45, 12 becomes 06:45 repeating 12.
            ParametersRenbelia parameters = new ParametersRenbelia(reply.Body);
            Assert.Equal(new[] { 6, 45, 12 }, new[] { parameters.CyclicHour, parameters.CyclicMinute, parameters.CyclicRepeat });

            // Sending back to destination 5 must rebuild the reply's group and code, so a window
            // can write back unchanged what it read.
            SendValue send = PcConfigV2.SendRenbelia(5, parameters.Packet());
            IoPacket sent = new IoPacket(send.Data);
            Assert.Equal(new object[] { (byte)0x55, (byte)5, (byte)0x2A }, new object[] { sent.Group, sent.Destination, sent.Code });
            Assert.Equal(new List<byte> { 6, 45, 12 }, sent.Body);
        }

        [Fact]
        public void UIModuleAcknowledgementAnswersEachRequest()
        {
            // Heartbeat, upload header, upload block and logbook count, each with the acknowledgement
            // subcode its window handles (WindowUIMain, WindowUIUpload, WindowUILogbook).
            foreach (var (request, handled) in new[] { (EamConfig.AskOk(1, new List<byte>()), 0x03), (EamConfig.SetParams(2, 1), 0x09), (EamConfig.Params(3, new List<byte> { 5 }), 0x08), (EamConfig.AskLogItem(4), 0x2E) })
            {
                // A request's own code is the value the module echoes as the acknowledgement
                // subcode.
                Assert.Equal(handled, new EamPacket(request.Data).Code);
                // The ACK frame carries the handled code in the field after the command code and
                // has a two-byte body.
                List<byte> ack = Packets.CreateEamPacketUnlimited(9, 0, 0, 0, 0, (byte)EamCode.CODE_EAM_ACK, (byte)handled, 0, 0, 0, 0, 0, new List<byte> { 0, 3 });
                // CheckPacket must pair each acknowledgement with the request whose code it
                // echoes.
                Assert.True(UIConfig.Instance.CheckPacket(ack, request));
            }
        }

        [Fact]
        public void CloudParametersOpenedFromFileKeepTheirName()
        {
            // GetTempFileName creates an empty file, which SaveObjectToFile then overwrites.
            string path = Path.GetTempFileName();
            FileUtilities.SaveObjectToFile(path, new ParametersCloud());
            Assert.True(FileUtilities.GetObjectFromFile(path, out ParametersCloud opened));
            // The file is deleted before the assertion, so FileName must have been stored from the
            // path passed here and not re-read from disk.
            CloudConfig.Instance.SetParameters(opened, true, path);
            File.Delete(path);
            Assert.Equal(path, CloudConfig.Instance.Parameters.FileName);
        }
    }
}
