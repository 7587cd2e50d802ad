using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Text;
using log4net;
using log4net.Appender;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.XmlSerialization;
using Brarovo.Framework.Xml;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Runs each collector in order into one archive, then adds the run parameters and this run's
    /// own log file.
    /// </summary>
    public sealed class AggregateCollector : ICollector
    {
        private const string LogToOutputAppenderName = "DataCollectingFileAppender";
        
        private readonly ILog log = LogManager.GetLogger(typeof (AggregateCollector));
        private readonly IEnumerable<ICollector> collectors;

        public AggregateCollector(IEnumerable<ICollector> collectors)
        {
            this.collectors = collectors;
        }

        public void Collect(UsersHelper usersHelper, CollectorParameters parameters, ZipArchive zipFile)
        {
            if (usersHelper == null)
                throw new ArgumentNullException("usersHelper");
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            // A failing collector is logged and skipped, so the rest still run and the archive
            // still gets built.
            foreach (var collector in collectors)
            {
                try
                {
                    log.InfoFormat("Running {0}...", collector.GetType());
                    collector.Collect(usersHelper, parameters, zipFile);
                }
                catch (Exception e)
                {
                    log.Error(string.Format("Error on {0}", collector.GetType()), e);
                }
            }

            // Written after the loop, so the archive gets parameters and log even if every
            // collector failed.
            WriteParametersToOutput(parameters, zipFile);
            // Added last, so the log already holds every collector's entries; any later log lines
            // are missed.
            WriteLogFileToOutput(zipFile);
        }

        private static void WriteParametersToOutput(CollectorParameters parameters, ZipArchive zipFile)
        {
            var stringWriter = new Serializer.StringWriterWithEncoding(Encoding.UTF8);
            ObjectStateSaver.SaveObjectState(stringWriter, parameters);
            // The string is encoded as UTF-8, matching the encoding the writer declares.
            var serializedParameters = stringWriter.Encoding.GetBytes(stringWriter.ToString());

            ZipHelper.AddEntry(zipFile, "CollectorParameters.xml", serializedParameters);
        }

        private static void WriteLogFileToOutput(ZipArchive zipFile)
        {
            // Only file appenders on the root logger are examined.
            var appenders = ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Appenders.OfType<FileAppender>();

            // Only the appender with this name is copied; with none configured, no log file is
            // added.
            foreach (var appender in appenders.Where(appender => appender.Name == LogToOutputAppenderName))
            {
                ZipHelper.AddFile(zipFile, appender.File);
            }
        }
    }
}
