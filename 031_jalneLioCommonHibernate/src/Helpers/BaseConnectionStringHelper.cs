using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using jalneLio.Common.Domain;
using jalneLio.Common.Hibernate.DAL;
using Brarovo.Framework.Common;

namespace jalneLio.Common.Hibernate.Helpers
{
    /// <summary>
    /// Класс-helper для работы со строками подключения
    /// </summary>
    public abstract class BaseConnectionStringHelper : IConnectionStringHelper
    {
        /// <summary>
        /// Контейнер с конфигом подключения к БД
        /// </summary>
        protected readonly DatabaseConfigContainer DatabaseConfigContainer;

        public abstract DbConnectionStringBuilder GetBuilder();
        public abstract string GetDatabaseName();
        public abstract string GetQuartzDatabaseName();
        public abstract string GetPasswordFreeConnectionString(string connectionString = null);

        protected abstract string ConnectionStringBuilderDatabaseKey { get; }

        protected BaseConnectionStringHelper(DatabaseConfigContainer databaseConfigContainer, bool isTestEnvironment)
        {
            DatabaseConfigContainer = TransformConfigContainerForTestEnvironment(databaseConfigContainer, isTestEnvironment);
        }

        /// <summary>
        /// Строка подключения к master-db
        /// </summary>
        public virtual string GetMasterConnectionString()
        {
            return DatabaseConfigContainer.MasterConnectionString;
        }

        /// <summary>
        /// Строка подключения к БД
        /// </summary>
        public virtual string GetConnectionString()
        {
            return DatabaseConfigContainer.ConnectionString;
        }

        /// <summary>
        /// Строка подключения к БД Quartz
        /// </summary>
        public string GetQuartzConnectionString()
        {
            return DatabaseConfigContainer.QuartzConnectionString;
        }

        /// <summary>
        /// Only the main and Quartz connection strings get the drive suffix; the master connection
        /// string is kept as is.
        /// </summary>
        private DatabaseConfigContainer TransformConfigContainerForTestEnvironment(DatabaseConfigContainer dbConfigContainer, bool isTestEnvironment)
        {
            if (!isTestEnvironment)
            {
                return dbConfigContainer;
            }

            return new DatabaseConfigContainer
            (
                CreateConnectionStringForTestEnvironment(dbConfigContainer.ConnectionString),
                dbConfigContainer.MasterConnectionString,
                dbConfigContainer.QuartzConnectionString.IfNotNull(CreateConnectionStringForTestEnvironment)
            );
        }

        // Чтобы экземпляры, запущенные с разных дисков, не работали с одной и той же БД, к имени базы добавляется буква диска.
        public string CreateConnectionStringForTestEnvironment(string sourceConnectionString)
        {
            // For a current directory of "D:\work" this gives 'd', so the suffix is "_d".
            char diskLetter = Path.GetPathRoot(Environment.CurrentDirectory).ToLowerInvariant().FirstOrDefault();
            // With no latin drive letter, such as a UNC path, the string is returned unchanged.
            if (!EncodingHelper.IsLatinLetter(diskLetter))
            {
                return sourceConnectionString;
            }

            string appendix = $"_{diskLetter}";

            DbConnectionStringBuilder connectionStringBuilder = new DbConnectionStringBuilder
            {
                ConnectionString = sourceConnectionString
            };
            // The key comes from the concrete builder, since providers name the database entry
            // differently.
            object dbName = connectionStringBuilder[ConnectionStringBuilderDatabaseKey];

            // Если имя базы уже оканчивается суффиксом диска, повторно он не добавляется
            if (!dbName.ToString().EndsWith(appendix))
            {
                // For database "Brarovo" and drive d this yields "Brarovo_d".
                connectionStringBuilder[ConnectionStringBuilderDatabaseKey] += appendix;
            }

            return connectionStringBuilder.ConnectionString;
        }
    }
}
