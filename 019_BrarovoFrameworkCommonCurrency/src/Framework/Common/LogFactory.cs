using System;
using System.IO;
using log4net;
using log4net.Config;

namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Configures log4net once for the process and hands out its loggers.
    /// </summary>
    public sealed class LogFactory
    {
        /// <summary>
        /// Name of the log4net global property that holds the logs folder; a config file uses it
        /// as %property{LogsBasePath} in its file paths.
        /// </summary>
        public const string LogsBasePathProperty = "LogsBasePath";

        public static LogFactory Instance { get; } = new LogFactory();

        private LogFactory()
        {
        }

        /// <summary>
        /// Reads the log4net config file, with its file appenders writing under the logs folder,
        /// and re-reads it when the file changes.
        /// </summary>
        public void ConfigureFromConfig(string configFilePath, string logsFolder)
        {
            GlobalContext.Properties[LogsBasePathProperty] = logsFolder;
            XmlConfigurator.ConfigureAndWatch(new FileInfo(configFilePath));
        }

        public ILog GetLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }
    }
}
