/*
 * Base class for connection string helpers. The master and Quartz connection strings are read
 * straight from the DatabaseConfigContainer given to the constructor. Subclasses supply the
 * connection string builder and the database name.
 */
using System.Data.Common;
using jalneLio.Common.Domain;

namespace jalneLio.Common.Hibernate.Helpers
{
	public abstract class BaseConnectionStringHelper : IConnectionStringHelper
	{
		protected readonly DatabaseConfigContainer DatabaseConfigContainer;

		protected BaseConnectionStringHelper(DatabaseConfigContainer databaseConfigContainer)
		{
			DatabaseConfigContainer = databaseConfigContainer;
		}

		public virtual string GetMasterConnectionString()
		{
			return DatabaseConfigContainer.MasterConnectionString;
		}

		public abstract DbConnectionStringBuilder GetBuilder();

		public string GetQuartzConnectionString()
		{
			return DatabaseConfigContainer.QuartzConnectionString;
		}

		public abstract string GetDatabaseName();
	}
}
