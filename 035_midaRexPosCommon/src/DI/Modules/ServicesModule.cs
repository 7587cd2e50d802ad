/*
 * Registers with Autofac the services that run the server side of the POS: settings holders,
 * RabbitMQ connection and command listening, time sources and time synchronization, HTTP and sync
 * clients, caching, the POS, guest and configuration services, access tokens and the Quartz
 * scheduler pieces. Every setting is read through SettingsProvider inside a registration lambda,
 * so it is read and parsed only when that component is first built, not when the module loads. The
 * order of registrations does not matter for dependencies, because Autofac resolves them only
 * after the container is built; the listener, for example, depends on CommandsProcessor, which is
 * registered further down.
 */
using Autofac;
using Quarimex.Pos.Domain;
using daldeZa.Auth.Security;
using midaRex.Pos.Common.Config;
using midaRex.Pos.Common.DI;
using midaRex.Pos.Common.Jobs;
using midaRex.Pos.Common.Loyalty;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Common.Startup;
using midaRex.Pos.Synchronization;
using midaRex.Pos.Synchronization.Clients;
using midaRex.Pos.Synchronization.Helpers;
using midaRex.Pos.Synchronization.Listener;
using midaRex.Pos.Synchronization.Metrics;
using midaRex.Pos.Synchronization.Processor;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Base.Configuration.Quartz;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Hibernate.PeriodicalTasks.Statistics;
using jalneLio.Common.TimeSyncer;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Placeholders;
using Quartz.Spi;
using RabbitMqClient;
using System.Collections.Generic;

namespace midaRex.Pos.Common.DI.Modules
{
    public class ServicesModule : AbstractModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Mixes two kinds of timing values: OfflineThreshold, SentDataExpirationPeriod and
            // OfflinePeriod are read as TimeSpan settings, while the rest are plain integers whose
            // units are given in the trailing notes, so a unit change means changing the setting
            // value, not this code.
            builder.Register(c => new PosSettingsManager
            {
                GuestsBatchSize = SettingsProvider.GetIntValue(ConfigProperties.GuestsBatchSize),
                OfflineThreshold = SettingsProvider.GetTimeSpanValue(ConfigProperties.OfflineThreshold),
                SynchronizeTimeout = SettingsProvider.GetIntValue(ConfigProperties.SynchronizeTimeout), // ms
                SingleGuestSynchronizeTimeout = SettingsProvider.GetIntValue(ConfigProperties.SingleGuestSynchronizeTimeout), // ms
                SynchronizeTtl = SettingsProvider.GetIntValue(ConfigProperties.SynchronizeTtl), // min
                SentDataExpirationPeriod = SettingsProvider.GetTimeSpanValue(ConfigProperties.SentDataExpirationPeriod),
                TimeSynchronizeTimeout = SettingsProvider.GetIntValue(ConfigProperties.TimeSynchronizeTimeout), // ms
                SingleGuestSynchronizeTtl = SettingsProvider.GetIntValue(ConfigProperties.SingleGuestSynchronizeTtl), // sec
                OfflinePeriod = SettingsProvider.GetTimeSpanValue(ConfigProperties.OfflinePeriod)
            }).AsSelf().SingleInstanceForMainScope();
            // One registration serves both PosServerState and IPropertiesProvider, so whatever
            // lifetime SingleInstanceForMainScope gives, both service types share the same
            // component.
            builder.RegisterType<PosServerState>().AsSelf().As<IPropertiesProvider>().SingleInstanceForMainScope();

            // Any consumer of IPrintService gets an EmptyPrintService from this factory.
            builder.Register(c =>
                {
                    return new EmptyPrintService();
                }
            ).As<IPrintService>().SingleInstanceForMainScope();

            builder.RegisterType<EmptyLoyaltyEnginePrintService>()
                .AsSelf()
                .As<ILoyaltyEnginePrintService>()
                .SingleInstanceForMainScope();

