/*
 * Builds LCD panel frames through Packets.CreateIoPacket, always under GROUP_LCD_PANEL. Each frame
 * has the caller's destination and source, zero in the fifth argument, and a short data list. Key
 * and SetState expect CODE_LCD_ACKN back; Ack expects nothing.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public static class Lcd
    {
        /// <summary>
        /// code is the single data byte.
        /// </summary>
        public static SendValue Ack(byte destination, byte source, byte code)
        {
            List<byte> data = new List<byte>();
            data.Add(code);
            return new SendValue(Packets.CreateIoPacket((byte)ProtocolGroup.GROUP_LCD_PANEL, destination, source, (byte)LcdCodes.CODE_LCD_ACKN, 0, data), new List<byte>());
        }

        public static SendValue Key(byte destination, byte source, LcdKey key)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(key));
            return new SendValue(Packets.CreateIoPacket((byte)ProtocolGroup.GROUP_LCD_PANEL, destination, source, (byte)LcdCodes.CODE_LCD_KEY, 0, data), new List<byte>() { (byte)LcdCodes.CODE_LCD_ACKN });
        }
        
        /// <summary>
        /// Data is seven bytes: state, then service_test and in_out as 0 or 1, then zoneGroup and
        /// detector as two 7-bit bytes each, high first. For example, zoneGroup 200 gives 1 and 72.
        /// Values above 16383 lose their upper bits.
        /// </summary>
        public static SendValue SetState(byte destination, byte source, LcdSetState state, bool service_test, bool in_out, int zoneGroup, int detector)
        {
            List<byte> data = new List<byte>();
            data.Add(Convert.ToByte(state));            
            data.Add(Convert.ToByte(service_test));
            data.Add(Convert.ToByte(in_out));
            data.AddRange(Utils.SplitValue(zoneGroup));
            data.AddRange(Utils.SplitValue(detector));
            return new SendValue(Packets.CreateIoPacket((byte)ProtocolGroup.GROUP_LCD_PANEL, destination, source, (byte)LcdCodes.CODE_LCD_SET_STATE, 0, data), new List<byte>() { (byte)LcdCodes.CODE_LCD_ACKN });
        }
    }
}
