/*
 * Builds test-system packets through Packets.CreateTestSystemV2Packet, always from
 * TYPE_PC_BACKBONE with 0 in the two fixed positions, and returns each one as a SendValue with the
 * codes of acceptable replies. The methods fall into groups: common requests sent to a type and
 * address the caller gives, backbone requests sent to backbone address 1, and commands for the
 * TYPE_4_20_MA, TYPE_DIGITAL_IO and TYPE_ANALOG modules. A code number means something different
 * for each destination type. For example, 17 is the module list request on the backbone, the
 * outputs-on command for 4-20 mA, the status request for digital I/O and the last-value request
 * for analog. The caller supplies packetNumber, and nothing here increments it.
 */
namespace MisaVia.Protocol
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class TestMachineV2
    {
        #region Common

        public static SendValue AskPresent(TestSystemType destinationType, byte destinationAddress, byte packetNumber)
        {
            // AskPresent, AskSupplyStatus and AskSupplyStatusOverview each wait for their own code
            // plus one (5→6, 7→8, 9→10) or 2; SoftwareReset waits for 1 or 2 instead.
            return new SendValue(Packets.CreateTestSystemV2Packet(destinationType, (byte)destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 5, 0, packetNumber, new List<byte>()), new List<byte>()
            {
                6, 2
            });
        }

        public static SendValue SoftwareReset(TestSystemType destinationType, byte destinationAddress, byte packetNumber)
        {
            return new SendValue(Packets.CreateTestSystemV2Packet(destinationType, (byte)destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 4, 0, packetNumber, new List<byte>()), new List<byte>()
            {
                1, 2
            });
        }

        public static SendValue AskSupplyStatus(TestSystemType destinationType, byte destinationAddress, byte packetNumber)
        {
            return new SendValue(Packets.CreateTestSystemV2Packet(destinationType, (byte)destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 7, 0, packetNumber, new List<byte>()), new List<byte>()
            {
                8, 2
            });
        }

        public static SendValue AskSupplyStatusOverview(TestSystemType destinationType, byte destinationAddress, byte packetNumber)
        {
            return new SendValue(Packets.CreateTestSystemV2Packet(destinationType, (byte)destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 9, 0 , packetNumber, new List<byte>()), new List<byte>()
            {
                10, 2
            });
        }
        #endregion

        #region Backbone

        public static SendValue BackBone_AskModulesConnected(byte packetNumber, List<TestMachineModule> modules)
        {
            List<byte> body = new List<byte>();

            // The count is cast to byte, so it wraps past 255 modules, and a null list throws on
            // Count. Each module then adds group, type and address, so two modules give a 1 + 2×3
            // = 7-byte body.
            body.Add((byte)modules.Count);

            foreach (TestMachineModule module in modules)
            {
                body.Add(module.Group);
                body.Add((byte)module.Type);
                body.Add(module.Address);
            }

            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_PC_BACKBONE, 1, TestSystemType.TYPE_PC_BACKBONE, 0, 17, 0, packetNumber, body), new List<byte>()
            {
                18, 2
            });
        }

        public static SendValue BackBone_Embedded(byte packetNumber, TestSystemPort port, SendValue embedded)
        {
            // Copies the embedded packet's bytes so that trimming leaves embedded.Data unchanged;
            // the packet needs at least two bytes or RemoveAt throws ArgumentOutOfRangeException.
            List<byte> embBody = new List<byte>(embedded.Data);
            embBody.RemoveAt(0);                    //CODE
            embBody.RemoveAt(embBody.Count - 1);    //RESULT: STX not in test system v2!

            List<byte> embeddedBody = new List<byte>();
            // The port byte leads the body, so a 10-byte embedded packet gives 8 trimmed bytes
            // plus the port, a 9-byte body.
            embeddedBody.Add((byte)port);

            embeddedBody.AddRange(embBody);

            // The embedded request's ReplyCodes list is passed on as the same instance, so this
            // wrapper waits for the inner request's replies rather than a list of its own.
            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_PC_BACKBONE, 1, TestSystemType.TYPE_PC_BACKBONE, 0, 19, 0, packetNumber, embeddedBody), embedded.ReplyCodes);
        }

        #endregion

        #region 420 Module

        public static SendValue Module420_ManageOutputs(byte destinationAddress, byte packetNumber, bool on, bool out1, bool out2, bool out3, bool out4, bool out5,
                                                                     bool out6, bool out7, bool out8)
        {
            List<byte> body = new List<byte>();

            // GetByteNibblesFromBooleans encodes the eight flags in out1 to out8 order. The on
            // flag never enters the body and only picks the code, 17 for on and 18 for off.
            body.AddRange(Utils.GetByteNibblesFromBooleans(out1, out2, out3, out4, out5, out6, out7, out8));

            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_4_20_MA, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, (on ? (byte)17 : (byte)18),
                                                                                                              0, packetNumber, body), new List<byte>()
            {
                1, 2
            });
        }

        public static SendValue Module420_ManageOutPutsAll(byte destinationAddress, byte packetNumber, bool on)
        {
             // Switches all outputs with an empty body: code 19 for on, 20 for off.
             return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_4_20_MA, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, (on ? (byte)19 : (byte)20),
                                                                                                               0, packetNumber, new List<byte>()), new List<byte>()
            {
                1, 2
            });
        }

        public static SendValue Module420_UpdateValue(byte destinationAddress, byte packetNumber, bool out1, bool out2, bool out3, bool out4, bool out5,
                                                                     bool out6, bool out7, bool out8, double current)
        {
            List<byte> body = new List<byte>();

            body.AddRange(Utils.GetByteNibblesFromBooleans(out1, out2, out3, out4, out5, out6, out7, out8));
            // The body is the output flags followed by the current as encoded by
            // GetByteNibbleFromDouble; there is no on/off choice, and the code is fixed at 21.
            body.AddRange(Utils.GetByteNibbleFromDouble(current));

            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_4_20_MA, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 21, 0, packetNumber, body), new List<byte>()
            {
                1, 2
            });
        }

        #endregion

        #region Digital I/O module

        public static SendValue ModuleDigital_AskStatus(byte destinationAddress, byte packetNumber)
        {
            // Accepts five reply codes; 22 and 24 are also the answers awaited by
            // ModuleDigital_AskStatus230VAC and ModuleDigital_AskInputStatus.
            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_DIGITAL_IO, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 17, 0, packetNumber, new List<byte>()), new List<byte>()
            {
                2, 8, 22, 24, 29
            });
        }

        public static SendValue ModuleDigital_UpdateOutputs(byte destinationAddress, byte packetNumber, TestSystemDigitalOutputType output, bool out1, bool out2, bool out3, bool out4, bool out5,
                                                                                                  bool out6, bool out7, bool out8)
        {
            List<byte> body = new List<byte>();

            // The output type byte comes first, before the eight encoded flags;
            // ModuleDigital_ManageOutputs uses the same layout.
            body.Add((byte)output);
            body.AddRange(Utils.GetByteNibblesFromBooleans(out1, out2, out3, out4, out5, out6, out7, out8));

            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_DIGITAL_IO, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 18, 0, packetNumber, body), new List<byte>()
            {
                1, 2
            });
        }

        public static SendValue ModuleDigital_ManageOutputs(byte destinationAddress, byte packetNumber, TestSystemDigitalOutputType output, bool on, bool out1, bool out2, bool out3, bool out4, bool out5,
                                                                                                   bool out6, bool out7, bool out8)
        {
            List<byte> body = new List<byte>();

            body.Add((byte)output);
            body.AddRange(Utils.GetByteNibblesFromBooleans(out1, out2, out3, out4, out5, out6, out7, out8));

            // The on flag selects code 19 or 20 and is not sent in the body.
            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_DIGITAL_IO, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, (on ? (byte)19 : (byte)20), 0, packetNumber, body), new List<byte>()
            {
                1, 2
            });
        }

        public static SendValue ModuleDigital_AskStatus230VAC(byte destinationAddress, byte packetNumber)
        {
            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_DIGITAL_IO, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 21, 0, packetNumber, new List<byte>()), new List<byte>()
            {
                2, 22
            });
        }

        public static SendValue ModuleDigital_AskInputStatus(byte destinationAddress, byte packetNumber)
        {
            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_DIGITAL_IO, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 23, 0, packetNumber, new List<byte>()), new List<byte>()
            {
                2, 24
            });
        }

        public static SendValue ModuleDigital_UpdateInputRefValue(byte destinationAddress, byte packetNumber, int input, double voltage)
        {
            List<byte> body = new List<byte>();

            // The input number and the voltage each go through a nibble encoder and are appended
            // in that order; unlike the analog methods, the input is not lowered by one.
            body.AddRange(Utils.SplitNibbles(input));
            body.AddRange(Utils.GetByteNibbleFromDouble(voltage));

            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_DIGITAL_IO, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 25, 0, packetNumber, body), new List<byte>()
            {
                1, 2
            });
        }

        public static SendValue ModuleDigital_UpdateInputRefStatus(byte destinationAddress, byte packetNumber, bool in1, bool in2, bool in3, bool in4, bool in5,
                                                                                                  bool in6, bool in7, bool in8)
        {
            List<byte> body = new List<byte>();

            body.AddRange(Utils.GetByteNibblesFromBooleans(in1, in2, in3, in4, in5, in6, in7, in8));

            // Uses the same flag encoding as the output commands, applied to eight inputs, under
            // code 26.
            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_DIGITAL_IO, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 26, 0, packetNumber, body), new List<byte>()
            {
                1, 2
            });
        }

        public static SendValue ModuleDigital_ManageRefInput(byte destinationAddress, byte packetNumber, bool on, byte input)
        {
            List<byte> body = new List<byte>();

            // The input byte goes out as given, unlike the analog methods, which subtract one; on
            // picks code 27 and off picks 28.
            body.Add(input);

            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_DIGITAL_IO, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, (on ? (byte)27 : (byte)28), 0, packetNumber, body), new List<byte>()
            {
                1, 2
            });
        }

        #endregion

        #region Analog input module

        public static SendValue ModuleAnalog_AskLastValue(byte destinationAddress, byte packetNumber, byte input)
        {
            List<byte> body = new List<byte>();

            // Callers count inputs from 1 and the body counts from 0: input 1 is sent as 0, and
            // input 0 wraps to 255 in the default unchecked context.
            body.Add((byte)(input - 1));

            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_ANALOG, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 17, 0, packetNumber, body), new List<byte>()
            {
                18, 2
            });
        }

        public static SendValue ModuleAnalog_AskLastValueRange(byte destinationAddress, byte packetNumber, List<int> input)
        {
            // An empty input list leaves the mask at 0, which is still sent.
            int to_ask = 0;
            List<byte> body = new List<byte>();

            foreach (int inputIndex in input)
            {
                // Each 1-based index is lowered by one before SetBit, so inputs {1, 3} set
                // positions 0 and 2 of one int; SplitIntNibbles then encodes the whole mask.
                to_ask = Utils.SetBit(to_ask, inputIndex - 1, true);
            }

            body.AddRange(Utils.SplitIntNibbles(to_ask));

            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_ANALOG, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 19, 0, packetNumber, body), new List<byte>()
            {
                20, 2
            });
        }

        public static SendValue ModuleAnalog_SetSense(byte destinationAddress, byte packetNumber, byte senseNumber, bool sense1, bool sense2)
        {
            List<byte> body = new List<byte>();

            // The sense number is sent 0-based like the input in ModuleAnalog_AskLastValue, and
            // the two flags follow as 0 or 1, three bytes in all. Only code 1 is awaited, without
            // the 2 that the other requests here accept.
            body.Add((byte)(senseNumber - 1));
            body.Add(Convert.ToByte(sense1));
            body.Add(Convert.ToByte(sense2));

            return new SendValue(Packets.CreateTestSystemV2Packet(TestSystemType.TYPE_ANALOG, destinationAddress, TestSystemType.TYPE_PC_BACKBONE, 0, 21, 0, packetNumber, body), new List<byte>()
            {
                1
            });
        }
        #endregion
    }
}
