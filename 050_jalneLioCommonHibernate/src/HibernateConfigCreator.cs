/*
 * Builds an NHibernate Configuration from an XML template on disk by plain text substitution.
 * Create resolves the file path and asks the vendor factory for the driver class and dialect. It
 * reads the whole template and replaces four placeholders with the connection string, command
 * timeout, driver and dialect. It logs the result with the connection string masked, then feeds
 * the finished XML to Configuration.Configure. A missing file fails before the vendor factory is
 * called.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;
using jalneLio.Common.Logging;

using NHibernate.Cfg;

using jalneLio.Common.Domain.DAL;

namespace jalneLio.Common.Hibernate
{
    public class HibernateConfigCreator
    {
        private static readonly ILog log = DaldeZaLogManager.GetLogger(typeof(HibernateConfigCreator));

        public static Configuration Create(
            string filePath,
            string connectionString,
            int commandTimeout,
            IVendorSpecificFactory vendorSpecificFactory)
        {
            // Path.Combine returns filePath unchanged when it is already rooted, so an absolute
            // path ignores the current directory.
            var fullFilePath = Path.Combine(FileUtil.GetCurrentDirPath(), filePath);
            if (!File.Exists(fullFilePath))
            {
                throw new FileNotFoundException(fullFilePath);
            }

            var driverClass = vendorSpecificFactory.GetDriverClass();
            var dialect = vendorSpecificFactory.GetDialect();

            string nhibernateConfig;
            using (TextReader tr = new StreamReader(fullFilePath))
            {
                nhibernateConfig = tr.ReadToEnd();
            }

            // Plain text replacement: every occurrence of each placeholder is substituted; the
            // connection string is XML-escaped before it goes into the XML.
            var escapedConnectionString = SecurityElement.Escape(connectionString);
            nhibernateConfig = nhibernateConfig.Replace("connection_string.placeholder", escapedConnectionString);
            // Invariant culture keeps the timeout as plain digits, e.g. 30 becomes "30" whatever
            // the thread culture is.
            nhibernateConfig = nhibernateConfig.Replace("command_timeout.placeholder", commandTimeout.ToString(CultureInfo.InvariantCulture));
            nhibernateConfig = nhibernateConfig.Replace("driver_class.placeholder", driverClass);
            nhibernateConfig = nhibernateConfig.Replace("dialect.placeholder", dialect);

            // The empty check is needed because string.Replace throws on an empty search value;
            // with an empty connection string there is nothing to mask and the config is logged as
            // it is.
            log.DebugFormat("NHibernate config:\r\n{0}",
                string.IsNullOrEmpty(escapedConnectionString) ? nhibernateConfig : nhibernateConfig.Replace(escapedConnectionString, "***"));

            var nhibernateConfigReader = XmlReader.Create(new StringReader(nhibernateConfig));

            var configuration = new Configuration();
            configuration.Configure(nhibernateConfigReader);

            return configuration;
        }
    }
}
