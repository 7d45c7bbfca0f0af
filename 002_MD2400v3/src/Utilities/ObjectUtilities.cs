/*
 * Deep-copies an object by serializing it with BinaryFormatter into a memory stream and reading it
 * back, so every object in the graph must be serializable. Any failure is traced and returns
 * default(T). No type restriction applies to the read-back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MD2400v3.Utilities
{
    public static class ObjectUtilities
    {
        /// <summary>
        /// Clone an Object
        /// </summary>
        public static T CloneObject<T>(T o)
        {
            T result = default;

            try
            {
                MemoryStream memoryStream = new MemoryStream();
                BinaryFormatter binaryFormatter = new BinaryFormatter();

                binaryFormatter.Serialize(memoryStream, o);

                // Rewinding is needed because Serialize leaves the position at the end, where
                // Deserialize would find nothing to read.
                memoryStream.Position = 0;

                result = (T)binaryFormatter.Deserialize(memoryStream);

                memoryStream.Close();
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
