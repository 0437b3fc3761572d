/*
 * Wraps NLog with a default logger configured from NLog.config and an on-demand cache of named
 * loggers, each loaded from its own NLog_<name>.config file in the base directory. Debug, Info and
 * Error send a message to the default logger when configName is blank, and otherwise to the named
 * logger. When the named logger can't be obtained, they print a console notice instead. Info and
 * both Error overloads swallow every exception, so a logging failure doesn't reach their caller;
 * Debug has no such guard.
 */
using NLog;
using NLog.Web;
using System;
using System.Collections.Generic;
using System.IO;

namespace IXRERIA.Core
{
    public static class Log
    {
        /// <summary>
        /// This caches named loggers by trimmed, lower-cased name, and entries are never removed.
        /// oLockDic serializes lookup and insertion across threads.
        /// </summary>
        private static Dictionary<string, NLog.Logger> dic = new Dictionary<string, NLog.Logger>();
        private static object oLockDic = new object();

        public static NLog.Logger GetLogger(string key)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(key)) return null;
                // The name is normalized, so " Orders " and "orders" share one logger and one
                // file, NLog_orders.config.
                string cKey = key.Trim().ToLower();
                NLog.Logger rlogger = null;
                lock (oLockDic)
                {
                    if (dic.ContainsKey(cKey))
                    {
                        rlogger = dic[cKey];
                    }
                    else
                    {
                        // Each name gets its own LogFactory, so its configuration stays separate
                        // from the default logger's and from other names'.
                        var factory = new NLog.LogFactory();
                        var configFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory ?? "", "NLog_" + cKey + ".config");
                        factory.Configuration = new NLog.Config.XmlLoggingConfiguration(configFile);
                        rlogger = factory.GetCurrentClassLogger();
                        // Only loggers that load successfully are cached. A failure inside the
                        // lock skips Add, so the next call tries to load the file again.
                        dic.Add(cKey, rlogger);
                    }
                }
                return rlogger;
            }
            catch (Exception ex)
            {
                // The failure is recorded on the default logger. No configName is passed, so this
                // call doesn't go back into GetLogger.
                Log.Error(ex);
                return null;
            }
        }


        /// <summary>
        /// Static fields are initialized before Log is first used, so this default logger from
        /// NLog.config exists before any method runs.
        /// </summary>
        private static NLog.Logger logger = NLogBuilder.ConfigureNLog("NLog.config").GetCurrentClassLogger();


        /// <summary>
        /// 记录 Debug
        /// </summary>
        /// <param name="cMsg">日志</param>
        public static void Debug(string cMsg, string configName = null)
        {
            if (string.IsNullOrWhiteSpace(configName))
            {
                // Debug has no try/catch, unlike the other methods, so exceptions from NLog reach
                // the caller.
                logger.Debug(cMsg);
            }
            else
            {
                var l = Log.GetLogger(configName);
                if (null == l) Console.WriteLine("未找到NLog配置文件" + configName);
                else l.Debug(cMsg);
            }
        }

        /// <summary>
        /// 记录 Info
        /// </summary>
        /// <param name="cMsg">日志</param>
        public static void Info(string cMsg, string configName = null)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(configName))
                {
                    logger.Info(cMsg);
                }
                else
                {
                    var l = Log.GetLogger(configName);
                    if (null == l)
                    {
                        Console.WriteLine("未找到NLog配置文件" + configName);
                        return;
                    }
                    l.Info(cMsg);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 记录 Error
        /// </summary>
        /// <param name="ex">异常信息</param>
        public static void Error(Exception ex, string configName = null)
        {
            try
            {
                // The text combines HResult, message, stack trace and source, plus the inner
                // exception's stack trace and source but not its message. A null ex throws here
                // and is swallowed, so nothing is logged.
                string cMessage = "HResult=" + ex.HResult.ToString() + Environment.NewLine + ex.Message + Environment.NewLine;
                cMessage += ex.StackTrace + Environment.NewLine;
                cMessage += ex.Source + Environment.NewLine;
                if (null != ex.InnerException)
                {
                    cMessage += ex.InnerException.StackTrace + Environment.NewLine;
                    cMessage += ex.InnerException.Source + Environment.NewLine;
                }
                if (string.IsNullOrWhiteSpace(configName))
                {
                    logger.Error(cMessage);
                }
                else
                {
                    var l = Log.GetLogger(configName);
                    if (null == l)
                    {
                        Console.WriteLine("未找到NLog配置文件" + configName);
                        return;
                    }
                    l.Error(cMessage);
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 记录 Error
        /// </summary>
        /// <param name="cMsg">日志内容</param>
        public static void Error(string cMsg, string configName = null)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(configName))
                {
                    logger.Error(cMsg);
                }
                else
                {
                    var l = Log.GetLogger(configName);
                    if (null == l)
                    {
                        Console.WriteLine("未找到NLog配置文件" + configName);
                        return;
                    }
                    l.Error(cMsg);
                }

            }
            catch (Exception)
            {

            }
        }
    }
}
