/*
 * Checks that Log.Info writes to the default daily file, and that given a config name it writes to
 * the target of the matching NLog_<name>.config file. It also checks that an unknown config name
 * does not throw.
 */
using System;
using System.IO;
using IXRERIA.Core;
using Xunit;

namespace IXRERIA.Core.Tests
{
    public class LogTests
    {
        /// <summary>
        /// Opens with ReadWrite and Delete sharing so the read does not fail while the logger still
        /// holds the file open.
        /// </summary>
        private static string ReadShared(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void InfoLandsInTheConfiguredFile()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string message = "default " + Guid.NewGuid().ToString("N");
            Log.Info(message);
            // The default target is logs/<local date>.log under the base directory.
            Assert.Contains(message, ReadShared(Path.Combine(baseDir, "logs", DateTime.Now.ToString("yyyy-MM-dd") + ".log")));

            File.WriteAllText(Path.Combine(baseDir, "NLog_named.config"),
                "<nlog xmlns=\"http://www.nlog-project.org/schemas/NLog.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<targets><target xsi:type=\"File\" name=\"f\" fileName=\"${basedir}/logs/named.log\" /></targets>" +
                "<rules><logger name=\"*\" minlevel=\"Debug\" writeTo=\"f\" /></rules></nlog>");
            string named = "named " + Guid.NewGuid().ToString("N");
            Log.Info(named, "Named");
            Assert.Contains(named, ReadShared(Path.Combine(baseDir, "logs", "named.log")));

            // No assertion follows: the test only requires that this call does not throw.
            Log.Info("nowhere", "no-such-config");
        }
    }
}
