/*
 * Runs the library end to end: it stops unless the license check passes, then logs the App:Name
 * setting, encrypts and decrypts it with a fixed key, and reports whether the config database
 * opened.
 */
using System;
using IXRERIA.Core;
using IXRERIA.Core.ixreria.system.config;

namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            if (!LicenseManager.Init()) return;

            string cName = AppSettings.GetString("App", "Name");
            Log.Info("App:Name = " + cName);

            string cEncrypted = Encrypt.AESEncrypt(cName, "example");
            Console.WriteLine(cEncrypted + " -> " + Encrypt.AESDecrypt(cEncrypted, "example"));

            Console.WriteLine(DbConfig.GetInstance() != null ? "config.db ready" : "config.db missing");
        }
    }
}
