using System.IO;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace ValvaTo.Helper.Log
{
    /// <summary>
    /// Writes the app's log through log4net into a daily file under LogsFolderPath. Lines logged
    /// before Init go nowhere.
    /// </summary>
    public static class LogHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LogHelper));

        /// <summary>
        /// 日志目录：应用数据目录下的 Logs
        /// </summary>
        public static string LogsFolderPath
        {
            get
            {
                var directory = Path.Combine(ServiceSystem.AppFolder, "Logs");
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);
                return directory;
            }
        }

        /// <summary>
        /// Sets up the rolling log file; debug lines are written only when isDebug is true.
        /// </summary>
        public static void Init(bool isDebug)
        {
            var layout = new PatternLayout("%date [%thread] %-5level - %message%newline");
            layout.ActivateOptions();
            var appender = new RollingFileAppender
            {
                File = Path.Combine(LogsFolderPath, "log"),
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Date,
                DatePattern = "'_'yyyyMMdd'.log'",
                StaticLogFileName = false,
                LockingModel = new FileAppender.MinimalLock(),
                Layout = layout,
            };
            appender.ActivateOptions();

            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(LogHelper).Assembly);
            hierarchy.Root.RemoveAllAppenders();
            hierarchy.Root.AddAppender(appender);
            hierarchy.Root.Level = isDebug ? Level.Debug : Level.Info;
            hierarchy.Configured = true;
        }

        public static void Info(string msg)
        {
            log.Info(msg);
        }

        public static void Error(string msg)
        {
            log.Error(msg);
        }

        public static void Debug(string msg)
        {
            log.Debug(msg);
        }
    }
}
