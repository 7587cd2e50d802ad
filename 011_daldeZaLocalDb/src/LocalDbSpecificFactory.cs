using System;
using daldeZa.MsSql;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;

namespace daldeZa.LocalDb
{
	/// <summary>
	/// SQL Server LocalDB: the SQL Server parts with LocalDB connection strings and a database the
	/// initializer creates in the POS data folder.
	/// </summary>
	public class LocalDbSpecificFactory : MsSqlSpecificFactory
	{
		private readonly Lazy<LocalDbDbInitializer> dbInitializerHolder;

		public LocalDbSpecificFactory(DatabaseConfigContainer databaseConfigContainer, bool isTestEnvironment)
			: base(new LocalDbConnectionStringHelper(databaseConfigContainer, isTestEnvironment))
		{
			dbInitializerHolder = new Lazy<LocalDbDbInitializer>(() =>
				new LocalDbDbInitializer(ConnectionStringHelper, AppEnvironment.GetAppDataLocation(CommonConstants.PosServerProductName)));
		}

		public override DbTypes DbType => DbTypes.LocalDb;

		public override DbInitializer GetDbInitializer()
		{
			return dbInitializerHolder.Value;
		}
	}
}
