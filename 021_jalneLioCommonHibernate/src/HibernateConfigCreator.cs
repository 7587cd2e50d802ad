using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Xml;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Cfg;

namespace jalneLio.Common.Hibernate
{
	/// <summary>
	/// Класс для создания конфига NHibernate.
	/// </summary>
	public class HibernateConfigCreator
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(HibernateConfigCreator));
		/// <summary>
		/// Создает конфигурацию для NHibernate.
		/// </summary>
		/// <param name="filePath">Путь к файлу конфигурации для NHibernate.</param>
		/// <param name="connectionString">Строка подключения</param>
		/// <param name="commandTimeout">Таймаут выполнения NHibernate комманд</param>
		/// <param name="vendorSpecificFactory">Фабрика для работы с БД</param>
		public static Configuration Create(string filePath, int commandTimeout,  IVendorSpecificFactory vendorSpecificFactory, string connectionString = null)
		{
			// The path is resolved against the current directory, so a relative filePath depends
			// on where the process runs from.
			var configurationFilePath = Path.Combine(FileUtil.GetCurrentDirPath(), filePath);
			if (!File.Exists(configurationFilePath))
			{
				throw new FileNotFoundException(configurationFilePath);
			}
			var driverClass = vendorSpecificFactory.GetDriverClass();
			var dialectString = vendorSpecificFactory.GetDialectString();
			var xmlStringBody = "";
			using (TextReader reader = new StreamReader(configurationFilePath))
			{
				xmlStringBody = reader.ReadToEnd();
			}
			// An explicit connection string wins, and a null or whitespace one falls back to the
			// vendor factory's helper.
			if (String.IsNullOrWhiteSpace(connectionString))
			{
				connectionString = vendorSpecificFactory.GetConnectionStringHelper().GetConnectionString();
			}
			// Invariant culture keeps the timeout as plain digits regardless of the thread
			// culture.
			xmlStringBody = xmlStringBody.Replace("command_timeout.placeholder", commandTimeout.ToString(CultureInfo.InvariantCulture));
			xmlStringBody = xmlStringBody.Replace("driver_class.placeholder", driverClass);
			xmlStringBody = xmlStringBody.Replace("dialect.placeholder", dialectString);
			// This logs the whole config with the connection string placeholder still in place.
			Log.DebugFormat("NHibernate config:\r\n{0}", xmlStringBody);
			// The connection string is escaped so XML special characters such as an
			// ampersand do not break the XML.
			xmlStringBody = xmlStringBody.Replace("connection_string.placeholder", SecurityElement.Escape(connectionString));
			XmlReader xmlReader = XmlReader.Create(new StringReader(xmlStringBody));
			Configuration configuration = new Configuration();
			configuration.Configure(xmlReader);
			return configuration;
		}
	}
}
