/*
 * Decides at startup whether the program holds a current license. Licenser keeps a data.core file
 * in the license folder, creating it with random GUID values if it is absent. It derives a
 * 16-character AES key from that file's creation time and content, then decrypts a .cer file from
 * the same folder into CertInfo and copies its expiry, ID, name, company and packages.
 * LicenseManager.Init builds a Licenser, stores it statically, and reports whether the expiry lies
 * in the future. Without a .cer file the expiry stays at tick 0, so Authorized is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace IXRERIA.Core
{
    /// <summary>
    /// 硬件信息
    /// </summary>
    public class HardInfo
    {
        /// <summary>
        /// CPU唯一标识
        /// </summary>
        /// <value></value>
        public string CPU { get; set; }

        /// <summary>
        /// DISK唯一标识
        /// </summary>
        /// <value></value>
        public string DISK { get; set; }

        /// <summary>
        /// MAC 唯一标识
        /// </summary>
        /// <value></value>
        public string MAC { get; set; }

    }

    /// <summary>
    /// 证书信息
    /// </summary>
    public class CertInfo
    {
        /// <summary>
        /// 证书ID
        /// </summary>
        /// <value></value>
        public string ID { get; set; }

        /// <summary>
        /// 证书过期时间
        /// </summary>
        /// <value></value>
        public long? ExpireTime { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        /// <value></value>
        public string Company { get; set; }

        /// <summary>
        /// 供应商
        /// </summary>
        /// <value></value>
        public string Supplier { get; set; }

        /// <summary>
        /// 系统名称
        /// </summary>
        /// <value></value>
        public string Name { get; set; }

        /// <summary>
        /// 授权的插件列表
        /// </summary>
        /// <value></value>
        public List<string> Packages { get; set; }
    }

    /// <summary>
    /// 许可证
    /// </summary>
    public class Licenser
    {
        #region member

        /// <summary>
        /// These fields keep their defaults until a certificate is read; _Packages is then replaced
        /// by the certificate's list, which may be null.
        /// </summary>
        private List<string> _Packages = new List<string>();
        /// <summary>
        /// Tick 0 is 0001-01-01, always earlier than now, so Authorized is false unless a
        /// certificate sets a later expiry.
        /// </summary>
        private DateTime _ExpireTime = new DateTime(0);
        private string _Company = null;
        private string _ID = null;
        private string _Name = null;

        /// <summary>
        /// 授权插件列表
        /// </summary>
        /// <value></value>
        public List<string> Packages
        {
            // This returns the live list rather than a copy, so a caller that changes it changes
            // this license's package list.
            get { return _Packages; }
        }

        /// <summary>
        /// 是否授权
        /// </summary>
        /// <value></value>
        public bool Authorized { get { return _ExpireTime > DateTime.Now; } }

        /// <summary>
        /// 过期时间
        /// </summary>
        /// <value></value>
        public DateTime ExpireTime { get { return _ExpireTime; } }

        /// <summary>
        /// 公司名
        /// </summary>
        /// <value></value>
        public string Company { get { return _Company; } }

        /// <summary>
        /// 授权ID
        /// </summary>
        /// <value></value>
        public string ID { get { return _ID; } }

        /// <summary>
        /// 系统名称
        /// </summary>
        /// <value></value>
        public string Name { get { return _Name; } }
        #endregion

        #region constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        public Licenser()
        {
            string cKey = null;
            string cCPU = null;
            string cDISK = null;
            string cMAC = null;
            // All license files live in the license folder under the base directory. The folder is
            // created if missing, so GetFiles below always has a folder to read.
            string cDataCore = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "license", "data.core");
            FileInfo fiCore = new FileInfo(cDataCore);
            if (!fiCore.Directory.Exists)
            {
                fiCore.Directory.Create();
            }
            if (!fiCore.Exists)
            {
                //创建一个临时授权文件----
                HardInfo info = new HardInfo();
                // A new data.core holds three random 32-hex-digit GUIDs rather than values read
                // from the machine, serialized as JSON and stored as Base64.
                info.CPU = Guid.NewGuid().ToString("N");
                info.DISK = Guid.NewGuid().ToString("N");
                info.MAC = Guid.NewGuid().ToString("N");
                string cHardInfo = JsonSerializer.Serialize<HardInfo>(info);
                string cInfoBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(cHardInfo));
                File.WriteAllText(fiCore.FullName, cInfoBase64, Encoding.UTF8);
                //1.生成16位MD5, 作为访问AESKEY
                string cFileKeySrc = fiCore.CreationTime.Ticks.ToString() + "#IXRERIA#" + cInfoBase64;
                // The key source is the file's creation time in ticks, a fixed separator and the
                // Base64 text. The key therefore changes whenever data.core is recreated, because
                // a new file gets new GUIDs and a new creation time, and a certificate encrypted
                // for the old key no longer decrypts.
                cKey = _GetMD5(cFileKeySrc);
                cCPU = info.CPU;
                cDISK = info.DISK;
                cMAC = info.MAC;
            }
            else
            {
                // 读取文件的Base64
                string cFileBase64 = File.ReadAllText(fiCore.FullName, Encoding.UTF8);
                // The stored text must be Base64 of HardInfo JSON; a damaged file throws here, and
                // the exception leaves the constructor.
                string cHardInfo = Encoding.UTF8.GetString(Convert.FromBase64String(cFileBase64));
                HardInfo info = JsonSerializer.Deserialize<HardInfo>(cHardInfo);
                //1.生成16位MD5, 作为访问AESKEY
                string cFileKeySrc = fiCore.CreationTime.Ticks.ToString() + "#IXRERIA#" + cFileBase64;
                // The key is derived the same way as when the file is created, applied to the text
                // read back from the file.
                cKey = _GetMD5(cFileKeySrc);
                cCPU = info.CPU;
                cDISK = info.DISK;
                cMAC = info.MAC;
            }
            //2. 获取License文件
            FileInfo filLic = null;
            DirectoryInfo dirLic = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "license"));
            // Every file in the folder is checked, and the last .cer file returned by GetFiles
            // wins. The extension match ignores case, and GetFiles has no guaranteed order, so
            // with several .cer files which one is read is not fixed.
            foreach (FileInfo fi in dirLic.GetFiles())
            {
                if (fi.Extension.EndsWith(".cer", StringComparison.CurrentCultureIgnoreCase))
                {
                    filLic = fi;
                }
            }
            if (null != filLic)
            {
                string cCertEncrypt = File.ReadAllText(filLic.FullName, Encoding.UTF8);
                // A failed decryption yields null and deserializing null throws. A .cer that
                // doesn't match this data.core's key therefore makes the constructor throw rather
                // than leave the license unauthorized.
                string cCertificate = _AESDecrypt(cCertEncrypt, cKey);
                var cert = JsonSerializer.Deserialize<CertInfo>(cCertificate);
                // ExpireTime is stored as DateTime ticks, and a certificate without it makes
                // .Value throw.
                _ExpireTime = new DateTime(cert.ExpireTime.Value);
                _ID = cert.ID;
                _Name = cert.Name;
                _Company = cert.Company;
                _Packages = cert.Packages;
            }
        }

        /// <summary>
        /// 获取MD5
        /// </summary>
        /// <param name="cSrc">原始文件</param>
        /// <returns>MD5加密后数据</returns>
        private string _GetMD5(string cSrc)
        {
            // Stays null if hashing fails; _AESDecrypt would then use the bare fixed suffix as its
            // key.
            string strRet = null;
            try
            {
                //得到16位MD5
                using (MD5 md5 = System.Security.Cryptography.MD5.Create())
                {
                    var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(cSrc));
                    var md5Str = System.BitConverter.ToString(bytes);
                    // BitConverter writes uppercase hex, and the first 16 characters cover the
                    // first 8 digest bytes. These 16 ASCII characters become exactly the 16-byte
                    // AES key, so the padding step in _AESDecrypt leaves them unchanged.
                    strRet = md5Str.Replace("-", "").Substring(0, 16);
                }
            }
            catch (Exception)
            {

            }
            return strRet;
        }

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="cSrc">需要解密文件</param>
        /// <param name="cKey">解密码</param>
        /// <returns>解密后的文件</returns>
        public string _AESDecrypt(string cSrc, string cKey)
        {
            try
            {
                var mypadmode = PaddingMode.PKCS7;
                var acmode = CipherMode.ECB;
                // A 16-character key from _GetMD5 loses the whole appended suffix in Substring; a
                // shorter or null key is filled from the suffix.
                cKey = (cKey + "KEY_PLACEHOLDER_").Substring(0, 16);
                byte[] bytes = Encoding.UTF8.GetBytes(cKey);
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
                        // This uses PKCS7 padding in ECB mode with no IV and the same key
                        // normalization as Encrypt.AESDecrypt's defaults. Any failure comes back
                        // as null.
                        byte[] result = decryptor.TransformFinalBlock(SourceByte, 0, SourceByte.Length);
                        string cRet = System.Text.Encoding.UTF8.GetString(result);
                        return cRet;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }

    /// <summary>
    /// 授权管理主函数
    /// </summary>
    public class LicenseManager
    {
        /// <summary>
        /// Each Init call replaces this with a newly built Licenser, which re-reads the license
        /// files.
        /// </summary>
        private static Licenser lic = null;
        /// <summary>
        /// 初始化
        /// </summary>
        public static bool Init()
        {
            // Exceptions from Licenser, such as from a damaged data.core or a certificate that
            // can't be decrypted, pass through Init uncaught.
            lic = new Licenser();
            if (!lic.Authorized)
            {
                // When the license is not current, the method blocks until a line is read from the
                // console, or input ends, before returning false.
                Console.WriteLine("未授权,按回车退出");
                Console.ReadLine();
                return false;
            }
            return true;

        }
    }
}
