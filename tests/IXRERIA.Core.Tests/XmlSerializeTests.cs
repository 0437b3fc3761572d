/*
 * Exercises XmlSerialize<T> on a plain item: a serialize and deserialize round trip, deserializing
 * documents whose root element has another name, and null on broken XML.
 */
using System.Linq;
using IXRERIA.Core;
using Xunit;

namespace IXRERIA.Core.Tests
{
    public class XmlItem
    {
        public string Name { get; set; }

        public int Count { get; set; }
    }

    public class XmlSerializeTests
    {
        [Fact]
        public void SerializesAndMapsRoots()
        {
            using (var xml = new XmlSerialize<XmlItem>())
            {
                // The < in the name must be escaped on the way out and restored on the way back.
                var back = xml.Deserialize(xml.Serialiaze(new XmlItem { Name = "a<b", Count = 3 }));
                Assert.Equal("a<b", back.Name);
                Assert.Equal(3, back.Count);

                var mapped = xml.Deserialize("<Response><Name>r</Name><Count>7</Count></Response>", "Response");
                Assert.Equal("r", mapped.Name);
                Assert.Equal(7, mapped.Count);
                int assemblies = System.AppDomain.CurrentDomain.GetAssemblies().Count(a => a.IsDynamic);
                Assert.Equal(7, xml.Deserialize("<Response><Count>7</Count></Response>", "Response").Count);
                // Mapping the same root again must add no dynamic assembly, so the serializer for
                // that root is reused.
                Assert.Equal(assemblies, System.AppDomain.CurrentDomain.GetAssemblies().Count(a => a.IsDynamic));

                Assert.Null(xml.Deserialize("<XmlItem><Name>"));
            }
        }
    }
}