            // Registered under its own type and its interface in one registration, so
            // QuarimexPosService, which asks for the concrete type, and the configuration service,
            // which asks for the interface, resolve the same component.
            builder.RegisterType<OfflineStatusChecker>()
                .AsSelf()
                .As<IOfflineStatusChecker>()
                .SingleInstanceForMainScope();

            // The loyalty trace flag read here is also passed separately to QuarimexPosService, so
            // both receive the value of the same IsLoyaltyTraceEnabled setting.
            builder.Register(c => new QuarimexPosLoyaltyService(
                c.Resolve<ILoyaltyEnginePrintService>(),
                SettingsProvider.GetBoolValue(ConfigProperties.IsLoyaltyTraceEnabled)))
                .AsSelf()
                .SingleInstanceForMainScope();

            // The network recovery interval is parsed as a double and the persistent channel count
            // as a short; a value outside the range of short makes this factory fail when the
            // connection factory is first resolved.
            builder.Register(c => new RabbitMqConnectionFactory(
                    SettingsProvider.GetStringValue(ConfigProperties.RmqUri),
                    SettingsProvider.GetIntValue(ConfigProperties.RmqConnectionTimeout),
                    SettingsProvider.GetDoubleValue(ConfigProperties.RmqNetworkRecoveryInterval),
                    SettingsProvider.GetBoolValue(ConfigProperties.RmqUseBackgroundThreadsForIo),
                    SettingsProvider.GetIntValue(ConfigProperties.RmqContinuationTimeout),
                    SettingsProvider.GetShortValue(ConfigProperties.RmqPersistentChannelsQuantity),
                    SettingsProvider.GetBoolValue(ConfigProperties.RmqOperationsLoggingEnabled),
                    c.Resolve<IPropertiesProvider>()))
                .AsSelf()
                .SingleInstanceForMainScope();
            builder.RegisterType<RabbitMqConnectionContainer>().AsSelf().SingleInstanceForMainScope();

            // Exposed as both its own type and AbstractRabbitMqListener, so code that asks for the
            // abstract listener type gets this command listener; the self-check interval setting
            // is passed in milliseconds as its name states.
            builder.Register(c => 
                    new PosServerCommandsListener(
                        c.Resolve<RabbitMqConnectionContainer>(),
                        c.Resolve<PosServerState>(),
                        c.Resolve<CommandsProcessor>(),
                        SettingsProvider.GetIntValue(ConfigProperties.RmqListenerSelfCheckIntervalMs)))
                .As<AbstractRabbitMqListener>()
                .AsSelf()
                .SingleInstanceForMainScope();

            builder.RegisterType<RabbitMqListenerHoster>().AsSelf().SingleInstanceForMainScope();

            builder.RegisterType<SyncUriHolder>().AsSelf().As<ISyncUriProvider>().SingleInstanceForMainScope();

            builder.RegisterType<PosSettingsProvider>().AsSelf().As<IPosSettingsProvider>().SingleInstanceForMainScope();

            // CardServerTimeSource and PosTimeSource are both registered as ITimeSource; Autofac
            // hands out the last registration, PosTimeSource, for a plain ITimeSource lookup.
            builder.RegisterType<CardServerTimeSource>()
                .AsSelf()
                .As<ITimeSource>()
                .SingleInstanceForMainScope();

            builder.RegisterType<PosTimeSource>()
                .AsSelf()
                .As<ITimeSource>()
                .SingleInstanceForMainScope();

            // Resolves the two time sources by their concrete types, so BaseTimeSynchronizer
            // always receives both of them in this order, whatever the registration order of the
            // ITimeSource services.
            builder.Register(c =>
                {
                    var cardServerTimeSource = c.Resolve<CardServerTimeSource>();
                    var posTimeSource = c.Resolve<PosTimeSource>();
                    return new BaseTimeSynchronizer(cardServerTimeSource, posTimeSource);
                })
                .AsSelf()
                .As<ITimeChanged>()
                .SingleInstanceForMainScope();

