using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Connection;
using jalneLio.Common.Logging;
using NHibernate.Cfg;

namespace jalneLio.Common.Hibernate
{
    public sealed class HibernateConfigCreator
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(HibernateConfigCreator), "DbMaintenance");

        public static readonly string[] KeysToHideValues = {"Password=", "Pwd="};

        public static readonly char[] ConfigValueDelimiters = {';', '<'};        

        public static Configuration Create(
            string filePath,
            int commandTimeout,
            IVendorSpecificFactory vendorSpecificFactory,
            string connectionString = null)
        {
            string path = Path.Combine(FileUtil.GetCurrentDirPath(), filePath);

            if (!File.Exists(path))
            {
                throw new FileNotFoundException(path);
            }

            string driverClass = vendorSpecificFactory.GetDriverClass();
            string dialect = vendorSpecificFactory.GetDialectString();


            string xml;

            using (TextReader reader = new StreamReader(path))
            {
                xml = reader.ReadToEnd();
            }

            // A null, empty or whitespace-only argument falls back to the vendor helper, so a
            // blank override never reaches the template.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                var connectionStringHelper = vendorSpecificFactory.GetConnectionStringHelper();
                connectionString = connectionStringHelper.GetConnectionString();
            }

            // Replace substitutes every occurrence of each placeholder; any placeholder missing
            // from the template is left unchanged without error.
            // Invariant culture keeps the timeout as plain digits, such as 30, whatever the
            // process culture is.
            xml = xml.Replace("command_timeout.placeholder", commandTimeout.ToString(CultureInfo.InvariantCulture));
            xml = xml.Replace("driver_class.placeholder", driverClass);
            xml = xml.Replace("dialect.placeholder", dialect);

            // Passwords are masked up to the next ';' or '<', so "Pwd=x;" inside an XML element
            // hides only x. The log gets the connection string unescaped, so an escaped '&amp;'
            // cannot end the masking early.
            string xmlForLogging = ConfigHelper.WipeValues(xml.Replace("connection_string.placeholder", connectionString), KeysToHideValues, ConfigValueDelimiters);
            Log.Debug("NHibernate config:\r\n" + xmlForLogging);
            // The connection string is XML-escaped, so a value with '&' or '<' keeps the XML valid.
            xml = xml.Replace("connection_string.placeholder", SecurityElement.Escape(connectionString));

            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml)))
            {
                Configuration config = new Configuration();

                config.Configure(xmlReader);
                // Set after Configure so this provider always overrides any provider named in the
                // template.
                config.SetProperty(NHibernate.Cfg.Environment.ConnectionProvider, typeof(DiagnosticConnectionProvider).AssemblyQualifiedName);

                return config;
            }
        }        
    }
}
