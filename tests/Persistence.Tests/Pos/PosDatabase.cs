using System;
using System.Collections.Generic;
using System.IO;
using CommonServiceLocator;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Helpers;
using Quarimex.Pos.Dal.Hibernate;
using Quarimex.Pos.Domain.Dal;
using Quarimex.Pos.Upgrades;

namespace Persistence.Tests.Pos
{
    /// <summary>
    /// A POS database on a SQLite file: the shipped NHibernate config template of the SQLite mappings, the POS
    /// repositories behind the service locator (as Repositories reads them) and the POS upgrade scripts.
    /// </summary>
    internal sealed class PosDatabase : IDisposable
    {
        private readonly string ordersFolderName = "pos-tests-orders-" + Guid.NewGuid().ToString("N");
        private readonly LiteDbOrderRepository orders;

        public PosDatabase()
        {
            Db = new SqliteTestDatabase(Path.Combine("Config", "NHibernate.Sqlite.config"));
            orders = new LiteDbOrderRepository(ordersFolderName);
            var services = new Dictionary<Type, object>
            {
                { typeof(IPosRepositoryFactory), new PosRepositoryFactory(orders) },
                { typeof(ISessionManager), Db.SessionManager },
                { typeof(IVendorSpecificFactory), Db.Factory },
            };
            ServiceLocator.SetLocatorProvider(() => new Locator(services));
        }

        public SqliteTestDatabase Db { get; }

        /// <summary>
        /// The orders repository (LiteDB files in a folder of its own), not yet initialized.
        /// </summary>
        public LiteDbOrderRepository Orders => orders;

        /// <summary>
        /// The program's upgrade path: the schema of the mappings, then the POS upgrade scripts.
        /// </summary>
        public void Upgrade()
        {
            new DatabaseManager(Db.Configuration, Db.Factory, Db.SessionManager, new UpgradesRegistry()).UpgradeDataBase();
        }

        public void Dispose()
        {
            orders.Dispose();
            Db.Dispose();
            var ordersFolder = LiteDbHelper.GetDatabaseDirectory(ordersFolderName);
            if (Directory.Exists(ordersFolder))
            {
                Directory.Delete(ordersFolder, true);
            }
        }

        private sealed class Locator : ServiceLocatorImplBase
        {
            private readonly IDictionary<Type, object> services;

            public Locator(IDictionary<Type, object> services)
            {
                this.services = services;
            }

            protected override object DoGetInstance(Type serviceType, string key) => services[serviceType];

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                if (services.TryGetValue(serviceType, out var service))
                {
                    yield return service;
                }
            }
        }
    }
}
