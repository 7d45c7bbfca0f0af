/*
 * Tests the side files of a Parameters project. Project() builds a minimal configuration plus one
 * detector. That project is renamed from a semicolon-separated CSV file and exported to JSON. The
 * CSV test checks that an unknown row type yields exactly one error naming it while the other rows
 * still apply. The JSON test requires each top-level property to equal the section's own Json() as
 * JsonSerializer writes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;
using Xunit;

// Test classes share the PcConfig singleton (its Init, language and culture): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MD2400v3.Tests
{
    /// <summary>
    /// The files PageHome reads and writes beside the project file: the CSV name file and the
    /// JSON export.
    /// </summary>
    public class ProjectFileTests
    {
        private static Parameters Project()
        {
            // Init runs for every project built, before the language is chosen from the list it
            // fills.
            PcConfig.Instance.Init();
            // Detector type names follow the thread's culture, which SetLanguage sets.
            PcConfig.Instance.SetLanguage(PcConfig.Instance.ConfigLanguages[0]);
            Parameters parameters = new Parameters();
            parameters.InitMinimalConfiguration(true, true, true, true);
            // This single detector is the one the CSV D row must rename, since Detectors[0] is
            // checked.
            parameters.Detectors.Add(new Detector(1, 5));
            return parameters;
        }

        [Fact]
        public void CsvNameFileRenamesWhatItNamesAndReportsTheBadRow()
        {
            Parameters parameters = Project();
            string path = Path.GetTempFileName();
            // The first field selects what is renamed: C central, P project, D detector, G group,
            // Z zone; X matches none of them.
            File.WriteAllLines(path, new[] { "C;Central A", "P;Project B", "D;5;1;1;Kitchen", "G;1;Ground floor", "Z;1;Hall", "X;1;Unknown" });

            List<CsvErrorWarning> errors = new List<CsvErrorWarning>();
            // Import still returns true with a bad row, so only the errors list reports it.
            Assert.True(FileUtilities.ImportCsvFile(path, parameters, errors));

            Assert.Equal(new[] { "Central A", "Project B", "Kitchen", "Ground floor", "Hall" },
                new[] { parameters.General.CentralName, parameters.General.ProjectName, parameters.Detectors[0].Name, parameters.Groups[0].Name, parameters.Zones[0].Name });
            CsvErrorWarning bad = Assert.Single(errors);
            Assert.True(bad.Error);
            Assert.Equal("X", bad.Value);
        }

        [Fact]
        public void JsonExportHoldsTheSectionsAsTheirJson()
        {
            Parameters parameters = Project();
            parameters.General.CentralName = "Central A";
            // A GUID name keeps runs apart; ExportJson writes beside it with the extension changed
            // to json.
            string path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.MD24");

            Assert.True(FileUtilities.ExportJson(path, parameters));

            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(Path.ChangeExtension(path, "json"))))
            {
                // Zones, levels and detectors are compared as sequences of per-item Json, and Blob
                // is expected under the key docu.
                object[] sections = { parameters.General.Json(), parameters.Token.Json(), parameters.Zones.Select(z => z.Json()), parameters.Levels.Select(l => l.Json()), parameters.Detectors.Select(d => d.Json()), parameters.Blob.Json() };
                // Raw text is compared, so order and formatting in the export must match
                // JsonSerializer's default output exactly.
                Assert.Equal(sections.Select(s => JsonSerializer.Serialize(s)),
                    new[] { "general", "token", "zones", "levels", "detectors", "docu" }.Select(k => document.RootElement.GetProperty(k).GetRawText()));
            }
        }
    }
}
