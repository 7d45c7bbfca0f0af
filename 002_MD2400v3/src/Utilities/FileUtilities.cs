/*
 * Loads and saves binary-serialized project objects, splits version 2 files into byte chunks,
 * imports names from a semicolon-separated CSV file and exports the parameters as JSON. Every
 * public method catches its exceptions, writes the message and stack trace to Trace, and returns
 * false instead of throwing. Loading runs through ProjectFileBinder, which refuses types outside
 * an allowed set, while saving writes whatever graph it is given. The CSV import passes each row
 * to GetCsvRecord, which parses and checks it, and then to ApplyCsvRecord, which finds the
 * matching item and renames it; both add to the caller's list of errors and warnings.
 */
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MisaVia;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.Json;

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
                // FileMode.Open throws when the file is missing; that failure, and any refused or
                // unreadable type, ends in the catch, which sets o to default and returns false.
                using (Stream stream = File.Open(path, FileMode.Open))
                {
                    BinaryFormatter bin = new BinaryFormatter();
                    // Without this binder the formatter would build any type the file names; with
                    // it, BindToType throws for anything Allowed rejects.
                    bin.Binder = new ProjectFileBinder();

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
                // FileMode.Create truncates an existing file, so a serialization failure part way
                // through leaves it partly written.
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
                    // ReadBytes returns fewer than 12 bytes for a shorter file; the checks or the
                    // parse below then throw, and the method returns false without adding an
                    // error.
                    data = reader.ReadBytes(12);

                    // The first five bytes must match this signature. The version is then read as
                    // text from byte 8 and from bytes 10 and 11, so the characters '2' and "05"
                    // there give 2.05. Text that is not a number throws FormatException, and files
                    // without the signature count as version 0.0.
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

                // Below 2.0, including files without the signature, the only outcome is the
                // localized error string added to errors.
                if (version >= 2.0)
                {
                    // Chunks are appended to the caller's list, which is not cleared first; the
                    // file is read again in full, so the first chunk includes the 12 header bytes.
                    List<byte> chunks = new List<byte>();

                    chunks.AddRange(File.ReadAllBytes(path).ToList());

                    while (chunks.Count > 0)
                    {
                        // Searching from index 1 lets each chunk start with its own 0xEE and run
                        // up to the next one, so bytes A B EE C EE D give the chunks [A B], [EE C]
                        // and [EE D]. A file with no 0xEE after its first byte becomes a single
                        // chunk.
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

        /// <summary>
        /// Reads the CSV name file (rows "marker;...;name", see Constants.CSV_*) and renames what
        /// each row names in the parameters. Unreadable rows are added to errors as errors, rows
        /// naming nothing in the project as warnings. False when the file cannot be read.
        /// </summary>
        public static bool ImportCsvFile(string path, Parameters parameters, List<CsvErrorWarning> errors)
        {
            try
            {
                // File.ReadAllLines reads the whole file up front. A missing or locked file, or an
                // exception thrown while handling a row, ends the import with false and keeps the
                // renames already made and the entries already added.
                foreach (string line in File.ReadAllLines(path))
                {
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        continue;
                    }
                    // Fields are trimmed, so spaces around separators do not change the marker or
                    // the numbers. A null record means GetCsvRecord has already added the reason,
                    // so the only rows added here are those that parse but match no item, recorded
                    // with the whole line and false.
                    CsvRecord record = GetCsvRecord(line.Split(';').Select(v => v.Trim()).ToArray(), errors);
                    if (record != null && !ApplyCsvRecord(parameters, record))
                    {
                        errors.Add(new CsvErrorWarning(line, false));
                    }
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
        /// One row as its record: C;name, P;name, DP;number;name, Z;number;name, G;number;name,
        /// D;address;zone;group;name. Relay rows are known but have nothing to rename (warning).
        /// </summary>
        private static CsvRecord GetCsvRecord(string[] values, List<CsvErrorWarning> errors)
        {
            // count is the number of fields the marker needs, marker and name included; the fields
            // between them are parsed as integers.
            int count;
            switch (values[0])
            {
                case Constants.CSV_CENTRAL_NAME:
                case Constants.CSV_PROJECT_NAME:
                    count = 2;
                    break;
                case Constants.CSV_LEVEL_NAME:
                case Constants.CSV_ZONE_NAME:
                case Constants.CSV_GROUP_NAME:
                    count = 3;
                    break;
                case Constants.CSV_DETECTOR_NAME:
                    count = 5;
                    break;
                // Relay rows are reported with the marker and false, while unknown markers use the
                // one-argument CsvErrorWarning.
                case Constants.CSV_RELAY_NAME:
                    errors.Add(new CsvErrorWarning(values[0], false));
                    return null;
                default:
                    errors.Add(new CsvErrorWarning(values[0]));
                    return null;
            }
            // Extra fields are rejected as well as missing ones; the reported value is the field
            // count as text, such as "4" for a detector row that lacks one number.
            if (values.Length != count)
            {
                errors.Add(new CsvErrorWarning(values.Length.ToString()));
                return null;
            }
            List<int> numbers = new List<int>();
            // For a five-field detector row this parses fields 1 to 3, and for a three-field zone
            // row only field 1; the first field that is not an integer is reported and stops the
            // row.
            for (int i = 1; i < count - 1; i++)
            {
                if (!int.TryParse(values[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
                {
                    errors.Add(new CsvErrorWarning(values[i]));
                    return null;
                }
                numbers.Add(number);
            }
            // The name is the last field after ReplaceInvalidChars, so "Entrée" is stored as
            // "Entree".
            string name = GeneralUtilities.ReplaceInvalidChars(values[count - 1]);
            switch (values[0])
            {
                case Constants.CSV_ZONE_NAME:
                    return new CsvZoneRecord(numbers[0], name);
                case Constants.CSV_GROUP_NAME:
                    return new CsvGroupRecord(numbers[0], name);
                case Constants.CSV_DETECTOR_NAME:
                    return new CsvDetectorRecord(numbers[0], numbers[1], numbers[2], name);
                default:
                    // Level, central and project rows become a CsvNameRecord that keeps the
                    // marker; central and project rows have no number and get 0.
                    return new CsvNameRecord(values[0], numbers.Count > 0 ? numbers[0] : 0, name);
            }
        }

        /// <summary>
        /// Renames what the record names; false when the project has no such item. A detector is
        /// found by zone and address.
        /// </summary>
        private static bool ApplyCsvRecord(Parameters parameters, CsvRecord record)
        {
            // Cases are tried in order, so the guarded level and central cases must stay ahead of
            // the unguarded CsvNameRecord case, which treats every remaining name record as the
            // project name. Each lookup renames only the first matching item.
            switch (record)
            {
                case CsvDetectorRecord d:
                    Detector detector = parameters.Detectors.FirstOrDefault(x => x.Zone == d.Zone && x.Address == d.Address);
                    if (detector == null) return false;
                    detector.Name = d.Name;
                    return true;
                case CsvGroupRecord g:
                    Group group = parameters.Groups.FirstOrDefault(x => x.Number == g.Number);
                    if (group == null) return false;
                    group.Name = g.Name;
                    return true;
                case CsvZoneRecord z:
                    // A zone row's number is compared with the zone's Address.
                    Zone zone = parameters.Zones.FirstOrDefault(x => x.Address == z.Number);
                    if (zone == null) return false;
                    zone.Name = z.Name;
                    return true;
                case CsvNameRecord n when n.Marker == Constants.CSV_LEVEL_NAME:
                    DetectorLevel level = parameters.Levels.FirstOrDefault(x => x.Number == n.Number);
                    if (level == null) return false;
                    level.Name = n.Name;
                    return true;
                case CsvNameRecord n when n.Marker == Constants.CSV_CENTRAL_NAME:
                    parameters.General.CentralName = n.Name;
                    return true;
                case CsvNameRecord n:
                    parameters.General.ProjectName = n.Name;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the sections as their Json() gives them to a .json file beside the project file.
        /// </summary>
        public static bool ExportJson(string path, Parameters parameters)
        {
            try
            {
                // The Select calls are lazy, so each Json() runs inside JsonSerializer.Serialize,
                // still within this try; values typed object are written by their runtime type.
                Dictionary<string, object> sections = new Dictionary<string, object>
                {
                    { "general", parameters.General.Json() },
                    { "token", parameters.Token.Json() },
                    { "zones", parameters.Zones.Select(z => z.Json()) },
                    { "levels", parameters.Levels.Select(l => l.Json()) },
                    { "detectors", parameters.Detectors.Select(d => d.Json()) },
                    { "docu", parameters.Blob.Json() }
                };
                // ChangeExtension swaps the extension, so "site.prj" is written as "site.json" in
                // the same folder, replacing any existing file.
                File.WriteAllText(Path.ChangeExtension(path, "json"), JsonSerializer.Serialize(sections));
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
        /// Lets a file name only the program's and its library's data types, plain values, and lists,
        /// nullables and arrays of them, so a file from elsewhere cannot have the formatter build
        /// any other type.
        /// </summary>
        private sealed class ProjectFileBinder : SerializationBinder
        {
            /// <summary>
            /// Type.GetType returns null for an unknown type or an assembly that cannot be loaded.
            /// That case and any rejected type throw SerializationException, which ends
            /// GetObjectFromFile with false.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !Allowed(type))
                {
                    throw new SerializationException(typeName);
                }

                return type;
            }

            private static bool Allowed(Type type)
            {
                // Arrays are judged by their element type, and constructed generics by their open
                // definition plus each argument. So List<int> passes, while Dictionary<string,
                // int> fails because Dictionary<,> is not listed.
                if (type.IsArray)
                {
                    return Allowed(type.GetElementType());
                }
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    return Allowed(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(Allowed);
                }

                // Types from this assembly and from the Singleton assembly pass, except delegates;
                // from anywhere else only primitives, enums, string, DateTime and the open List<>
                // and Nullable<> definitions pass.
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(List<>) || type == typeof(Nullable<>)
                    || ((type.Assembly == typeof(FileUtilities).Assembly || type.Assembly == typeof(Singleton<>).Assembly) && !typeof(Delegate).IsAssignableFrom(type));
            }
        }
    }
}
