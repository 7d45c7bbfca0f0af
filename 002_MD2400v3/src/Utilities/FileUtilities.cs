using MisaVia;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace MD2400v3.Utilities
{
    public static class FileUtilities
    {
        /// <summary>
        /// Get an object from a Binary file
        /// </summary>
        public static bool GetObjectFromFile<T>(string path, out T o)
        {
            try
            {
                using (Stream stream = File.Open(path, FileMode.Open))
                {
                    BinaryFormatter bin = new BinaryFormatter();

                    o = (T)bin.Deserialize(stream);
                    stream.Close();
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                Trace.WriteLine(exception.StackTrace);

                o = default;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Save an object to a Binary file
        /// </summary>
        public static bool SaveObjectToFile<T>(string path, T o)
        {
            try
            {
                using (Stream stream = File.Open(path, FileMode.Create))
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    bin.Serialize(stream, o);
                    stream.Close();
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                Trace.WriteLine(exception.StackTrace);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the chunks from a file V2
        /// </summary>
        public static bool GetChunksV2File(string path, List<List<byte>> Chunks, List<string> errors)
        {
            bool result = false;

            try
            {
                double version = 0.0;

                using (FileStream ofs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    byte[] data = new byte[12];

                    BinaryReader reader = new BinaryReader(ofs, new ASCIIEncoding());
                    data = reader.ReadBytes(12);

                    if (data[0] == 0x22 && data[1] == 0x4D && data[2] == 0x44 && data[3] == 0x32 && data[4] == 0x34)
                    {
                        version = Double.Parse(
                            Encoding.ASCII.GetString(data.Skip(8).Take(1).ToArray())
                            + "."
                            + Encoding.ASCII.GetString(data.Skip(10).Take(2).ToArray()),
                            CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        version = 0.0;
                    }
                }

                if (version >= 2.0)
                {
                    List<byte> chunks = new List<byte>();

                    chunks.AddRange(File.ReadAllBytes(path).ToList());

                    while (chunks.Count > 0)
                    {
                        if (chunks.IndexOf(0xEE, 1) >= 0)
                        {
                            Chunks.Add(chunks.GetRange(0, chunks.IndexOf(0xEE, 1)));
                            chunks.RemoveRange(0, chunks.IndexOf(0xEE, 1));
                        }
                        else
                        {
                            Chunks.Add(chunks.GetRange(0, chunks.Count));
                            chunks.Clear();
                        }
                    }

                    result = true;
                }
                else
                {
                    errors.Add(Singleton<PcConfig>.Instance.GetString("error_version_v2_import"));
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                Trace.WriteLine(exception.StackTrace);
            }

            return result;
        }
    }
}
