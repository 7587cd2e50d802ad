using System;
using System.Data.Common;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using NHibernate.Cfg.Loquacious;

namespace jalneLio.Common.Domain.DAL
{
	/// <summary>
	/// Gives the database-vendor-specific parts (connection strings, DDL, dialect, driver) of one
	/// vendor.
	/// </summary>
	public interface IVendorSpecificFactory
	{
		/// <summary>
		/// Every other member gives the parts for the vendor named here.
		/// </summary>
		DbTypes DbType { get; }

		IRevisionGenerator GetRevisionGenerator();

		IDdlHelper GetDdlHelper();

		IConnectionStringHelper GetConnectionStringHelper();

		IMetaTablesHelper GetMetaTablesHelper();

		DbInitializer GetDbInitializer();

		ISchemaUpdateScriptOperationsFactory GetSchemaUpdateOperationsFactory();

		string GetDriverClass();

		string GetDialectString();

		Type GetDialectType();

		DbConnection GetNewMasterConnection();

		/// <summary>
		/// Lets the vendor adjust NHibernate's database integration settings.
		/// </summary>
		void ApplySpecifics(DbIntegrationConfigurationProperties db);

		ISqlQueryHelper GetSqlQueryHelper();
	}
}
