/*
 * Encrypts and decrypts strings with DES and carries the ciphertext as Base64 text. Both
 * directions set the key and IV on one shared static provider before building a transform, so a
 * string decrypts only with the same key text it was encrypted with; the one-argument overloads
 * use the built-in fallback key.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace MisaVia
{
    public static class Crypt
    {
        /// <summary>
        /// The ASCII bytes of this string become the IV on every call, and DES needs exactly 8 of
        /// them.
        /// </summary>
        private static string cpu = "EXAMPLE0";
        /// <summary>
        /// One provider serves all calls; Key and IV are set again at the start of each Encrypt and
        /// Decrypt.
        /// </summary>
        private static DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        public static string Encrypt(string s, string key)
        {
            // Key text is left-padded with 'X' and then cut to 8 characters: "abc" becomes
            // "XXXXXabc" and "abcdefghij" becomes "abcdefgh". A null or empty key uses the fixed
            // key.
            if(string.IsNullOrEmpty(key))
                des.Key = Encoding.ASCII.GetBytes("XXXXXXXX");
            else
                des.Key = Encoding.ASCII.GetBytes(key.PadLeft(8, 'X').Substring(0, 8));
            des.IV = Encoding.ASCII.GetBytes(cpu);

            byte[] inputByteArray = Encoding.UTF8.GetBytes(s);
            ICryptoTransform encryptor = des.CreateEncryptor();
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);

            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block; reading ms before it would lose the
            // final bytes.
            cs.FlushFinalBlock();
            cs.Close();

            // MemoryStream.ToArray still works after closing the CryptoStream has closed ms.
            return Convert.ToBase64String(ms.ToArray());
        }

        public static string Encrypt(string s)
        {
            return Encrypt(s, string.Empty);
        }

        public static string Decrypt(string s, string key)
        {
            if (string.IsNullOrEmpty(key))
                des.Key = Encoding.ASCII.GetBytes("XXXXXXXX");
            else
                des.Key = Encoding.ASCII.GetBytes(key.PadLeft(8, 'X').Substring(0, 8));
            des.IV = Encoding.ASCII.GetBytes(cpu);

            // The input must be valid Base64 or FromBase64String throws; a wrong key usually makes
            // FlushFinalBlock throw a CryptographicException on bad padding.
            byte[] inputByteArray = Convert.FromBase64String(s);
            MemoryStream ms = new MemoryStream();
            ICryptoTransform encryptor = des.CreateDecryptor();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            cs.Close();
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

        public static string Decrypt(string s)
        {
            return Decrypt(s, string.Empty);
        }
    }
}
