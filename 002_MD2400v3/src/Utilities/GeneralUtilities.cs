/*
 * Stateless helpers for date ranges, bit reversal, netmask and CIDR conversion, string shortening
 * and splitting, accent replacement, duration text and integer ranges. The duration text reads
 * localized words from the PcConfig singleton, and the netmask methods call the Utils bit helpers.
 */
using MisaVia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MD2400v3.Utilities
{
    public static class GeneralUtilities
    {
        /// <summary>
        /// Check if the check date is between the start and end date
        /// </summary>
        /// <param name="check">Date to check</param>
        /// <param name="start">Start to check</param>
        /// <param name="end">End to check</param>
        public static bool TimeBetween(DateTime check, DateTime start, DateTime end)
        {
            // Start is moved to 00:00:00 and end to 23:59:59 of their days, so whole days count
            // inclusively; a check at 23:59:59.5 on the end day still falls outside.
            DateTime start_fixed = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);
            DateTime end_fixed = new DateTime(end.Year, end.Month, end.Day, 23, 59, 59);

            return (start_fixed <= check && end_fixed >= check);
        }

        /// <summary>
        /// Reverse the binary digits
        /// </summary>
        public static byte ReverseBits(byte value, int number_of_bits)
        {
            byte result = 0;

            // Takes the low number_of_bits bits, starting from the least significant, and builds
            // them back from the top, so ReverseBits(0x03, 7) gives 0x60; higher bits of value are
            // ignored.
            for (int i = 0; i < number_of_bits; i++)
            {
                result <<= 1; // shift left by one position
                result |= (byte)(value & 1);
                value >>= 1;
            }

            return result;
        }

        /// <summary>
        /// Get the CIDR value with the netmask
        /// </summary>
        public static int GetCidrFromNetmask(this string netmask)
        {
            bool cont = true;
            int result = 0;
            // Needs at least four numeric parts: Int32.Parse throws on text, and nums[i] throws
            // when there are fewer parts.
            List<string> splits = netmask.Split('.').ToList();
            List<int> nums = new List<int>();

            foreach (string split in splits)
            {
                nums.Add(Int32.Parse(split));
            }

            // Checks bit positions 7 down to 0 of each octet in turn and stops at the first one
            // CheckBit reports clear, so set bits after that are not counted.
            for (int i = 0; i < 4 && cont; i++)
            {
                for (int j = 8; j > 0; j--)
                {
                    if (Utils.CheckBit(nums[i], j - 1))
                    {
                        result++;
                    }
                    else
                    {
                        cont = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get the netmask with CIDR value
        /// </summary>
        public static string GetNetmaskCidr(int cidr)
        {
            int result = 0;

            // Position 31 - i gets true for the first cidr values of i. Each octet is then read
            // off its own eight positions, and & 0xff keeps the octets right even when bit 31
            // makes result negative.
            for(int i = 0; i < 32; i++)
            {
                result = Utils.SetBit(result, 31 - i, i < cidr);
            }

            return String.Format("{0}.{1}.{2}.{3}"
                , result >> 24 & 0xff
                , result >> 16 & 0xff
                , result >> 8 & 0xff
                , result & 0xff);
        }

        /// <summary>
        /// Truncate a string with allowed length
        /// </summary>
        public static string Truncate(this string value, int maxChars)
        {
            // A null value throws; when maxChars is not below the length, the same string is
            // returned.
            return value.Length <= maxChars ? value : value.Substring(0, maxChars);
        }

        /// <summary>
        /// Remplace French characters in string
        /// </summary>
        public static string ReplaceInvalidChars(string value)
        {
            // Only these acute, grave, diaeresis and circumflex vowels, ç and ß are mapped; every
            // other character, Ç included, is left as it is.
            value = value.Replace('á', 'a');
            value = value.Replace('à', 'a');
            value = value.Replace('ä', 'a');
            value = value.Replace('â', 'a');

            value = value.Replace('Á', 'A');
            value = value.Replace('À', 'A');
            value = value.Replace('Ä', 'A');
            value = value.Replace('Â', 'A');

            value = value.Replace('é', 'e');
            value = value.Replace('è', 'e');
            value = value.Replace('ë', 'e');
            value = value.Replace('ê', 'e');

            value = value.Replace('É', 'E');
            value = value.Replace('È', 'E');
            value = value.Replace('Ë', 'E');
            value = value.Replace('Ê', 'E');

            value = value.Replace('í', 'i');
            value = value.Replace('ì', 'i');
            value = value.Replace('ï', 'i');
            value = value.Replace('î', 'i');

            value = value.Replace('Í', 'I');
            value = value.Replace('Ì', 'I');
            value = value.Replace('Ï', 'I');
            value = value.Replace('Î', 'I');

            value = value.Replace('ó', 'o');
            value = value.Replace('ò', 'o');
            value = value.Replace('ö', 'o');
            value = value.Replace('ô', 'o');

            value = value.Replace('Ó', 'O');
            value = value.Replace('Ò', 'O');
            value = value.Replace('Ö', 'O');
            value = value.Replace('Ô', 'O');

            value = value.Replace('ú', 'u');
            value = value.Replace('ù', 'u');
            value = value.Replace('ü', 'u');
            value = value.Replace('û', 'u');

            value = value.Replace('Ú', 'U');
            value = value.Replace('Ù', 'U');
            value = value.Replace('Ü', 'U');
            value = value.Replace('Û', 'U');

            value = value.Replace('ç', 'c');
            value = value.Replace('ß', 'b');

            return value;
        }

        /// <summary>
        /// Get Hour with minutes from minutes
        /// </summary>
        public static string GetHourMinutesFromMinutes(int minutes)
        {
            StringBuilder result = new StringBuilder();

            // 125 gives "2 hours 5 minutes" with the localized words lowercased, 60 gives "1 hour
            // " with a trailing space, and 0 gives the localized "none". A negative input passes
            // neither test and returns an empty string.
            int hours = minutes / 60;
            int minutes_displayed = minutes % 60;

            if (hours == 0 && minutes_displayed == 0)
            {
                result.Append(Singleton<PcConfig>.Instance.GetString("none"));
            }
            else
            {
                if (hours > 0)
                {
                    result.Append(String.Format("{0} {1} ", hours, Singleton<PcConfig>.Instance.GetString(hours == 1 ? "hour" : "hours").ToLower()));
                }

                if (minutes_displayed > 0)
                {
                    result.Append(String.Format("{0} {1}", minutes_displayed, Singleton<PcConfig>.Instance.GetString("minutes").ToLower()));
                }
            }

            return result.ToString();
        }

		/// <summary>
		/// Split string by chunk size
		/// </summary>
		public static string Split(this string str, int chunkSize)
		{
			// The range count is the number of chunks rounded up, so "abcdefg" with 3 gives "abc",
			// "def" and "g" on separate lines. An empty string gives an empty string, and a
			// chunkSize of 0 throws.
			return string.Join(Environment.NewLine, Enumerable.Range(0, (str.Length + chunkSize - 1) / chunkSize)
				.Select(i => str.Substring(i * chunkSize, Math.Min(chunkSize, str.Length - i * chunkSize))));
		}

		/// <summary>
		/// Split string by a separator string (the overload net48 lacks)
		/// </summary>
		public static string[] Split(this string str, string separator)
		{
			// StringSplitOptions.None keeps empty entries, so "a--b--" split on "--" gives "a",
			// "b" and an empty last entry.
			return str.Split(new[] { separator }, StringSplitOptions.None);
		}

		public static List<byte> SplitShortSingleByteToNibbles(int value)
		{
			List<byte> sdp = new List<byte>();

			// Yields five bytes: bits 16 to 22, then the four nibbles from bits 12 to 15 down to
			// bits 0 to 3. So 0x12345 gives 01 02 03 04 05, and bits above 22 are dropped.
			sdp.Add((byte)(value >> 16 & 0x7f));
			sdp.Add((byte)(value >> 12 & 0x0f));
			sdp.Add((byte)(value >> 8 & 0x0f));
			sdp.Add((byte)(value >> 4 & 0x0f));
			sdp.Add((byte)(value & 0x0f));

			return sdp;
		}

		public static List<byte> ReverseBytes(List<byte> list)
		{
			List<byte> newList = new List<byte>();

			for(int i = 0; i < list.Count; i++)
			{
				// Each byte keeps only its low seven bits, reversed, so 0x01 becomes 0x40 and the
				// top bit is lost.
				newList.Add(ReverseBits(list[i], 7));
			}

			return newList;
		}

        public static List<int> GetRange(int start, int stop)
        {
            int next = start;
            List<int> result = new List<int>();

            result.Add(next);

            // Steps one at a time toward stop, so both ends are included and either order works.
            // GetRange(5, 2) ends as 2, 3, 4, 5 after the sort, and equal ends give a single item.
            while(next != stop)
            {
                if (next > stop)
                {
                    next--;
                }
                else if (next < stop)
                {
                    next++;
                }

                result.Add(next);
            }

            result.Sort((x, y) => x.CompareTo(y));

            return result;
        }
    }
}
