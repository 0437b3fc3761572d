/*
 * Drives CsvTools both ways. Export turns dictionary rows into quoted CSV through a title map.
 * readCsvTxt parses a semicolon file with preamble lines into a DataTable of strings, renaming
 * columns and padding short rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IXRERIA.Core;
using Xunit;

namespace IXRERIA.Core.Tests
{
    public class CsvToolsTests
    {
        /// <summary>
        /// Titles keys differ in case from the row keys below, so the match is case-insensitive;
        /// the Time entry's datetime type and format turn raw ticks into a date.
        /// </summary>
        private static readonly Dictionary<string, ExportValue> Titles = new Dictionary<string, ExportValue>
        {
            ["Time"] = new ExportValue { Value = "Time", DataType = "datetime", Format = "yyyy-MM-dd" },
            ["Text"] = new ExportValue { Value = "Say \"hi\"" },
            ["Count"] = new ExportValue { Value = "Count" },
        };

        [Fact]
        public void ExportWritesQuotedRows()
        {
            var row = new Dictionary<string, object>
            {
                ["time"] = new DateTime(2024, 1, 2).Ticks,
                ["TEXT"] = "a \"quote\"",
                ["count"] = 5,
            };
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "export", "rows.csv");
            string other = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "export", "other.csv");
            // A file already in the export folder, created two hours earlier, must still exist
            // after Export writes beside it.
            Directory.CreateDirectory(Path.GetDirectoryName(other));
            File.WriteAllText(other, "kept");
            File.SetCreationTime(other, DateTime.Now.AddHours(-2));

            Assert.Equal(path, CsvTools.Export(new List<object> { row }, Titles, path));
            // Text cells, headers included, are quoted with inner quotes doubled, while the
            // integer 5 stays bare.
            Assert.Equal(new[] { "\"Time\",\"Say \"\"hi\"\"\",\"Count\"", "\"2024-01-02\",\"a \"\"quote\"\"\",5" }, File.ReadAllLines(path));
            Assert.True(File.Exists(other));

            // With no path, Export writes under wwwroot/csv and returns the web path
            // /csv/<name>.csv instead of a disk path.
            string webPath = CsvTools.Export(new List<object> { row }, Titles, null);
            Assert.StartsWith("/csv/", webPath);
            Assert.EndsWith(".csv", webPath);
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wwwroot", "csv", Path.GetFileName(webPath))));

            // A row that is a plain object rather than a dictionary makes Export return null.
            Assert.Null(CsvTools.Export(new List<object> { new object() }, Titles, path));
        }

        [Fact]
        public void ReadCsvTxtDecodesGb2312AndRenamesRepeatedColumns()
        {
            byte[] chinese = { 0xD6, 0xD0, 0xCE, 0xC4 }; // "中文" in gb2312
            byte[] content = Encoding.ASCII.GetBytes(
                    "Program export\r\nVersion 1\r\n;;;;;\r\n" +
                    "EndPosition X [mm];EndPosition X [mm];SpeedZ;SpeedZ;Spray/Time;Name\r\n" +
                    "1.5;2.5;10;20;3;")
                .Concat(chinese)
                .Concat(Encoding.ASCII.GetBytes("\r\n4;5;6;7;8;abc\r\n9;10\r\n"))
                .ToArray();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import.csv");
            File.WriteAllBytes(path, content);

            var table = CsvTools.readCsvTxt(path);

            // Header names lose case, spaces, slashes and the bracketed [mm]. A repeated name gets
            // a numeric suffix: endpositionx then endpositionx1, but speedz1 and speedz2.
            Assert.Equal(new[] { "endpositionx", "endpositionx1", "speedz1", "speedz2", "spraytime", "name" },
                table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal(new object[] { "1.5", "2.5", "10", "20", "3", "中文" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "4", "5", "6", "7", "8", "abc" }, table.Rows[1].ItemArray);
            // The short row 9;10 is padded with DBNull for the four missing cells.
            Assert.Equal(new object[] { "9", "10", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }, table.Rows[2].ItemArray);
        }
    }
}
