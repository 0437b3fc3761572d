/*
 * Round-trips text with a Chinese part through AES and Base64, and checks the lowercase hex MD5
 * and SHA1 digests of "abc".
 */
using IXRERIA.Core;
using Xunit;

namespace IXRERIA.Core.Tests
{
    public class EncryptTests
    {
        [Fact]
        public void AesRoundTripsOnlyWithItsKey()
        {
            string cipher = Encrypt.AESEncrypt("配置 text", "secret");
            Assert.Equal("配置 text", Encrypt.AESDecrypt(cipher, "secret"));
            // Decrypting with the wrong key yields null instead of throwing.
            Assert.Null(Encrypt.AESDecrypt(cipher, "other"));
        }

        [Fact]
        public void Base64RoundTripsAndRejectsBadInput()
        {
            Assert.Equal("配置 text", Encrypt.Base64Decode(Encrypt.Base64Encode("配置 text")));
            // Input that is not Base64 also yields null.
            Assert.Null(Encrypt.Base64Decode("not base64!"));
        }

        [Fact]
        public void DigestsMatchPublishedValues()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Encrypt.MD5("abc"));
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Encrypt.SHA1("abc"));
        }
    }
}
