/*
 * Helpers for moving numbers and text in and out of protocol bytes. Numbers travel as 4-bit
 * nibbles or 7-bit bytes. Each Split method has an Inverse twin: the plain form puts the most
 * significant part first and the Inverse form the least significant first, and the Merge methods
 * rebuild values from the plain order. Text goes through ISO-8859-1 with a byte substitution
 * table, or through ASCII, at a fixed size. CloneObject makes a deep copy by a BinaryFormatter
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MisaVia.Protocol;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MisaVia
{
    public static class Utils
    {
        /// <summary>
        /// Reading maps key to value and writing maps value back to key. The values are distinct,
        /// so the reverse lookup yields one key per value.
        /// </summary>
        public static Dictionary<byte,byte> DictionarySA = new Dictionary<byte, byte>()
        {
            {1,225},
            {2,224},            
            {3,228},
            {4,226},
            {5,233},
            {6,232},
            {7,235},
            {8,234},
            {9,237},
            {10,236},
            {11,239},
            {12,238},
            {13,243},
            {14,242},
            {15,246},
            {16,244},
            {17,250},
            {18,249},
            {19,252},
            {20,251},
            {21,231},
            {22,223},
            {23,13},
            {24,10}
        };

        /// <summary>
        /// For example, value 5 with place 2 gives true, and with place 1 gives false.
        /// </summary>
        public static bool CheckBit(this int value, int place)
        {
            return (value & (1 << place)) != 0;
        }

        /// <summary>
        /// Inputs are not masked, so each must already be 0–15; 0x0A and 0x03 give 0xA3.
        /// </summary>
        public static int MergeNibbles(byte nibble_msb, byte nibble_lsb)
        {
            return (0 | (nibble_lsb) | (nibble_msb << 4));
        }

        /// <summary>
        /// Reverse of SplitIntNibbles: each argument keeps its low 4 bits, and high lands in bits
        /// 28–31.
        /// </summary>
        public static int MergeNibblesToInt(byte high, byte highmid, byte midhigh, byte midtohigh, byte midtolow, byte midlow, byte lowmid, byte low)
        {
            return (0 | ((high & 0x0F) << 28) | ((highmid & 0x0F) << 24) | ((midhigh & 0x0F) << 20) | ((midtohigh & 0x0F) << 16) | ((midtolow & 0x0F) << 12) | ((midlow & 0x0F) << 8) | ((lowmid & 0x0F) << 4) | (low & 0x0F));
        }
        /// <summary>
        /// Reverse of SplitShortToNibbles, for a 16-bit value.
        /// </summary>
        public static int MergeNibblesToShort(byte high, byte midldlehigh, byte middlelow, byte low)
        {
            return 0 | ((high & 0x0F) << 12) | ((midldlehigh & 0x0F) << 8) | ((middlelow & 0x0F) << 4) | (low & 0x0F);
        }

        /// <summary>
        /// Adds a fifth nibble at bits 16–19 above the 16-bit value.
        /// </summary>
        public static int MergeNibblesToShortAndSingleByte(byte single, byte high, byte midldlehigh, byte middlelow, byte low)
        {
            return 0 | ((single & 0x0F) << 16) | ((high & 0x0F) << 12) | ((midldlehigh & 0x0F) << 8) | ((middlelow & 0x0F) << 4) | (low & 0x0F);
        }

        /// <summary>
        /// Reverse of SplitValue: 1 and 72 give 200. ls_byte is not masked, so it must be below
        /// 128.
        /// </summary>
        public static int MergeValue(byte ms_byte, byte ls_byte)
        {
            return 0 | ls_byte | ((ms_byte << 7));
        }

        /// <summary>
        /// Returns the changed value; the caller's int is not modified, so the result must be used.
        /// </summary>
        public static int SetBit(this int value, int place, bool active)
        {
            if (active)
            {
                value = value | (1 << place);
            }
            else
            {
                value = value & ~(1 << place);
            }

            return value;
        }

        /// <summary>
        /// Expects 16 nibbles, most significant first, which are paired into 8 bytes. The list is
        /// reversed because BitConverter reads in host byte order, which gives the right double on
        /// a little-endian host. Any other count leaves the list empty, and BitConverter throws.
        /// </summary>
        public static double GetDoubleFromByteNibble(List<byte> data)
        {
            List<byte> newlist = new List<byte>();

            if (data.Count == 16)
            {
                for (int i = 0; i < 8; i++)
                {
                    newlist.Add((byte)MergeNibbles((byte)data[i * 2], (byte)data[(i * 2) + 1]));
                }
            }

            newlist.Reverse();

            return BitConverter.ToDouble(newlist.ToArray(), 0);
        }

        /// <summary>
        /// Substitutes in place, so the caller's list is changed too.
        /// </summary>
        public static string GetStringFromByteListSA(List<byte> data)
        {            
            for (int i = 0; i < data.Count; i++)
            {
                if (DictionarySA.ContainsKey(data[i]))
                {
                    data[i] = DictionarySA[data[i]];
                }
            }

            // 28591 is ISO-8859-1, which maps each byte to the code point of the same number.
            return Encoding.GetEncoding(28591).GetString(data.ToArray()).Trim(ProtocolConstants.TRIMCHARS);
        }

        /// <summary>
        /// The output is exactly size bytes: longer strings are cut and shorter ones padded with
        /// fill. Encoding.ASCII turns non-ASCII characters into '?'.
        /// </summary>
        public static List<byte> GetByteListFromString(string str, int size, byte fill = 0x00)
        {
            List<byte> data = new List<byte>();
            byte[] temp = Encoding.ASCII.GetBytes(str);
            for (int i = 0; i < size; i++)
            {
                data.Add(i < temp.Length ? temp[i] : fill);
            }
            return data;
        }

        /// <summary>
        /// Same sizing as GetByteListFromString; each byte found among the table values is replaced
        /// by its key through a linear scan.
        /// </summary>
        public static List<byte> GetByteListFromStringSA(string str, int size, byte fill = 0x00)
        {
            List<byte> data = new List<byte>();
            byte[] temp = Encoding.GetEncoding(28591).GetBytes(str);

            for (int i = 0; i < size; i++)
            {
                data.Add(i < temp.Length ? DictionarySA.ContainsValue(temp[i]) ? DictionarySA.FirstOrDefault(k => k.Value == temp[i]).Key : temp[i] : fill);
            }

            return data;
        }

        /// <summary>
        /// b1 is bit 0 and b8 is bit 7; b1 and b8 alone give 0x81, returned as 8 then 1.
        /// </summary>
        public static List<byte> GetByteNibblesFromBooleans(bool b1, bool b2, bool b3, bool b4, bool b5, bool b6, bool b7, bool b8)
        {            
            return SplitNibbles(SetBit(SetBit(SetBit(SetBit(SetBit(SetBit(SetBit(SetBit(0, 0, b1), 1, b2), 2, b3), 3, b4), 4, b5), 5, b6), 6, b7), 7, b8));
        }

        /// <summary>
        /// Reverse of GetDoubleFromByteNibble: the 8 bytes are reversed to most significant first
        /// on a little-endian host, then split into 16 nibbles.
        /// </summary>
        public static List<byte> GetByteNibbleFromDouble(double value)
        {
            List<byte> data = new List<byte>();
            List<byte> bytes = BitConverter.GetBytes(value).ToList();
            bytes.Reverse();
            foreach (byte b in bytes)
            {
                data.AddRange(SplitNibbles(b));
            }
            return data;
        }

        /// <summary>
        /// Eight nibbles, most significant first; 0x12345678 gives 1 through 8.
        /// </summary>
        public static List<byte> SplitIntNibbles(int value)
        {
            return new List<byte>() { (byte)((value >> 28) & (0x0F)), (byte)((value >> 24) & (0x0F)), (byte)((value >> 20) & (0x0F)), (byte)((value >> 16) & (0x0F)), (byte)((value >> 12) & (0x0F)), (byte)((value >> 8) & 0x0F), (byte)((value >> 4) & 0x0F), (byte)(value & 0x0F) };
        }

        public static List<byte> SplitIntNibblesInverse(int value)
        {
            return new List<byte>() { (byte)(value & 0x0F), (byte)((value >> 4) & 0x0F), (byte)((value >> 8) & 0x0F), (byte)((value >> 12) & 0x0F), (byte)((value >> 16) & 0x0F), (byte)((value >> 20) & 0x0F), (byte)((value >> 24) & 0x0F), (byte)((value >> 28) & 0x0F) };
        }

        /// <summary>
        /// 0x1234 gives 1, 2, 3, 4; the Inverse form gives 4, 3, 2, 1.
        /// </summary>
        public static List<byte> SplitShortToNibbles(int value)
        {
            return new List<byte>() { (byte)((value >> 12) & (0x0F)), (byte)((value >> 8) & 0x0F), (byte)((value >> 4) & 0x0F), (byte)(value & 0x0F) };
        }

        public static List<byte> SplitShortToNibblesInverse(int value)
        {
            return new List<byte>() { (byte)(value & 0x0F), (byte)((value >> 4) & 0x0F), (byte)((value >> 8) & 0x0F), (byte)((value >> 12) & 0x0F) };
        }

        /// <summary>
        /// Only the low 8 bits of value are kept.
        /// </summary>
        public static List<byte> SplitNibbles(int value)
        {
            return new List<byte>() { (byte)((value >> 4) & 0x0F), (byte)(value & 0x0F) };
        }

        public static List<byte> SplitNibblesInverse(int value)
        {
            return new List<byte>() { (byte)(value & 0x0F), (byte)((value >> 4) & 0x0F) };
        }

        /// <summary>
        /// Two 7-bit bytes, high first, so only 0–16383 survive intact; 200 gives 1 and 72.
        /// </summary>
        public static List<byte> SplitValue(int value)
        {
            return new List<byte>() { (byte)((value >> 7) & 0x7F), (byte)(value & 0x7F) }; ;
        }

        public static List<byte> SplitValueInverse(int value)
        {
            return new List<byte>() { (byte)(value & 0x7F), (byte)((value >> 7) & 0x7F) };
        }

        /// <summary>
        /// Deep copy through serialization, so the type of o must be serializable. Any exception is
        /// swallowed and default(T) is returned, which is null for reference types.
        /// </summary>
        public static T CloneObject<T>(this T o)
        {
            T result = default(T);

            try
            {                
                MemoryStream stream = new MemoryStream();
                BinaryFormatter serializer = new BinaryFormatter();
                serializer.Serialize(stream, o);

                stream.Position = 0;

                result = (T)serializer.Deserialize(stream);

                stream.Close();
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
