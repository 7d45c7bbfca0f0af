/*
 * Holds a periphery status plus main and sub version bytes. Packet writes them as three bytes: the
 * status enum through Convert.ToByte, then MainVersion, then SubVersion.
 */
using System;
using System.Collections.Generic;

namespace MisaVia.Protocol
{
    public class CpPeriphery
    {
        private AskPeripheryStatus Status { get; set; }
        public byte MainVersion { get; set; }
        public byte SubVersion { get; set; }

        public CpPeriphery(AskPeripheryStatus status, byte main, byte sub)
        {
            Status = status;
            MainVersion = main;
            SubVersion = sub;
        }

        public List<byte> Packet()
        {
            // Convert.ToByte throws OverflowException if the status enum's underlying value is
            // outside 0–255.
            return new List<byte>() { Convert.ToByte(Status), MainVersion, SubVersion };
        }
    }
}
