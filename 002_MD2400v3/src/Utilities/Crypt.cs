/*
 * Provides a machine code taken from a local volume serial number, and DES encryption of strings
 * to Base64 and back. Encrypt and Decrypt share one static provider. On every call they set its
 * key from the caller's key, or from a fixed default when none is given, and its IV from the cpu
 * field, then build a transform. Decrypt only recovers text that Encrypt produced with the same
 * key.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace MD2400v3.Utilities
{
    public class Crypt
    {
        private static string cpu = "CHANGEME";

        /// <summary>
        /// Shared by all calls; Key and IV are reassigned at the start of each Encrypt and Decrypt,
        /// so each transform is built from the values its own call just set.
        /// </summary>
        private static DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetVolumeInformation(
    string Volume,
    StringBuilder VolumeName,
    uint VolumeNameSize,
    ref uint SerialNumber,
    ref uint SerialNumberLength,
    ref uint flags,
    StringBuilder fs,
    uint fs_size);

		/// <summary>
		/// Walks the drives in the order DriveInfo.GetDrives returns them, skipping network drives
		/// and drives that are not ready. Returns the serial of the first drive whose volume query
		/// succeeds, as lowercase hex without leading zeros, so a serial of 0x00ABCDEF gives
		/// "abcdef". Returns an empty string when no drive qualifies.
		/// </summary>
		public static string GetDriverCode()
		{
            string driverCode = string.Empty;
            DriveInfo[] drives = DriveInfo.GetDrives();
            uint serialNum = 0;
            uint serialNumLength = 0;
            uint flags = 0;

            foreach (var drive in drives)
            {
                // If the drive is a CDRom, you will get an empty "VolumeName".
                // If the drive is A:\ and the disk is not present, you will get a pop-up "General Failure error reading drive A".
                if (drive.DriveType != DriveType.Network
                    && drive.IsReady)
                {
                    bool retVal = GetVolumeInformation(
                        drive.Name,
                        null,
                        0,
                        ref serialNum,
                        ref serialNumLength,
                        ref flags,
                        null,
                        0);

                    // If no error occurred
                    if (retVal == true)
                    {
                        // Format the serial number
                        driverCode = string.Format("{0:x}", serialNum);
                        break;
                    }
                }
            }

            return driverCode;
        }

        public static string Encrypt(string s, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                des.Key = Encoding.ASCII.GetBytes("XXXXXXXX");
            }
            else
            {
                // Only the first eight characters of a non-empty key are used; a key shorter than
                // eight characters makes Substring throw ArgumentOutOfRangeException.
                des.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8).PadLeft(8, 'X'));
            }

            des.IV = Encoding.ASCII.GetBytes(cpu);

            // Encoding.ASCII turns each non-ASCII character into '?', so only ASCII text comes
            // back unchanged from Decrypt.
            byte[] bytes = Encoding.ASCII.GetBytes(s);

            ICryptoTransform encryptor = des.CreateEncryptor();

            MemoryStream memoryStream = new MemoryStream();

            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

            cryptoStream.Write(bytes, 0, bytes.Length);
            // FlushFinalBlock writes the padded last block; without it the output would lack its
            // final bytes.
            cryptoStream.FlushFinalBlock();
            cryptoStream.Close();

            byte[] inArray = memoryStream.ToArray();

            return Convert.ToBase64String(inArray);
        }

        public static string Encrypt(string s)
        {
            return Encrypt(s, string.Empty);
        }

        public static string Decrypt(string s, string key)
        {
            string result;
 
            if (string.IsNullOrEmpty(key))
            {
                des.Key = Encoding.ASCII.GetBytes("XXXXXXXX");
            }
            else
            {
                des.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8).PadLeft(8, 'X'));
            }

            des.IV = Encoding.ASCII.GetBytes(cpu);

            // Throws FormatException for input that is not Base64.
            byte[] bytes = 
                Convert.FromBase64String(s);

            MemoryStream memoryStream = new MemoryStream();

            ICryptoTransform decryptor = des.CreateDecryptor();

            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);

            cryptoStream.Write(bytes, 0, bytes.Length);
            cryptoStream.FlushFinalBlock();
            cryptoStream.Close();

            byte[] bytes2 = memoryStream.ToArray();

            result = Encoding.UTF8.GetString(bytes2);

            return result;
        }

        public static string Decrypt(string s)
        {
            return Decrypt(s, string.Empty);
        }
    }
}
