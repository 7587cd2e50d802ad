/*
 * Builds and reads SQL Server connection strings from the shared database configuration, on top of
 * the base helper. The methods that read the main connection string go through GetBuilder. Any of
 * them therefore throws ArgumentException when that string names no initial catalog. The scheduler
 * database name comes from a separate connection string that may be absent.
 */
using System;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.Helpers;

namespace daldeZa.MsSql
{
	internal class MsSqlConnectionStringHelper : BaseConnectionStringHelper
	{
		public MsSqlConnectionStringHelper(DatabaseConfigContainer databaseConfigContainer, bool isTestEnvironment) : base(databaseConfigContainer, isTestEnvironment)
		{
		}

		public override DbConnectionStringBuilder GetBuilder()
		{
			var builder = new SqlConnectionStringBuilder(DatabaseConfigContainer.ConnectionString);
			if (string.IsNullOrEmpty(builder.InitialCatalog))
				throw new ArgumentException("Initial catalog must be defined.");
			return builder;
		}

		public override string GetDatabaseName()
		{
			return ((SqlConnectionStringBuilder) GetBuilder()).InitialCatalog;
		}

		public override string GetQuartzDatabaseName()
		{
			var quartzConnectionString = GetQuartzConnectionString();
			if (quartzConnectionString != null)
			{
				var quartzConnStringBuilder = new SqlConnectionStringBuilder(quartzConnectionString);
				return quartzConnStringBuilder.InitialCatalog;
			}
			return null;
		}

		/// <summary>
		/// With no argument, the configured string is parsed through GetBuilder. The user ID and
		/// password are then overwritten on that builder before its text is returned.
		/// </summary>
		public override string GetPasswordFreeConnectionString(string connectionString = null)
		{
			var builder = (connectionString == null ? GetBuilder() : new SqlConnectionStringBuilder(connectionString)) as SqlConnectionStringBuilder;
			builder.UserID = "";
			builder.Password = "";
			return builder.ConnectionString;
		}

		protected override string ConnectionStringBuilderDatabaseKey
		{
			get { return "database"; }
		}
	}
}
