/*
 * Writes a list of key/value records to a CSV file, and separately reads a semicolon-separated
 * GB2312 file into a DataTable. A title map drives the export: its keys pick record fields, its
 * values give the header text, data type and date format. Export picks or builds the output path,
 * prunes old generated files, writes the header line, then appends one line per record, quoting
 * each value according to its runtime type. Any exception inside Export is logged through
 * Log.Error and turns into a null return. readCsvTxt does not depend on Export: it skips two
 * leading lines, treats the first non-empty line as column names and the rest as rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace IXRERIA.Core
{
    /// <summary>
    /// Holds only static methods and keeps no state between calls.
    /// </summary>
    public class CsvTools
    {
        /// <summary>
        /// 导出CSV
        /// </summary>
        /// <param name="list">数据集</param>
        /// <param name="titles">标题</param>
        /// <param name="cFilePath">文件路径，为空时系统自动生成</param>
        /// <returns>生成的文件路径 Web路径</returns>
        public static string Export(List<object> list, Dictionary<string, ExportValue> titles, string cFilePath)
        {
            try
            {
                // cWebPath starts equal to the caller's path and only differs from cFilePath when
                // a path is generated below; that difference later marks the output folder as one
                // this method may prune.
                string cWebPath = cFilePath;
                if (string.IsNullOrWhiteSpace(cFilePath))
                {
                    // A GUID in "N" format is 32 hex digits with no dashes, so each call without a
                    // path gets a new file name, served as /csv/<name>.csv and stored under
                    // wwwroot/csv in the base directory.
                    string cFileName = Guid.NewGuid().ToString("N") + ".csv";
                    string cFolderName = "csv";
                    cWebPath = "/" + cFolderName + "/" + cFileName;
                    cFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wwwroot", cFolderName, cFileName);
                }
                FileInfo outputFileInfo = new FileInfo(cFilePath);
                // Creating the parent folder first lets the AppendAllLines calls below create the
                // file without a missing-directory error.
                if (!outputFileInfo.Directory.Exists)
                {
                    outputFileInfo.Directory.Create();
                }

                //清除过去生成的文件，只在系统自动生成的目录中
                if (cWebPath != cFilePath)
                {
                    // Runs only for generated paths, because a caller-supplied path makes cWebPath
                    // equal cFilePath, so a caller's folder is never pruned. In wwwroot/csv every
                    // .csv file created more than 60 minutes ago is deleted: one created 61
                    // minutes earlier goes, one created 59 minutes earlier stays.
                    foreach (FileInfo fi in outputFileInfo.Directory.GetFiles())
                    {
                        if (fi.Name.EndsWith(".csv"))
                        {
                            if ((DateTime.Now - fi.CreationTime).TotalMinutes > 60)
                            {
                                fi.Delete();
                            }
                        }
                    }
                }
                // All lines below are appended, so an existing file at a caller-supplied path must
                // be removed first or its old content would stay ahead of the new header.
                if (outputFileInfo.Exists)
                {
                    outputFileInfo.Delete();
                }

                // With null titles neither header nor rows are written, so the returned path names
                // no file, since any earlier file there was just deleted.
                if (null != titles)
                {
                    //添加标题头
                    StringBuilder srcTitle = new StringBuilder();
                    // The header cells follow the dictionary's enumeration order, and the data
                    // loop walks titles the same way, so header and values line up column by
                    // column. The header text is ExportValue.Value, not the dictionary key.
                    foreach (var item in titles)
                    {
                        if (srcTitle.Length > 0)
                        {
                            srcTitle.Append(",");
                        }
                        var val = item.Value;
                        var title = val.Value;
                        // Embedded quotes are doubled before the cell is wrapped in quotes: a
                        // title He said "hi" becomes "He said ""hi""".
                        if (title.IndexOf("\"") >= 0) title = title.Replace("\"", "\"\"");
                        srcTitle.Append("\"" + title + "\"");
                    }
                    List<string> titlelines = new List<string>() { srcTitle.ToString() };
                    // AppendAllLines creates the file if needed and ends each line with a newline.
                    // The file is opened and closed once for the header and once for each record.
                    File.AppendAllLines(cFilePath, titlelines, Encoding.UTF8);

                    //添加数据
                    foreach (var item in list)
                    {
                        // Each record must be a key/value collection, such as a dictionary or
                        // ExpandoObject. For anything else the cast yields null, the loop below
                        // throws, and the catch returns null for the whole export.
                        var scList = item as ICollection<KeyValuePair<string, object>>;
                        StringBuilder src = new StringBuilder();
                        // dic maps lower-cased field names to values and dic2 maps them to runtime
                        // type names. Two fields whose names differ only in case collide in Add,
                        // which aborts the export in the same way.
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        Dictionary<string, string> dic2 = new Dictionary<string, string>();
                        foreach (var pitem in scList)
                        {
                            var key = pitem.Key.ToLower();
                            var val = pitem.Value;
                            // A null value becomes an empty string, so it is recorded as
                            // System.String and later written as a quoted empty cell.
                            if (val == null) val = string.Empty;
                            var val_t = val.GetType().FullName;
                            dic2.Add(key, val_t);
                            dic.Add(key, val);
                        }
                        foreach (var pitem in titles)
                        {
                            if (src.Length > 0)
                            {
                                src.Append(",");
                            }
                            // Both sides are lower-cased, so titles match record fields regardless
                            // of case.
                            var key = pitem.Key.ToLower();
                            var val = pitem.Value;
                            // A present field gives its ToString text. An absent field gives null;
                            // val_d_t turns that into "" and dic2's fallback types it as string,
                            // so a missing field also comes out as a quoted empty cell.
                            var val_t = dic.ContainsKey(key) ? dic[key]?.ToString() ?? "" : null;
                            var val_d_type = dic2.ContainsKey(key) ? dic2[key] : "string";
                            var val_d_t = val_t ?? "";
                            var val_f_type = val.DataType ?? "";

                            // For a title typed datetime, a value that parses as a long is read as
                            // DateTime ticks and formatted, with yyyy-MM-dd HH:mm:ss as the
                            // default pattern; for example 0 becomes 0001-01-01 00:00:00. A value
                            // that doesn't parse keeps its text and its original type.
                            if (val_f_type.Equals("datetime", StringComparison.CurrentCultureIgnoreCase))
                            {
                                long lVal = 0;
                                if (long.TryParse(val_d_t, out lVal))
                                {
                                    val_d_type = "string";
                                    string cFormat = val.Format;
                                    if (string.IsNullOrWhiteSpace(cFormat)) cFormat = "yyyy-MM-dd HH:mm:ss";
                                    val_d_t = new DateTime(lVal).ToString(cFormat);
                                }

                            }
                            // dic2 holds full type names, so System.String and System.DateTime
                            // match these suffixes and are quoted with their inner quotes doubled.
                            // Other types, such as System.Int32 or System.Decimal, are written
                            // bare: 42 rather than "42".
                            if (val_d_type.EndsWith("string", StringComparison.CurrentCultureIgnoreCase) || val_d_type.EndsWith("datetime", StringComparison.CurrentCultureIgnoreCase))
                            {
                                if (val_d_t.IndexOf("\"") >= 0) val_d_t = val_d_t.Replace("\"", "\"\"");
                                src.Append("\"" + val_d_t + "\"");
                            }
                            else
                            {
                                src.Append(val_d_t ?? "");
                            }
                        }
                        List<string> lines = new List<string>() { src.ToString() };
                        File.AppendAllLines(cFilePath, lines, Encoding.UTF8);
                    }
                }

                // The caller gets the web-style path for a generated file and its own path
                // otherwise.
                return cWebPath;
            }
            catch (Exception ex)
            {
                // Any failure in path handling, pruning or writing ends here. The exception goes
                // to the default log and null is returned, even if part of the file was already
                // written.
                Log.Error(ex);
                return null;
            }
        }
        #region bak
        /// <summary>
        /// 读取CSV并转换为DataTable
        /// </summary>
        /// <param name="strpath">CSV文件路径</param>
        /// <returns>转换后内容</returns>
        public static DataTable readCsvTxt(string strpath)
        {
            // count holds the number of header columns and caps how many cells of each data row
            // are copied.
            int count = 0;
            bool First = true;
            DataTable dt = new DataTable("myTableName");
            DataColumn mycolumn;
            DataRow myrow;
            // Registering the code-pages provider makes GB2312 available to Encoding.GetEncoding
            // on .NET Core and later; without it the lookup throws.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            using StreamReader sr = new StreamReader(strpath, Encoding.GetEncoding("gb2312"));
            // The first two lines are discarded unread, so the header must be on the third line or
            // later.
            sr.ReadLine();
            sr.ReadLine();
            string strLine;
            while (null != (strLine = sr.ReadLine()))
            {
                // The separators are stripped only for this test. A line made up only of ; and ,
                // characters counts as empty and is skipped, whether it comes before or after the
                // header.
                string content = strLine.Replace(";", ",").Replace(",", "");
                if (content == "" || content == null)
                    continue;
                // Cells are split on semicolons only; commas and quotes are kept as part of the
                // cell text.
                string[] cells = strLine.Split(';');
                if (First)//将第一行作为标题
                {
                    First = false;
                    // Counters in this first group start at 0: the first occurrence keeps its bare
                    // name and later ones get 1, 2 and so on. The second group starts at 1, so
                    // every occurrence of those names is numbered.
                    int endpositionx = 0;
                    int endpositiony = 0;
                    int SpeedXY = 0;
                    int Mode = 0;
                    int SprayAmount = 0;
                    int SprayTime = 0;
                    int endpositionz = 1;
                    int speedz = 1;
                    int waveheight = 1;
                    int solderingtime = 1;
                    int lowervalue = 1;
                    int loweringtime = 1;
                    int tool = 1;
                    int zwhilemoving = 1;

                    count = cells.Length;
                    for (int i = 0; i < cells.Length; i++)
                    {

                        // A name is normalized by removing spaces and slashes, lower-casing it,
                        // and cutting everything from the first [. For example, End Position X
                        // [mm] becomes endpositionx.
                        string text = cells[i].Replace(" ", "").Replace("/", "").ToLower();
                        if (text.Contains("["))
                        {
                            text = text.Substring(0, text.IndexOf("["));
                        }
                        // First-group example: two endpositionx headers become endpositionx and
                        // endpositionx1.
                        if (text == "endpositionx")
                        {
                            if (endpositionx != 0)
                            {
                                text += endpositionx.ToString();
                            }
                            endpositionx++;
                        }
                        if (text == "endpositiony")
                        {
                            if (endpositiony != 0)
                            {
                                text += endpositiony.ToString();
                            }
                            endpositiony++;
                        }
                        if (text == "speedxy")
                        {
                            if (SpeedXY != 0)
                            {
                                text += SpeedXY.ToString();
                            }
                            SpeedXY++;
                        }
                        if (text == "mode")
                        {
                            if (Mode != 0)
                            {
                                text += Mode.ToString();
                            }
                            Mode++;
                        }


                        if (text == "sprayamount")
                        {
                            if (SprayAmount != 0)
                            {
                                text += SprayAmount.ToString();
                            }
                            SprayAmount++;
                        }
                        if (text == "spraytime")
                        {
                            if (SprayTime != 0)
                            {
                                text += SprayTime.ToString();
                            }
                            SprayTime++;
                        }
                        // Second-group example: two endpositionz headers become endpositionz1 and
                        // endpositionz2, and a bare endpositionz never appears.
                        if (text == "endpositionz")
                        {
                            text += endpositionz.ToString();
                            endpositionz++;
                        }
                        if (text == "speedz")
                        {
                            text += speedz.ToString();
                            speedz++;
                        }
                        if (text == "waveheight")
                        {
                            text += waveheight.ToString();
                            waveheight++;
                        }
                        if (text == "solderingtime")
                        {
                            text += solderingtime.ToString();
                            solderingtime++;
                        }
                        if (text == "lowervalue")
                        {
                            text += lowervalue.ToString();
                            lowervalue++;
                        }
                        if (text == "loweringtime")
                        {
                            text += loweringtime.ToString();
                            loweringtime++;
                        }
                        if (text == "tool")
                        {
                            text += tool.ToString();
                            tool++;
                        }
                        if (text == "zwhilemoving")
                        {
                            text += zwhilemoving.ToString();
                            zwhilemoving++;
                        }

                        // Names outside these groups are not deduplicated, so a repeated one makes
                        // Columns.Add throw a DuplicateNameException.
                        mycolumn = new DataColumn(text);
                        dt.Columns.Add(mycolumn);
                    }

                }
                else
                {
                    myrow = dt.NewRow();
                    // Only min(count, cells.Length) cells are copied. Extra cells are dropped,
                    // missing cells stay DBNull, and every value is stored as a string.
                    for (int j = 0; j < count && j < cells.Length; j++)
                    {
                        myrow[j] = cells[j];
                    }
                    dt.Rows.Add(myrow);
                }
            }
            sr.Close();
            return dt;
        }
        #endregion
    }

}
