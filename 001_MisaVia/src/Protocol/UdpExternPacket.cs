/*
 * Wraps a byte array and shows fixed positions of it as display strings. Header fields come from
 * bytes 1 to 20. Body decodes the payload from byte 21 onward, using the code byte at index 12 to
 * pick the layout. Nothing is parsed in the constructor, so a short array fails only when a
 * property that needs a missing index is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MisaVia.Protocol
{
  public class UdpExternPacket
  {
    /// <summary>
    /// A list copy of the constructor's array; every property reads it by fixed index.
    /// </summary>
    List<byte> mData;

    public string Packet { get { return string.Format("{0}", mData[1]); } }
    public string Priority { get { return string.Format("{0}", mData[4]); } }
    /// <summary>
    /// Each of bytes 6 to 11 prints with at least two digits, so a byte of 7 shows as 07; they are
    /// joined as a/b/c d:e:f.
    /// </summary>
    public string Date { get { return string.Format("{0:00}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}",
                                          mData[6], mData[7],  mData[8],  mData[9], mData[10], mData[11]); } }
    /// <summary>
    /// Hex without padding: 0x10 prints as 0x10 and 28 as 0x1C. Body switches on this same byte.
    /// </summary>
    public string Code { get { return string.Format("0x{0:X}", mData[12]); } }
    public string SubCode { get { return string.Format("{0}", mData[13]); } }
    public string SubCode2 { get { return string.Format("{0}", mData[14]); } }
    public string Central { get { return string.Format("{0}", mData[15]); } }
    public string HeaderShort { get { return string.Format("{0}", mData[16]); } }
    /// <summary>
    /// Bytes 17 and 18 are combined by Utils.MergeValue; HeaderLong2 does the same with bytes 19
    /// and 20.
    /// </summary>
    public string HeaderLong { get { return string.Format("{0}", Utils.MergeValue(mData[17], mData[18])); } }
    public string HeaderLong2 { get { return string.Format("{0}", Utils.MergeValue(mData[19], mData[20])); } }

    public string Body
    {
      get
      {
        StringBuilder stringBuilder = new StringBuilder();
        // Any code not listed in the cases leaves the builder empty, so Body returns an empty
        // string.
        switch (mData[12])
        {
          case 0x10:
            // Each name is a fixed-width ASCII slice, so any padding bytes inside the width appear
            // in the text. This case reads bytes 21 to 186 and needs an array of at least 187
            // bytes.
            stringBuilder.AppendLine(string.Format("Centrale naam : {0}", Encoding.ASCII.GetString(mData.ToArray(), 21, 20)));
            stringBuilder.AppendLine(string.Format("Status omschrijving : {0}", Encoding.ASCII.GetString(mData.ToArray(), 41, 32)));
            stringBuilder.AppendLine(string.Format("Detector naam : {0}", Encoding.ASCII.GetString(mData.ToArray(), 73, 50)));
            stringBuilder.AppendLine(string.Format("Net naam : {0}", Encoding.ASCII.GetString(mData.ToArray(), 123, 32)));
            stringBuilder.Append(string.Format("Groep naam : {0}", Encoding.ASCII.GetString(mData.ToArray(), 155, 32)));
            break;
          case 0x12:
            // Starts like case 0x10, but the slices end at byte 91, so 92 bytes are enough.
            stringBuilder.AppendLine(string.Format("Centrale naam : {0}", Encoding.ASCII.GetString(mData.ToArray(), 21, 20)));
            stringBuilder.AppendLine(string.Format("Omschrijving : {0}", Encoding.ASCII.GetString(mData.ToArray(), 41, 19)));
            stringBuilder.Append(string.Format("Boodschap : {0}", Encoding.ASCII.GetString(mData.ToArray(), 60, 32)));
            break;
          case 24:
            stringBuilder.Append(string.Format("Switch : {0}", mData[21]));
            break;
          case 28:
            // Prints each byte from index 21 onward, separated by spaces, until one equals
            // PROTOCOL_EAM_EOD; that byte is not printed. If no such byte exists, the index runs
            // past the end and the list throws ArgumentOutOfRangeException.
            int index = 21;
            bool flag = false;
            StringBuilder builder = new StringBuilder();
            while (!flag)
            {
              if (mData[index] == ProtocolConstants.PROTOCOL_EAM_EOD) flag = true;
              else
              {
                builder.AppendFormat("{0} ", mData[index]);
                index++;
              }
            }
            stringBuilder.Append(string.Format("Detectors : {0}", builder.ToString()));
            break;
          case 34:
            stringBuilder.Append(string.Format("Status : {0}", mData[21]));
            break;
          case 36:
            String str = string.Empty;
            // Reads 126 pairs from bytes 21 to 272 and prints each as [a,b], so the array needs at
            // least 273 bytes.
            for (int i = 0; i < 126; i++)
              str += string.Format("[{0},{1}]", mData[21 + (i * 2)], mData[22 + (i * 2)]);
            stringBuilder.Append(string.Format("Waardes : {0}", str));
            break;
        }

        return stringBuilder.ToString();
      }
    }

    public UdpExternPacket(byte[] data)
    {
      mData = data.ToList();
    }
  }
}
