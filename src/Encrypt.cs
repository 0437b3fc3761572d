/*
 * Provides static helpers for Base64 text encoding, SHA1 and MD5 hex digests, and AES encryption
 * and decryption of strings. The AES overloads chain: the one- and two-argument forms fall through
 * to the four-argument form, using a null key and PKCS7 padding in ECB mode. A ciphertext decrypts
 * only with the same key, padding and mode. Base64Decode, SHA1, MD5 and AESDecrypt turn failures
 * into null, while Base64Encode and AESEncrypt let exceptions reach the caller.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace IXRERIA.Core
{
    public class Encrypt
    {
        /// <summary>
        /// base64编码
        /// </summary>
        /// <param name="content">需要编码的内容</param>
        /// <returns>编码后得文本</returns>
        public static string Base64Encode(string content)
        {
            // The text is encoded as UTF-8 before Base64, so Base64Decode reverses it exactly. A
            // null content throws here, since this method has no catch.
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// base64解码
        /// </summary>
        /// <param name="content">需要解码的文本</param>
        /// <returns>解码后的数据</returns>
        public static string Base64Decode(string content)
        {
            try
            {
                // Invalid Base64 makes FromBase64String throw a FormatException, which is reported
                // as null rather than as an exception.
                byte[] data = Convert.FromBase64String(content);
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// SHA1加密
        /// </summary>
        /// <param name="cSrc">需要加密得文本</param>
        /// <returns>加密后的结果</returns>
        public static string SHA1(string cSrc)
        {
            try
            {
                if (null == cSrc) return null;
                // SHA1 produces 20 bytes. BitConverter writes them as dash-separated uppercase
                // hex, so removing the dashes and lower-casing gives 40 lowercase hex characters.
                return BitConverter
                        .ToString(System.Security.Cryptography.SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(cSrc)))
                        .Replace("-", "").ToLower();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="cSrc">需要加密得文本</param>
        /// <returns>加密后的结果</returns>
        public static string MD5(string cSrc)
        {
            try
            {
                if (null == cSrc) return null;
                StringBuilder sBuilder = new StringBuilder();
                using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create())
                {
                    // Encoding.Default is UTF-8 on .NET Core and later but the system ANSI code
                    // page on .NET Framework, so non-ASCII input can hash differently from the
                    // UTF-8 bytes SHA1 uses.
                    byte[] bHashSrc = Encoding.Default.GetBytes(cSrc);
                    byte[] data = md5Hash.ComputeHash(bHashSrc);
                    for (int i = 0; i < data.Length; i++)
                    {
                        // "x2" writes each of the 16 digest bytes as two lowercase hex digits,
                        // giving 32 characters; the later ToLower leaves them unchanged.
                        sBuilder.Append(data[i].ToString("x2"));
                    }
                }

                return sBuilder.ToString().ToLower();

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// aes加密
        /// </summary>
        /// <param name="cSrc">需要加密得文本</param>
        /// <returns>加密后的文本</returns>
        public static string AESEncrypt(string cSrc)
        {
            // A null key falls back to a key built from the fixed suffix alone.
            return AESEncrypt(cSrc, null);
        }

        /// <summary>
        /// aes加密
        /// </summary>
        /// <param name="cSrc">需要加密的文本</param>
        /// <param name="cKey">加密密码</param>
        /// <returns>加密后的文本</returns>
        public static string AESEncrypt(string cSrc, string cKey)
        {
            return AESEncrypt(cSrc, cKey, PaddingMode.PKCS7, CipherMode.ECB);
        }

        /// <summary>
        /// aes加密
        /// </summary>
        /// <param name="cSrc">需要加密的文本</param>
        /// <param name="cKey">加密密码</param>
        /// <param name="mypadmode">填充模式</param>
        /// <param name="acmode">密码模式</param>
        /// <returns>加密后的文本</returns>
        public static string AESEncrypt(string cSrc, string cKey, PaddingMode mypadmode, CipherMode acmode)
        {
            // The key is forced to exactly 16 characters by appending a fixed 16-character suffix
            // and cutting. A null key uses the suffix alone, a 5-character key keeps its own 5
            // characters plus the first 11 of the suffix, and anything longer than 16 is
            // truncated. An ASCII key then gives 16 bytes, matching the 128-bit KeySize set below.
            cKey = (cKey + "KEY_PLACEHOLDER_").Substring(0, 16);
            byte[] bytes = Encoding.UTF8.GetBytes(cKey);
            byte[] SourceByte = System.Text.Encoding.UTF8.GetBytes(cSrc);
            using (RijndaelManaged rm = new RijndaelManaged())
            {
                // A 128-bit block size makes RijndaelManaged behave as AES.
                rm.BlockSize = 128;
                rm.KeySize = 128;
                rm.Key = bytes;
                rm.Mode = acmode;
                rm.Padding = mypadmode;
                using (ICryptoTransform encryptor = rm.CreateEncryptor())
                {
                    // TransformFinalBlock processes the whole input in one call, padding included.
                    // With PKCS7 the output length is the input length rounded up to the next
                    // multiple of 16: 5 bytes give 16, and 16 bytes give 32. Base64 then makes the
                    // bytes printable.
                    byte[] result = encryptor.TransformFinalBlock(SourceByte, 0, SourceByte.Length);
                    return Convert.ToBase64String(result, 0, result.Length);
                }
            }
        }

        /// <summary>
        /// aes解密
        /// </summary>
        /// <param name="cSrc">需要解密的文本</param>
        /// <returns>解密后的文本</returns>
        public static string AESDecrypt(string cSrc)
        {
            // A null key gives the same default key as AESEncrypt(cSrc), so the two
            // single-argument methods round-trip.
            return AESDecrypt(cSrc, null);
        }

        /// <summary>
        /// aes解密
        /// </summary>
        /// <param name="cSrc">需要解密的文本</param>
        /// <param name="cKey">解秘密码</param>
        /// <returns>解密后的文本</returns>
        public static string AESDecrypt(string cSrc, string cKey)
        {
            return AESDecrypt(cSrc, cKey, PaddingMode.PKCS7, CipherMode.ECB);
        }

        /// <summary>
        /// aes解密
        /// </summary>
        /// <param name="cSrc">需要解密的文本</param>
        /// <param name="cKey">解密密码</param>
        /// <param name="mypadmode">填充模式</param>
        /// <param name="acmode">加密模式</param>
        /// <returns>解密后的文本</returns>
        public static string AESDecrypt(string cSrc, string cKey, PaddingMode mypadmode, CipherMode acmode)
        {
            try
            {
                // This uses the same normalization as AESEncrypt, so any key that encrypted a text
                // also decrypts it.
                cKey = (cKey + "KEY_PLACEHOLDER_").Substring(0, 16);
                byte[] bytes = Encoding.UTF8.GetBytes(cKey);
                // The input must be Base64. Any exception, such as from malformed Base64 or
                // invalid padding, comes back as null.
                byte[] SourceByte = Convert.FromBase64String(cSrc);
                using (RijndaelManaged rm = new RijndaelManaged())
                {
                    rm.KeySize = 128;
                    rm.BlockSize = 128;
                    rm.Key = bytes;
                    rm.Mode = acmode;
                    rm.Padding = mypadmode;
                    using (ICryptoTransform decryptor = rm.CreateDecryptor())
                    {
                        byte[] result = decryptor.TransformFinalBlock(SourceByte, 0, SourceByte.Length);
                        return System.Text.Encoding.UTF8.GetString(result);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
