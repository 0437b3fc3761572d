/*
 * Writes appsettings.json beside the binaries, including a // comment line, then reads it back
 * through AppSettings. Keys are given either as section and key or as one colon path, in other
 * letter cases. Absent keys give null, 0 or false, and an array value reads as null.
 */
using System;
using System.IO;
using IXRERIA.Core;
using Xunit;

namespace IXRERIA.Core.Tests
{
    public class AppSettingsTests
    {
        [Fact]
        public void ReadsNestedKeysInAnyCase()
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json"),
                "{\n  // comment\n  \"Server\": { \"Name\": \"Main\", \"Port\": 8080, \"Debug\": true, \"Hosts\": [\"a\", \"b\"] }\n}");

            Assert.Equal("Main", AppSettings.GetString("SERVER", "name"));
            Assert.Equal(8080, AppSettings.GetInt("server:PORT"));
            Assert.True(AppSettings.GetBoolean("Server", "DEBUG"));

            Assert.Null(AppSettings.GetString("Server", "Missing"));
            Assert.Equal(0, AppSettings.GetInt("Server", "Missing"));
            Assert.False(AppSettings.GetBoolean("Server", "Missing"));
            Assert.Null(AppSettings.GetString("Server", "Hosts"));
        }
    }
}
