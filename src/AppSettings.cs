/*
 * Loads appsettings.json from the application base directory into a static flat dictionary and
 * serves typed lookups from it. Keys are lower-cased, colon-joined property paths. Init runs
 * DoInit only while the dictionary is null; DoInit reads the file, passes it through Newtonsoft
 * into System.Text.Json, and SetDicValues walks nested objects, keeping scalar leaves as strings.
 * Each getter calls Init lazily, builds its key from cKey plus subKeys, and falls back to null,
 * false or 0. A failed load leaves the dictionary null, so each later lookup tries the read again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using System.Text.Json;

namespace IXRERIA.Core
{
    public static class AppSettings
    {
        /// <summary>
        /// Stays null until a load succeeds; the getters and Init treat null as "not loaded yet".
        /// </summary>
        private static Dictionary<string, object> configuration = null;

        public static void Init()
        {
            try
            {
                if (configuration == null)
                {
                    DoInit();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        private static void DoInit()
        {
            try
            {
                string filepath = AppDomain.CurrentDomain.BaseDirectory;

                string strConfigPath = Path.Combine(filepath, "appsettings.json");
                Console.WriteLine("appsettings.json path：" + strConfigPath);
                string strAllSetting = File.ReadAllText(strConfigPath, Encoding.UTF8);
                // DateParseHandling.None keeps date-like strings as plain text, so the
                // re-serialized JSON on the next line holds them unchanged.
                var setting = JsonConvert.DeserializeObject(strAllSetting, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                string strConfig = JsonConvert.SerializeObject(setting);
                var jsonDoc = JsonDocument.Parse(strConfig);
                var jsonElement = jsonDoc.RootElement;

                Dictionary<string, object> dic = new Dictionary<string, object>();
                // The root has an empty parent, so every path starts with ":"; the leading colon
                // is trimmed when the key is built.
                SetDicValues(jsonElement, "", dic);

                // Assigned only after the whole walk, so a partly filled dictionary is never
                // published by this method.
                configuration = dic;
            }
            catch (Exception ex)
            {
                Console.WriteLine("配置文件格式不正确");
                Log.Error(ex);
            }
        }


        private static void SetDicValues(JsonElement e, string parent, Dictionary<string, object> dic)
        {
            try
            {
                // A string root adds nothing. Any other non-object kind makes EnumerateObject
                // throw, and the empty catch keeps whatever entries were already added.
                if (e.ValueKind == JsonValueKind.String)
                {
                    return;
                }
                foreach (var property in e.EnumerateObject())
                {
                    // Example: {"Db":{"Port":5432}} gives path ":Db:Port", stored as key "db:port"
                    // with value "5432".
                    string path = parent + ":" + property.Name;

                    switch (property.Value.ValueKind)
                    {
                        case JsonValueKind.Object:
                            SetDicValues(property.Value, path, dic);
                            break;
                        case JsonValueKind.String:
                        case JsonValueKind.Number:
                        case JsonValueKind.True:
                        case JsonValueKind.False:
                            var key = path.Trim(':').ToLower().Trim();
                            var val = property.Value.ToString();
                            // The first value for a key wins. Because keys are lower-cased, "Port"
                            // and "port" under the same parent collapse into one entry.
                            if (!dic.ContainsKey(key))
                            {
                                dic.Add(key, val);
                            }
                            break;
                        default:
                            // Arrays and JSON nulls land here and are skipped.
                            Console.WriteLine(path + "系统不支持Array设置");
                            break;
                    }


                }
            }
            catch (Exception e2)
            {
            }
        }
        /// <summary>
        /// Returns null when loading failed, the key is absent or the stored value is empty.
        /// ContainsKey lets a missing key return null without an exception.
        /// </summary>
        public static string GetString(string cKey, params string[] subKeys)
        {
            try
            {
                if (configuration == null)
                {
                    Init();
                }

                if (configuration == null)
                {
                    return null;
                }

                string key = cKey;

                if (subKeys != null)
                {
                    for (int i = 0; i < subKeys.Length; i++)
                    {
                        // Each sub-key is appended with ":", so GetString("Db", "Port") looks up
                        // "db:port".
                        key = key + ":" + subKeys[i];
                    }
                }

                // Lower-cased to match the stored keys. A null cKey throws here, and the catch
                // returns null.
                key = key.ToLower();

                if (!configuration.ContainsKey(key))
                {
                    return null;
                }

                var ret = configuration[key]?.ToString() ?? "";

                if (string.IsNullOrEmpty(ret))
                {
                    return null;
                }

                return ret;
            }
            catch (Exception e)
            {

            }

            return null;
        }

        public static bool GetBoolean(string cKey, params string[] subKeys)
        {
            try
            {
                if (configuration == null)
                {
                    Init();
                }

                if (configuration == null)
                {
                    return false;
                }

                string key = cKey;

                if (subKeys != null)
                {
                    for (int i = 0; i < subKeys.Length; i++)
                    {
                        key = key + ":" + subKeys[i];
                    }
                }

                key = key.ToLower();

                // The indexer throws KeyNotFoundException for a missing key; the catch logs it and
                // the method returns false.
                var ret = configuration[key]?.ToString() ?? "";

                if (string.IsNullOrEmpty(ret))
                {
                    return false;
                }

                // bool.TryParse ignores case, so "true" and "True" both parse; any other text
                // gives false.
                bool bret = bool.TryParse(ret, out bret) ? bret : false;
                return bret;
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            return false;
        }

        public static int GetInt(string cKey, params string[] subKeys)
        {
            try
            {
                if (configuration == null)
                {
                    Init();
                }

                if (configuration == null)
                {
                    return 0;
                }

                string key = cKey;

                if (subKeys != null)
                {
                    for (int i = 0; i < subKeys.Length; i++)
                    {
                        key = key + ":" + subKeys[i];
                    }
                }

                key = key.ToLower();

                // A missing key throws here, like in GetBoolean, and is logged before 0 is
                // returned.
                var ret = configuration[key]?.ToString() ?? "";

                if (string.IsNullOrEmpty(ret))
                {
                    return 0;
                }

                // Text that is not a whole number in Int32 range, such as "3.5" or "99999999999",
                // gives 0.
                int iret = int.TryParse(ret, out iret) ? iret : 0;
                return iret;
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            return 0;
        }
    }
}
