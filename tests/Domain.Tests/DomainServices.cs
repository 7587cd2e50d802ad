using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CommonServiceLocator;
using daldeZa.SQLite;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using jalneLio.Domain.DAL;
using jalneLio.Domain.DALV2;
using NHibernate.Tool.hbm2ddl;

namespace Domain.Tests
{
    /// <summary>
    /// The server's data layer on a SQLite file: the venue mapping, a session manager, and a service locator
    /// that hands DALs its session manager ("sessionManager"), the runtime settings and one consistency manager
    /// per cached type, as the server's container does. The cached DALs load through the session only, so the
    /// repository factory hands out no repositories.
    /// </summary>
    internal sealed class DomainServices : IDisposable
    {
        static DomainServices()
        {
            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), false);
        }

        public DomainServices()
        {
            Folder = Path.Combine(Path.GetTempPath(), "domain-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            var settings = new Dictionary<string, string>
            {
                [DatabaseSettings.DbTypeKey] = "Sqlite",
                [DatabaseSettings.ConnectionStringKey] = "Data Source=" + Path.Combine(Folder, "server.db"),
                [DatabaseSettings.CommandTimeoutKey] = "30"
            };
            var dbSettings = DatabaseSettings.Read(key => settings.TryGetValue(key, out var value) ? value : null);
            var factory = new VendorSpecificFactoryResolver(dbSettings.DbType, new List<IVendorSpecificFactory>
            {
                new SqliteSpecificFactory(dbSettings.ToConfigContainer(), false)
            });
            VendorSpecificFactoryContainer.SetVendorSpecificFactory(factory);
            factory.GetDbInitializer().WaitConnectionAndInitDb(CancellationToken.None);

            var configuration = HibernateConfigCreator.Create(Path.Combine("Config", "NHibernate.Domain.config"), dbSettings.CommandTimeout, factory);
            new SchemaExport(configuration).Create(false, true);
            SessionManager = new HibernateSessionManager(configuration, factory.GetConnectionStringHelper().GetConnectionString());
            ServiceLocator.SetLocatorProvider(() => new Locator(SessionManager));
        }

        public string Folder { get; }

        public HibernateSessionManager SessionManager { get; }

        public void Dispose()
        {
            SessionManager.SessionFactory.Dispose();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }

        private sealed class Locator : ServiceLocatorImplBase
        {
            private static readonly Type[] DomainTypes = typeof(DALs).Assembly.GetTypes();
            private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

            public Locator(ISessionManager sessionManager)
            {
                services[typeof(ISessionManager)] = sessionManager;
                services[typeof(RuntimeSettings)] = new RuntimeSettings(false, false, false, false);
                services[typeof(IJalneLioRepositoryFactory)] = DispatchProxy.Create<IJalneLioRepositoryFactory, NoRepositories>();
            }

            protected override object DoGetInstance(Type serviceType, string key)
            {
                lock (services)
                {
                    if (!services.TryGetValue(serviceType, out var service))
                    {
                        services[serviceType] = service = CreateConsistencyManager(serviceType);
                    }
                    return service;
                }
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                yield return DoGetInstance(serviceType, null);
            }

            /// <summary>
            /// TransactionSubscribedManager and ConsistencyByCompanyIdManager by their type; a partial manager by
            /// the class that implements it, caching 30 days. Verification against the table is off.
            /// </summary>
            private static object CreateConsistencyManager(Type serviceType)
            {
                if (!serviceType.IsInterface)
                {
                    return Activator.CreateInstance(serviceType, new object[] { false });
                }
                var implementation = DomainTypes.Single(t => !t.IsAbstract && serviceType.IsAssignableFrom(t));
                return Activator.CreateInstance(implementation, 30, false);
            }
        }
    }

    /// <summary>
    /// The repository factory of the tests: every repository is null (public, for the generated proxy).
    /// </summary>
    public class NoRepositories : DispatchProxy
    {
        protected override object Invoke(MethodInfo targetMethod, object[] args) => null;
    }
}
