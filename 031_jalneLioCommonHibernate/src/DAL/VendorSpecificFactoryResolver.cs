/*
 * Picks one of the supplied vendor-specific factories by the configured DbType on first use. Every
 * IVendorSpecificFactory call is forwarded to it, so callers can hold the resolver as the factory
 * itself. Only mssql and postgres are accepted, and any other type throws on first use rather than
 * at construction. The selection needs exactly one factory per type in the list.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;
using JetBrains.Annotations;
using NHibernate.Cfg.Loquacious;

namespace jalneLio.Common.Hibernate.DAL
{
	public class VendorSpecificFactoryResolver : IVendorSpecificFactoryResolver, IVendorSpecificFactory
	{
		/// <summary>
		/// The lock is static, so first-time resolution is serialized across all resolver
		/// instances.
		/// </summary>
		private static readonly object LockObject = new object();
		private readonly List<IVendorSpecificFactory> vendorSpecificFactories;

		[CanBeNull]
		private IVendorSpecificFactory vendorSpecificFactory;

		public DbTypes DbType { get; }

		public VendorSpecificFactoryResolver(DbTypes dbType, List<IVendorSpecificFactory> vendorSpecificFactories)
		{
			// The list is kept as passed and is read only at first resolution.
			this.vendorSpecificFactories = vendorSpecificFactories;
			DbType = dbType;
		}

		[NotNull]
		private IVendorSpecificFactory VendorSpecificFactory
		{
			get
			{
				// This is the fast path without the lock. The check inside the lock stops two
				// threads from both resolving.
				if (vendorSpecificFactory != null)
					return vendorSpecificFactory;

				lock (LockObject)
				{
					// ReSharper disable once ConvertIfStatementToNullCoalescingAssignment
					if (vendorSpecificFactory == null)
						vendorSpecificFactory = GetVendorSpecificFactoryInternal();

					return vendorSpecificFactory;
				}
			}
		}

		[NotNull]
		private IVendorSpecificFactory GetVendorSpecificFactoryInternal()
		{
			switch (DbType)
			{
				case DbTypes.mssql:
					// Single throws when no factory, or more than one, has this DbType.
					return vendorSpecificFactories.Single(x => x.DbType == DbType);
				case DbTypes.postgres:
					return vendorSpecificFactories.Single(x => x.DbType == DbType);
			}
			// The field stays null here, so every later access repeats the lookup and throws
			// again.
			throw new InvalidOperationException($"Unexpected db type: {DbType}");
		}

		/// <summary>
		/// Each forwarding method resolves the factory on its first call if no earlier call has.
		/// </summary>
		public IRevisionGenerator GetRevisionGenerator()
		{
			return VendorSpecificFactory.GetRevisionGenerator();
		}

		public IDdlHelper GetDdlHelper()
		{
			return VendorSpecificFactory.GetDdlHelper();
		}

		public IConnectionStringHelper GetConnectionStringHelper()
		{
			return VendorSpecificFactory.GetConnectionStringHelper();
		}

		public IMetaTablesHelper GetMetaTablesHelper()
		{
			return VendorSpecificFactory.GetMetaTablesHelper();
		}

		public DbInitializer GetDbInitializer()
		{
			return VendorSpecificFactory.GetDbInitializer();
		}

		public ISchemaUpdateScriptOperationsFactory GetSchemaUpdateOperationsFactory()
		{
			return VendorSpecificFactory.GetSchemaUpdateOperationsFactory();
		}

		public string GetDriverClass()
		{
			return VendorSpecificFactory.GetDriverClass();
		}

		public string GetDialectString()
		{
			return VendorSpecificFactory.GetDialectString();
		}

		public Type GetDialectType()
		{
			return VendorSpecificFactory.GetDialectType();
		}

		public DbConnection GetNewMasterConnection()
		{
			return VendorSpecificFactory.GetNewMasterConnection();
		}

		public void ApplySpecifics(DbIntegrationConfigurationProperties db)
		{
			VendorSpecificFactory.ApplySpecifics(db);
		}

		public ISqlQueryHelper GetSqlQueryHelper()
		{
			return VendorSpecificFactory.GetSqlQueryHelper();
		}
	}
}
