/*
 * Chooses, from a supplied list, the vendor-specific factory whose DbType matches the configured
 * one. It then forwards every factory call to that choice, which lets it stand in anywhere an
 * IVendorSpecificFactory is expected. The choice is made lazily on the first forwarded call and
 * cached, so a bad configuration does not fail in the constructor. It fails on first use instead.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Domain.DAL;
using NHibernate.Cfg.Loquacious;

namespace jalneLio.Common.Hibernate.DAL
{
    public class VendorSpecificFactoryResolver : IVendorSpecificFactoryResolver, IVendorSpecificFactory
    {
        /// <summary>
        /// The lock object is static, so the first resolution in separate instances is serialized
        /// through one lock.
        /// </summary>
        private static readonly object LockObject = new object ();

        private readonly List<IVendorSpecificFactory> vendorSpecificFactories;

        private IVendorSpecificFactory vendorSpecificFactory;

        public DbTypes DbType { get; }

        public VendorSpecificFactoryResolver(DbTypes dbType, List<IVendorSpecificFactory> vendorSpecificFactories)
        {
            this.vendorSpecificFactories = vendorSpecificFactories;
            DbType = dbType;
        }

        /// <summary>
        /// Double-checked locking: the unlocked read serves the cached factory, and the check
        /// inside the lock ensures the factory is resolved only once. If resolution throws, the
        /// field stays null, and the next call tries again.
        /// </summary>
        private IVendorSpecificFactory VendorSpecificFactory
        {
            get
            {
                if (vendorSpecificFactory != null)
                {
                    return vendorSpecificFactory;
                }

                lock (LockObject)
                {
                    if (vendorSpecificFactory is  null)
                    {
                        vendorSpecificFactory = GetVendorSpecificFactoryInternal();
                    }

                    return vendorSpecificFactory;
                }
            }
        }

        /// <summary>
        /// Single throws InvalidOperationException when no factory, or more than one, in the list
        /// has the configured DbType. A DbType outside the four listed cases throws before the list
        /// is searched.
        /// </summary>
        private IVendorSpecificFactory GetVendorSpecificFactoryInternal()
        {
            IVendorSpecificFactory r;
            switch (DbType)
            {
                case DbTypes.PostgreSql:
                    r = vendorSpecificFactories.Single(x => x.DbType == DbType);
                    break;
                case DbTypes.MsSql:
                case DbTypes.LocalDb:
                case DbTypes.Sqlite:
                    r = vendorSpecificFactories.Single(x => x.DbType == DbType);
                    break;
                default:
                    throw new InvalidOperationException($"Unexpected db type: {DbType}");
            }

            return r;
        }

        /// <summary>
        /// This and every method below resolve the factory on their first use and delegate to it,
        /// with no extra logic of their own.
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