            builder.RegisterType<QuarimexHttpClient>()
                .AsSelf()
                .As<IHttpClient>()
                .SingleInstanceForMainScope();

            builder.RegisterType<TimeResynchronizer>()
                .AsSelf()
                .As<ITimeResynchronizer>()
                .SingleInstanceForMainScope();

            // The watcher is given the collection of ITimeChanged services as the container
            // supplies it.
            builder.Register(c => new TimeChangesWatcher(
                c.Resolve<List<ITimeChanged>>()))
                .AsSelf()
                .SingleInstanceForMainScope();

            builder.Register(c => new ExecTimeMetricService())
                .As<IExecTimeMetricService>()
                .AsSelf()
                .SingleInstanceForMainScope();

            builder.RegisterType<SyncClientContainer>()
                .AsSelf()
                .As<ISyncClientContainer>()
                .SingleInstanceForMainScope();
            
            // Registered only under IImportProcessor, so it cannot be resolved by its concrete
            // type.
            builder.RegisterType<ImportProcessor>()
                .As<IImportProcessor>()
                .SingleInstanceForMainScope();

            builder.RegisterType<PosMonitoringService>()
                   .AsSelf()
                   .SingleInstanceForMainScope();
            
            builder.RegisterType<UniformSynchronizeService>()
                   .AsSelf()
                   .SingleInstanceForMainScope();

            // Shares the UniformSynchronizeService and PosSettingsManager components with the
            // other services that resolve them; the troubleshooter pipe name is passed as the raw
            // string setting.
            builder.Register(c => new CommandsProcessor(
                c.Resolve<ISessionManager>(),
                c.Resolve<UniformSynchronizeService>(),
                SettingsProvider.GetStringValue(ConfigProperties.TroubleshooterPipeName),
                c.Resolve<IVendorSpecificFactory>(),
                c.Resolve<PosSettingsManager>()))
                .AsSelf()
                .SingleInstanceForMainScope();

            builder.RegisterType<ServerCommandsService>()
                   .AsSelf()
                   .SingleInstanceForMainScope();

            // Registered only as ISharedCacheProvider; the CacheTtl setting becomes the cacheTtl
            // argument as a TimeSpan.
            builder.Register(c =>
                    new OperativeCacheProvider(
                        c.Resolve<ISessionManager>(),
                        cacheTtl: SettingsProvider.GetTimeSpanValue(ConfigProperties.CacheTtl)))
                .As<ISharedCacheProvider>()
                .SingleInstanceForMainScope();

            // Consumers of IQuarimexPosService and IQuarimexGuestService get the pipelined types,
            // while the plain QuarimexPosService and QuarimexPosGuestService below are registered
            // only under their own types.
            builder.RegisterType<PipelinedQuarimexPosService>()
                .As<IQuarimexPosService>()
                .SingleInstanceForMainScope();

            builder.RegisterType<PipelinedQuarimexPosGuestService>()
                .As<IQuarimexGuestService>()
                .SingleInstanceForMainScope();

            // With no lifetime call, Autofac uses its default per-dependency lifetime, so each
            // resolve runs this lambda again and rereads the IsLoyaltyTraceEnabled setting.
            builder.Register(
                    c =>
                        new QuarimexPosService(
                            c.Resolve<HibernateSessionManager>(),
                            c.Resolve<QuarimexPosLoyaltyService>(),
                            c.Resolve<UniformSynchronizeService>(),
                            c.Resolve<OfflineStatusChecker>(),
                            c.Resolve<IAccessTokenService<IAccessTokenData, IAccessToken>>(),
                            c.Resolve<ILoyaltyEnginePrintService>(),
                            c.Resolve<PosMonitoringService>(),
                            SettingsProvider.GetBoolValue(ConfigProperties.IsLoyaltyTraceEnabled),
                            c.Resolve<ISharedCacheProvider>(),
                            c.Resolve<PosSettingsManager>()))
                .AsSelf();

