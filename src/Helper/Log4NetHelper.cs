/*
 * Static wrapper around one shared log4net logger. The static constructor loads log4net settings
 * once, and every Error, Debug, Info, Warn and Fatal overload forwards to that logger.
 * InitLog4netConfigPathAndFileName can later reload the settings from a named XML file, watch that
 * file, and redirect the appender named LogFileAppender to a chosen log file. LogHelper inherits
 * these methods.
 */
using log4net;
using log4net.Appender;
using log4net.Repository;
using System;

namespace Helper
{
    /// <summary>
    /// 数据基础  Log日志记录操作   依赖于log4net.dll
    /// </summary>
    public class Log4NetHelper
    {
        /// <summary>
        /// Set to true by the static constructor and again by a successful reconfiguration.
        /// </summary>
        static bool IsLog4netInitialized = false;
        static ILog m_Log4netLogger;

        /// <summary>
        /// Runs before any static member is first used, so every logging call finds a logger.
        /// Configure() with no arguments reads the log4net section of the application's
        /// configuration file.
        /// </summary>
        static Log4NetHelper()
        {
            log4net.Config.XmlConfigurator.Configure();
            Log4NetHelper.m_Log4netLogger = LogManager.GetLogger(typeof(Log4NetHelper));
            Log4NetHelper.IsLog4netInitialized = true;
        }

        /// <summary>
        /// All four path parts must be non-blank. A null argument throws NullReferenceException at
        /// Trim instead of returning false. Folder and file are joined with a backslash, so the
        /// folder arguments should have no trailing one. When IsAppenderIsFileName is false, the
        /// log file is named from the current date as yyyyMMdd.log.
        /// </summary>
        public static bool InitLog4netConfigPathAndFileName(string pConfigFilePath, string pConfigFileName, string pLogPath, string pLogFileName, bool IsAppenderIsFileName = true)
        {//参考 http://net-informations.com/faq/xml/log4net.htm
            if (!string.IsNullOrEmpty(pConfigFilePath.Trim()) && !string.IsNullOrEmpty(pConfigFileName.Trim())
                && !string.IsNullOrEmpty(pLogPath.Trim()) && !string.IsNullOrEmpty(pLogFileName.Trim()))
            {
                // ConfigureAndWatch reloads the configuration whenever this file changes on disk.
                log4net.Config.XmlConfigurator.ConfigureAndWatch(new System.IO.FileInfo(pConfigFilePath + @"\" + pConfigFileName));
                Log4NetHelper.IsLog4netInitialized = true;
                // Appenders are read from the executing assembly's repository, which the
                // configuration above fills.
                ILoggerRepository Repository = LogManager.GetRepository(System.Reflection.Assembly.GetExecutingAssembly());
                IAppender[] aAppender = Repository.GetAppenders();
                foreach (IAppender item in aAppender)
                {
                    // Matched by exact name. The cast requires this appender to be a
                    // RollingFileAppender and throws InvalidCastException otherwise.
                    if (item.Name == "LogFileAppender")
                    {
                        // ActivateOptions releases the old log file and opens the new path; the
                        // appender stays attached, so logging goes on into the new file.
                        ((log4net.Appender.RollingFileAppender)item).File = pLogPath + @"\" + (IsAppenderIsFileName ? pLogFileName : DateTime.Now.ToString("yyyyMMdd") + ".log");
                        ((log4net.Appender.RollingFileAppender)item).ActivateOptions();
                    }
                }
                // Here every appender is cast, not only LogFileAppender, so this branch requires
                // all configured appenders to be RollingFileAppenders.
                if (IsAppenderIsFileName)
                {
                    foreach (IAppender item in aAppender)
                    {
                        ((log4net.Appender.RollingFileAppender)item).PreserveLogFileNameExtension = false;
                    }
                }
                return true;
            }
            // On false nothing is changed, and the logger set up by the static constructor stays
            // in use.
            return false;
        }

        /// <summary>
        /// Overloads that take an Exception hand it to log4net, which logs its details along with
        /// the message.
        /// </summary>
        public static void Error(string pMsg, Exception pEx)
        {
            Log4NetHelper.m_Log4netLogger.Error(pMsg, pEx);
        }

        public static void Error(string pMsg)
        {
            Log4NetHelper.m_Log4netLogger.Error(pMsg);
        }

        public static void Debug(string pMsg, Exception pEx)
        {
            Log4NetHelper.m_Log4netLogger.Debug(pMsg, pEx);
        }

        public static void Debug(string pMsg)
        {
            Log4NetHelper.m_Log4netLogger.Debug(pMsg);
        }

        public static void Info(string pMsg, Exception pEx)
        {
            Log4NetHelper.m_Log4netLogger.Info(pMsg, pEx);
        }

        public static void Info(string pMsg)
        {
            Log4NetHelper.m_Log4netLogger.Info(pMsg);
        }

        public static void Warn(string pMsg, Exception pEx)
        {
            Log4NetHelper.m_Log4netLogger.Warn(pMsg, pEx);
        }

        public static void Warn(string pMsg)
        {
            Log4NetHelper.m_Log4netLogger.Warn(pMsg);
        }

        public static void Fatal(string pMsg, Exception pEx)
        {
            Log4NetHelper.m_Log4netLogger.Fatal(pMsg, pEx);
        }

        public static void Fatal(string pMsg)
        {
            Log4NetHelper.m_Log4netLogger.Fatal(pMsg);
        }
    }
}
