/*
 * Holds the main, master and Quartz connection strings, while derived classes supply the builder,
 * the database names, the database key and the password-free form. For a test environment the
 * constructor rewrites the main and Quartz strings once, adding an underscore and the current
 * directory's lowercase drive letter to the database name. The master string is left as given. The
 * concrete getters here read the stored result.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using jalneLio.Common.Domain;
using Brarovo.Framework.Common;

namespace jalneLio.Common.Hibernate.Helpers
{
    public abstract class BaseConnectionStringHelper : IConnectionStringHelper
    {
        protected readonly DatabaseConfigContainer DatabaseConfigContainer;

        protected BaseConnectionStringHelper(DatabaseConfigContainer databaseConfigContainer, bool isTestEnvironment)
        {
            // This reads the abstract ConnectionStringBuilderDatabaseKey during base construction,
            // so its override must not rely on state set by a derived constructor.
            DatabaseConfigContainer = TransformConfigContainerForTestEnvironment(databaseConfigContainer, isTestEnvironment);
        }

        public abstract DbConnectionStringBuilder GetBuilder();

        public virtual string GetMasterConnectionString()
        {
            return DatabaseConfigContainer.MasterConnectionString;
        }

        public virtual string GetConnectionString()
        {
            return DatabaseConfigContainer.ConnectionString;
        }

        public abstract string GetDatabaseName();

        public string GetQuartzConnectionString()
        {
            return DatabaseConfigContainer.QuartzConnectionString;
        }

        public abstract string GetQuartzDatabaseName();

        public abstract string GetPasswordFreeConnectionString(string connectionString = null);

        private DatabaseConfigContainer TransformConfigContainerForTestEnvironment(DatabaseConfigContainer dbConfigContainer, bool isTestEnvironment)
        {
            if (!isTestEnvironment)
            {
                return dbConfigContainer;
            }

            // Only the main and Quartz strings are rewritten; the Quartz string goes through
            // IfNotNull with the same transform.
            var result = new DatabaseConfigContainer(
                CreateConnectionStringForTestEnvironment(dbConfigContainer.ConnectionString),
                dbConfigContainer.MasterConnectionString,
                dbConfigContainer.QuartzConnectionString.IfNotNull(CreateConnectionStringForTestEnvironment)
            );
            return result;
        }

        public string CreateConnectionStringForTestEnvironment(string sourceConnectionString)
        {
            // For a current directory of "C:\work\app" the root "C:\" gives 'c'; if the path has
            // no root, FirstOrDefault yields '\0'.
            var driverLetter = Path.GetPathRoot(Environment.CurrentDirectory).ToLowerInvariant().FirstOrDefault();
            if (!EncodingHelper.IsLatinLetter(driverLetter)) return sourceConnectionString;
            var addition = "_" + driverLetter;
            var connectionStringBuilder = new DbConnectionStringBuilder { ConnectionString = sourceConnectionString };
            // The database key must be present in the string. The EndsWith check keeps the rewrite
            // idempotent: "Shop" becomes "Shop_c", and "Shop_c" stays as it is.
            if (!connectionStringBuilder[ConnectionStringBuilderDatabaseKey].ToString().EndsWith(addition))
            {
                connectionStringBuilder[ConnectionStringBuilderDatabaseKey] += addition;
            }
            return connectionStringBuilder.ConnectionString;
        }

        protected abstract string ConnectionStringBuilderDatabaseKey { get; }
    }
}
