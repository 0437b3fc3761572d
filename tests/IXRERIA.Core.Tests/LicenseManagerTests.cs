using System;
using System.IO;
using IXRERIA.Core;
using Xunit;

namespace IXRERIA.Core.Tests
{
    public class LicenseManagerTests
    {
        [Fact]
        public void InitRefusesWithoutCertificate()
        {
            Console.SetIn(new StringReader(""));

            Assert.False(LicenseManager.Init());
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "license", "data.core")));
            // The second start reads the data.core that the first one wrote.
            Assert.False(LicenseManager.Init());
        }
    }
}
