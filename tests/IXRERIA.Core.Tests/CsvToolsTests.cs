using System;
using System.Collections.Generic;
using System.IO;
using IXRERIA.Core;
using Xunit;

namespace IXRERIA.Core.Tests
{
    public class CsvToolsTests
    {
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

            Assert.Equal(path, CsvTools.Export(new List<object> { row }, Titles, path));
            Assert.Equal(new[] { "\"Time\",\"Say \"\"hi\"\"\",\"Count\"", "\"2024-01-02\",\"a \"\"quote\"\"\",5" }, File.ReadAllLines(path));

            string webPath = CsvTools.Export(new List<object> { row }, Titles, null);
            Assert.StartsWith("/csv/", webPath);
            Assert.EndsWith(".csv", webPath);
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wwwroot", "csv", Path.GetFileName(webPath))));

            Assert.Null(CsvTools.Export(new List<object> { new object() }, Titles, path));
        }
    }
}
