/*
 * Lazily builds one process-wide FreeSql instance over the SQLite file data/config.db under the
 * application base directory, first copying config.db.src there if the file is absent.
 * GetRepositoryUnitOfWork builds on GetInstance. Both return null instead of throwing, logging the
 * exception.
 */
using FreeSql;
using System;
using System.IO;

namespace IXRERIA.Core.ixreria.system.config
{
  public static class DbConfig
  {
    static IFreeSql fsql = null;
    static object oLock = new object();
    /// <summary>
    /// 获取数据库操作对象
    /// </summary>
    /// <returns></returns>
    public static IFreeSql GetInstance()
    {
      try
      {
        // Unlocked fast path; the field is checked again inside the lock because two threads can
        // both see null here.
        if (fsql != null)
          return fsql;
        // With base directory /app/ this yields /app/data/config.db.
        string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory ?? "", "data", "config.db");
        FileInfo dbfile = new FileInfo(filePath);
        Console.WriteLine("config.db path：" + filePath);

        string connString = "Data Source=" + filePath;
        lock (oLock)
        {
          // On first run the database is copied from the bundled template. The copy refuses to
          // overwrite, so it happens under the lock, where only the first caller finds no file.
          if (!dbfile.Exists)
          {
            string originalfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory ?? "", "config.db.src");
            if (!File.Exists(originalfile))
            {
              Console.ForegroundColor = ConsoleColor.Red;
              Console.WriteLine("未找到配置文件:" + originalfile);
              Console.ResetColor();
              // The field stays null, so a later call repeats the whole check.
              return null;
            }
            // File.Copy does not create missing folders, so the data directory is made first.
            if (!dbfile.Directory.Exists)
            {
              dbfile.Directory.Create();
            }
            File.Copy(originalfile, filePath, false);
          }
          if (fsql == null)
          {
            fsql = new FreeSql.FreeSqlBuilder()
                .UseConnectionString(DataType.Sqlite, connString)
                .Build();
            fsql.Aop.CurdAfter += Aop_CurdAfter;
          }
        }
        return fsql;
      }
      catch (Exception ex)
      {
        Log.Error(ex);
        return null;
      }
    }

    private static void Aop_CurdAfter(object sender, FreeSql.Aop.CurdAfterEventArgs e)
    {

    }

    /// <summary>
    /// 开启事务
    /// </summary>
    /// <returns></returns>
    public static IRepositoryUnitOfWork GetRepositoryUnitOfWork()
    {
      try
      {
        if (fsql == null)
        {
          fsql = GetInstance();
        }
        if (fsql == null)
          return null;
        // Each call creates a new unit of work over the shared instance.
        return fsql.CreateUnitOfWork();
      }

      catch (Exception ex)
      {
        Log.Error(ex);
        return null;
      }
    }
  }
}