            // Like QuarimexPosService, a new instance is built on every resolve.
            builder.Register(
                    c =>
                        new QuarimexPosGuestService(
                            c.Resolve<HibernateSessionManager>(),
                            c.Resolve<UniformSynchronizeService>(),
                            c.Resolve<ISharedCacheProvider>()))
                .AsSelf();

            // The default RabbitMQ protocol and port settings are passed as a string and an
            // integer; the port must parse as an int or building this service fails.
            builder.Register(
                    c =>
                        new QuarimexPosConfigurationService(
                            c.Resolve<PosServerState>(),
                            c.Resolve<HibernateSessionManager>(),
                            c.Resolve<IOfflineStatusChecker>(),
                            c.Resolve<IVendorSpecificFactory>(),
                            c.Resolve<SyncClientContainer>(),
                            SettingsProvider.GetStringValue(ConfigProperties.RmqDefaultProtocol),
                            SettingsProvider.GetIntValue(ConfigProperties.RmqDefaultPort),
                            c.Resolve<ServerCommandsService>(),
                            c.Resolve<UniformSynchronizeService>()))
                .AsSelf()
                .SingleInstanceForMainScope();

            // The literal "PosLoginToken" is passed as the first argument; password and salt come
            // from settings, and the result is registered only under the generic token service
            // interface that QuarimexPosService resolves.
            builder.Register(c => new AccessTokenService(
                    "PosLoginToken",
                    SettingsProvider.GetStringValue(ConfigProperties.AccessTokenPassword),
                    SettingsProvider.GetStringValue(ConfigProperties.AccessTokenSalt)))
                .As<IAccessTokenService<IAccessTokenData, IAccessToken>>()
                .SingleInstanceForMainScope();

            builder.RegisterType<SuccessStatistics>()
                .As<ISuccessStatistics>()
                .SingleInstanceForMainScope();

            // No lifetime is set, so every resolve builds a new SchedulerInfo that carries the
            // scheduler name "quarimexPosScheduler" and the job factory and job template list
            // resolved at that time.
            builder.Register(c =>
            {
                return new SchedulerInfo(
                    c.Resolve<ISuccessStatistics>()
                    , "quarimexPosScheduler"
                    , false
                    , string.Empty
                    , c.Resolve<IJobFactory>()
                    , c.Resolve<IList<JobTemplate>>()
                    );
            })
            .AsSelf();
            
            // Registered only under the name "schedulerHost" for each of its three service types,
            // so it can be resolved only with that name; an unnamed lookup of SchedulerHost,
            // ISchedulerHost or ITimeChanged will not find this registration.
            builder.RegisterType<SchedulerHost>()
                    .Named<SchedulerHost>("schedulerHost")
                    .Named<ISchedulerHost>("schedulerHost")
                    .Named<ITimeChanged>("schedulerHost")
                    .SingleInstanceForMainScope();

            // Фабрика заданий
            var quarimexPosJobFactoryRegistration = builder.RegisterType<QuarimexPosJobFactory>()
                .As<IJobFactory>();

            // The job factory has no lifetime call, so each resolve creates a new instance and
            // this handler runs for each one, overwriting whatever the constructor set.
            quarimexPosJobFactoryRegistration.OnActivated(e =>
            {
                // Sets the batch processing size to 100 and turns off throwing when a property is
                // not found, for every job factory instance the container creates.
                e.Instance.BatchProcessingSize = 100;
                e.Instance.ThrowIfPropertyNotFound = false;
            });

            // Any consumer of ICustomRmqUriProvider gets PosSettingsRmsUriProvider.
            builder.RegisterType<PosSettingsRmsUriProvider>()
                    .As<ICustomRmqUriProvider>()
                    .SingleInstanceForMainScope();
        }
    }
}
