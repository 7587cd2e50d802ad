/*
 * Registers the POS data layer with Autofac, with each service shared per main scope. Settings for
 * the LiteDB order folder are read while the module loads. Settings for the SQL database are read
 * on first resolve: DatabaseSettings feeds the vendor factory resolver, which feeds the NHibernate
 * configuration, the session manager and the database manager. The index-defragmentation worker is
 * chosen by the configured database type.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using daldeZa.LocalDb;
using daldeZa.MsSql;
using daldeZa.SQLite;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using Quarimex.Pos.Upgrades;
using Quarimex.Pos.Dal.Hibernate;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common;
using midaRex.Pos.Common.Config;

namespace midaRex.Pos.Common.DI.Modules
{
    public class RepositoryModule : AbstractModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Null when DBFolder is unset; the test suffix below then gives a name such as "_c".
            string ordersLiteDbFolderName = SettingsProvider.GetStringValue(ConfigProperties.DBFolder, null);

            if (SettingsProvider.GetBoolValue(ConfigProperties.IsTestEnvironment))
            {
                // In test environments the folder gets the lowercased first character of the
                // current directory's root, but only when it passes IsLatinLetter. For example, a
                // current directory of C:\work has the root C:\, which gives "<folder>_c".
                char firstLetterFromPath = Path.GetPathRoot(System.Environment.CurrentDirectory).ToLowerInvariant().FirstOrDefault();
                if (firstLetterFromPath.IsLatinLetter())
                {
                    ordersLiteDbFolderName += "_" + firstLetterFromPath;
                }
            }

            // The folder name is captured as it was computed at load time, so later settings
            // changes do not reach it.
            builder.Register(c=>new LiteDbOrderRepository(ordersLiteDbFolderName))
                .SingleInstanceForMainScope()
                .As<IOrderRepository>();

            builder.Register(c=>new PosRepositoryFactory(c.Resolve<IOrderRepository>()))
                .SingleInstanceForMainScope()
                .As<IPosRepositoryFactory>();

            // The database: db.type picks the vendor (Sqlite here; MsSql and LocalDb on Windows), whose
            // NHibernate config template is shipped as Config/NHibernate.<vendor>.config.
            builder.Register(c => DatabaseSettings.Read(key => SettingsProvider.GetStringValue(key)))
                .AsSelf().SingleInstanceForMainScope();

            // All three vendor factories are built, and the resolver picks one by settings.DbType.
            // When this registration is first resolved, the instance also becomes the global
            // VendorSpecificFactoryContainer factory.
            builder.Register(c =>
                {
                    var settings = c.Resolve<DatabaseSettings>();
                    var isTestEnvironment = SettingsProvider.GetBoolValue(ConfigProperties.IsTestEnvironment);
                    var factory = new VendorSpecificFactoryResolver(settings.DbType, new List<IVendorSpecificFactory>
                    {
                        new SqliteSpecificFactory(settings.ToConfigContainer(), isTestEnvironment),
                        new MsSqlForPosSpecificFactory(settings.ConnectionString, settings.MasterConnectionString, isTestEnvironment),
                        new LocalDbSpecificFactory(settings.ToConfigContainer(), isTestEnvironment)
                    });
                    VendorSpecificFactoryContainer.SetVendorSpecificFactory(factory);
                    return factory;
                })
                .AsSelf().As<IVendorSpecificFactoryResolver>().As<IVendorSpecificFactory>().SingleInstanceForMainScope();

            builder.Register(c =>
                {
                    var settings = c.Resolve<DatabaseSettings>();
                    // Only Sqlite has its own template. Every other type, LocalDb included, loads
                    // NHibernate.MsSql.config, found relative to the application base directory
                    // rather than the current directory.
                    var configPath = Path.Combine("Config", settings.DbType == DbTypes.Sqlite ? "NHibernate.Sqlite.config" : "NHibernate.MsSql.config");
                    return HibernateConfigCreator.Create(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, configPath),
                        settings.CommandTimeout, c.Resolve<IVendorSpecificFactory>());
                })
                .AsSelf().SingleInstanceForMainScope();

            builder.Register(c =>
                {
                    // The connection string comes from the same vendor factory that was passed to
                    // the NHibernate configuration.
                    var manager = new HibernateSessionManager(c.Resolve<NHibernate.Cfg.Configuration>(),
                        c.Resolve<IVendorSpecificFactory>().GetConnectionStringHelper().GetConnectionString());
                    // Stamps Revision and LastModifiedHash on every write; the export to main selects by them.
                    manager.EntitiesInterceptor = new ReadWriteEntitiesInterceptor(null, null, manager);
                    return manager;
                })
                .AsSelf().As<ISessionManager>().SingleInstanceForMainScope();

            // Shares the configuration and session manager registered above; a new
            // UpgradesRegistry is created for it.
            builder.Register(c => new DatabaseManager(c.Resolve<NHibernate.Cfg.Configuration>(), c.Resolve<IVendorSpecificFactory>(),
                    c.Resolve<HibernateSessionManager>(), new UpgradesRegistry()))
                .As<IDatabaseManager>().SingleInstanceForMainScope();

            // Cleans and recreates the POS database when settings change or main asks for it.
            builder.RegisterType<DatabaseCleaner>().As<IDatabaseCleaner>().SingleInstanceForMainScope();

            // Index maintenance of the vendor in use (IndexDefragmentationJob).
            builder.Register<IIndexDefragmentationWorker>(c =>
                {
                    // The worker sees only the default session manager, wrapped under
                    // SessionType.Default.
                    var sessionManagers = new SessionManagerProvider(new Dictionary<SessionType, ISessionManager> { { SessionType.Default, c.Resolve<ISessionManager>() } });
                    var minThreshold = SettingsProvider.GetFloatValue(ConfigProperties.FragmentationMinThreshold);
                    var rebuildThreshold = SettingsProvider.GetFloatValue(ConfigProperties.FragmentationRebuildThreshold);
                    // Sqlite gets its own worker. Any other type, LocalDb included, gets the MsSql
                    // worker, with size and statistics-age limits read from settings.
                    return c.Resolve<DatabaseSettings>().DbType == DbTypes.Sqlite
                        ? (IIndexDefragmentationWorker)new SqliteIndexDefragmentationWorker(sessionManagers, new SqliteIndexInfoCollector(), null, minThreshold, rebuildThreshold)
                        : new MsSqlIndexDefragmentationWorker(sessionManagers, new MsSqlIndexInfoCollector(), null, minThreshold, rebuildThreshold,
                            SettingsProvider.GetLongValue("MaxIndexSizeToRebuildMb"), SettingsProvider.GetIntValue("IndexStatisticsIsActualDays"), false);
                })
                .SingleInstanceForMainScope();
        }
    }
}
