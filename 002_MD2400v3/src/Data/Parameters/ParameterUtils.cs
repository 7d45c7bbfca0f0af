using System;
using System.Collections.Generic;
using System.Linq;

using MisaVia;
using MisaVia.Protocol;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// The sections of a partial upload. Each Partial* compares one section of the current
    /// parameters with PcConfig.ParametersDownload (the set last exchanged with the panel) and
    /// gives, when they differ, the parameter code, the data length (2 bytes) and the section's
    /// data as a full upload sends it; else nothing.
    /// </summary>
    public static class ParameterUtils
    {
        #region Functions
        public static IEnumerable<byte> PartialGeneral()
        {
            return Partial(PcConfigParameterV3.GENERAL, p => p.General.Packet());
        }

        public static IEnumerable<byte> PartialPeriphery()
        {
            return Partial(PcConfigParameterV3.PERIPHERY, p => p.General.PacketPeriphery().SelectMany(b => b).ToList());
        }

        public static IEnumerable<byte> PartialZone()
        {
            return Partial(PcConfigParameterV3.ZONE, p => p.PacketZone());
        }

        public static IEnumerable<byte> PartialGroup()
        {
            return Partial(PcConfigParameterV3.GROUP, p => p.PacketGroup().SelectMany(b => b).ToList());
        }

        public static IEnumerable<byte> PartialLevel()
        {
            return Partial(PcConfigParameterV3.DETECTOR_LEVEL, p => p.PacketDetectorLevel());
        }

        public static IEnumerable<byte> PartialToken()
        {
            return Partial(PcConfigParameterV3.TOKEN, p => p.Token.Packet());
        }

        public static IEnumerable<byte> PartialEspaMessages()
        {
            return Partial(PcConfigParameterV3.ESPA_MESSAGES, p => p.General.PacketEspaGroup().SelectMany(b => b).ToList());
        }

        public static IEnumerable<byte> PartialControlLine()
        {
            return Partial(PcConfigParameterV3.CONTROL_LINE, p => p.PacketControlLines().SelectMany(b => b).ToList());
        }

        public static IEnumerable<byte> PartialDetector()
        {
            return Partial(PcConfigParameterV3.DETECTOR, p => p.PacketDetectors().SelectMany(b => b).ToList());
        }

        public static IEnumerable<byte> PartialDetectorNVM()
        {
            return Partial(PcConfigParameterV3.DETECTOR_NVM, p => p.PacketDetectorNVMs().SelectMany(b => b).ToList());
        }

        /// <summary>
        /// Blob.Packet stamps LastSend with the time, so the compared copy keeps its own; the
        /// current one keeps the new time only when it is sent.
        /// </summary>
        public static IEnumerable<byte> PartialBlob()
        {
            Parameters current = Singleton<PcConfig>.Instance.Parameters;
            DateTime? lastSend = current.Blob.LastSend;
            List<byte> data = Partial(PcConfigParameterV3.BLOB, p =>
            {
                DateTime? last = p.Blob.LastSend;
                List<byte> packet = p.Blob.Packet();
                if (p != current)
                    p.Blob.LastSend = last;
                return packet;
            });
            if (data.Count == 0)
                current.Blob.LastSend = lastSend;
            return data;
        }

        private static List<byte> Partial(PcConfigParameterV3 code, Func<Parameters, List<byte>> section)
        {
            List<byte> data = section(Singleton<PcConfig>.Instance.Parameters);
            Parameters download = Singleton<PcConfig>.Instance.ParametersDownload;
            var result = new List<byte>();
            if (download == null || !data.SequenceEqual(section(download)))
            {
                result.Add((byte)code);
                result.AddRange(Utils.SplitValue(data.Count));
                result.AddRange(data);
            }
            return result;
        }
        #endregion
    }
}
