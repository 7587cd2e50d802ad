/*
 * Builds the Autofac registrations for the POS host. These cover settings objects filled from
 * SettingsProvider, the server state, the RabbitMQ connection and command listener, time
 * synchronization, synchronization and settings services, the POS service pipeline, the WCF
 * controllers with their hosts, and the Quartz scheduler with its interval jobs. Most components
 * are wired by constructor injection. Others are built in lambdas that mix resolved dependencies
 * with configuration values, and those values are read when the lambda runs at resolve time, not
 * during Load. The one exception is ForceHttpSync, which is parsed while Load itself runs.
 */
using Autofac;
using Quarimex.Pos.Domain;
using daldeZa.Auth.Security;
using daldeZa.RabbitMqClient;
using RabbitMqClient;
using LoyaltyProgramEngine.Razor;
using LoyaltyProgramEngine.Razor.Placeholders;
using evreRia.LoyaltyProgramEngine.GuestRegistration;
using evreRia.LoyaltyProgramEngine.Orders;
using midaRex.Pos.Common.Config;
using midaRex.Pos.Common.Jobs;
using midaRex.Pos.Common.Loyalty;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Common.Startup;
using midaRex.Pos.Dal.Hibernate;
using midaRex.Pos.Synchronization;
using midaRex.Pos.Synchronization.Clients;
using midaRex.Pos.Synchronization.Helpers;
using midaRex.Pos.Synchronization.Jobs;
using midaRex.Pos.Synchronization.Listener;
using midaRex.Pos.Synchronization.Metrics;
using midaRex.Pos.Synchronization.Processor;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Base.Configuration.Quartz;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Hibernate.PeriodicalTasks.Statistics;
using jalneLio.Common.Http;
using jalneLio.Common.TimeSyncer;
using Loyalty.Common.Limits;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Placeholders;
using Quartz.Spi;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using jalneLio.Common.Logging;
using jalneLio.Common.WcfCommon;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Host;
using Quarimex.Pos.Host.Jobs;
using Quarimex.Pos.Host.ServiceHostInitializer;
using midaRex.Pos.Common.DI;

namespace midaRex.Pos.Common.DI.Modules
{
    /// <summary>
    /// Autofac module. Every configuration read in it goes through the static SettingsProvider, and
    /// the keys come either from ConfigProperties constants or from string literals.
    /// </summary>
    public class ServicesModule : AbstractModule
    {
        /// <summary>
        /// Registers everything and constructs nothing except the ForceHttpSync flag. Registration
        /// order matters only where several registrations expose the same service, as ITimeSource
        /// does below.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(_ =>
            {
                // The property initializers run inside the lambda, so the settings are read when
                // the manager is first created, not when the module loads. CommandsProcessor and
                // QuarimexPosService receive this object by its concrete type.
                return new PosSettingsManager
                {
                    GuestsBatchSize = SettingsProvider.GetIntValue(ConfigProperties.GuestsBatchSize),
                    OfflineThreshold = SettingsProvider.GetTimeSpanValue(ConfigProperties.OfflineThreshold),
                    SynchronizeTimeout = SettingsProvider.GetIntValue(ConfigProperties.SynchronizeTimeout),
                    SingleGuestSynchronizeTimeout = SettingsProvider.GetIntValue(ConfigProperties.SingleGuestSynchronizeTimeout),
                    SynchronizeTtl = SettingsProvider.GetIntValue(ConfigProperties.SynchronizeTtl),
                    SentDataExpirationPeriod = SettingsProvider.GetTimeSpanValue(ConfigProperties.SentDataExpirationPeriod),
                    TimeSynchronizeTimeout = SettingsProvider.GetIntValue(ConfigProperties.TimeSynchronizeTimeout),
                    SingleGuestSynchronizeTtl = SettingsProvider.GetIntValue(ConfigProperties.SingleGuestSynchronizeTtl),
                    OfflinePeriod = SettingsProvider.GetTimeSpanValue(ConfigProperties.OfflinePeriod),
                };
            }).AsSelf().SingleInstanceForMainScope();

            // The server state starts in standalone mode. It is the only IPropertiesProvider, so
            // the RabbitMQ factory reads its properties from this same object that the listener
            // and the Quarimex services get.
            builder.Register(c => new PosServerState
            {
                IsStandaloneMode = true
            }).AsSelf().SingleInstanceForMainScope().As<IPropertiesProvider>();


            // The print services are fixed empty implementations. The ILoyaltyEnginePrintService
            // registered here feeds both QuarimexPosLoyaltyService and QuarimexPosService.
            builder.Register(_ => new EmptyPrintService()).SingleInstanceForMainScope().As<IPrintService>();
            builder.RegisterType<EmptyLoyaltyEnginePrintService>().AsSelf().As<ILoyaltyEnginePrintService>().SingleInstanceForMainScope();

            // Resolved by its concrete type by both the loyalty service and QuarimexPosService, so
            // it is registered AsSelf only.
            builder.RegisterType<OrderLoyaltyEngine>().AsSelf().SingleInstanceForMainScope();
            // Exposed as itself and as IOfflineStatusChecker. Every consumer in this module asks
            // for the interface.
            builder.RegisterType<OfflineStatusChecker>().AsSelf().As<IOfflineStatusChecker>().SingleInstanceForMainScope();


            // IsLoyaltyTraceEnabled is read here and again for QuarimexPosService, so both services
            // get the same trace flag.
            builder.Register(c => new QuarimexPosLoyaltyService(c.Resolve<ILoyaltyEnginePrintService>(),
                SettingsProvider.GetBoolValue(ConfigProperties.IsLoyaltyTraceEnabled), c.Resolve<OrderLoyaltyEngine>())).AsSelf().SingleInstanceForMainScope();

            // Timeouts and intervals are passed in milliseconds, as the parameter names state, and
            // the persistent channel count is read as a short. The two recovery backoff keys are
            // string literals rather than ConfigProperties constants, so renaming those settings
            // means editing these strings.
            builder.Register(c => new RabbitMqConnectionFactory(
                new RabbitMqConnectionSettings(
                    uriString: null,
                    connectionTimeoutInMs: SettingsProvider.GetIntValue(ConfigProperties.RmqConnectionTimeout),
                    networkRecoveryIntervalInMs: SettingsProvider.GetIntValue(ConfigProperties.RmqNetworkRecoveryInterval),
                    useBackgroundThreadsForIo: SettingsProvider.GetBoolValue(ConfigProperties.RmqUseBackgroundThreadsForIo),
                    continuationTimeoutInMs: SettingsProvider.GetIntValue(ConfigProperties.RmqContinuationTimeout),
                    persistentChannelsQuantity: SettingsProvider.GetShortValue(ConfigProperties.RmqPersistentChannelsQuantity),
                    operationsLoggingEnabled: SettingsProvider.GetBoolValue(ConfigProperties.RmqOperationsLoggingEnabled),
                    sslProtocol: SslProtocols.None,
                    recoveryBackoffMaxIntervalInMs: SettingsProvider.GetIntValue("RabbitMqRecoveryBackoffMaxInterval"),
                    recoveryBackoffMaxJitterInMs: SettingsProvider.GetIntValue("RabbitMqRecoveryBackoffMaxJitter")),
                c.Resolve<IPropertiesProvider>())).AsSelf().SingleInstanceForMainScope();

            // Reached three ways: directly by the command listener, through
            // Func<RabbitMqConnectionContainer> by QuarimexPosConfigurationService, and through
            // the SafeLazy below.
            builder.RegisterType<RabbitMqConnectionContainer>().AsSelf().SingleInstanceForMainScope();

            // Func<T> is Autofac's implicit factory relationship, and invoking it resolves the
            // container registration. Wrapping it in SafeLazy defers building the container, and
            // through it the connection factory, until the lazy value is first requested.
            builder.Register(c => new SafeLazy<RabbitMqConnectionContainer>(c.Resolve<Func<RabbitMqConnectionContainer>>())).AsSelf().SingleInstanceForMainScope();

            builder.RegisterType<PosResponseSignatureVerifier>().AsSelf().SingleInstanceForMainScope();

            // The listener brings together the connection container, the server state, the command
            // processor and the response verifier. Its self-check interval is passed in
            // milliseconds. It is also exposed as AbstractRabbitMqListener so it can be resolved
            // through that base type.
            builder.Register(c => new PosServerCommandsListener(
                c.Resolve<RabbitMqConnectionContainer>(),
                c.Resolve<PosServerState>(),
                c.Resolve<CommandsProcessor>(),
                c.Resolve<PosResponseSignatureVerifier>(),
                SettingsProvider.GetIntValue(ConfigProperties.RmqListenerSelfCheckIntervalMs)))
                .AsSelf().As<AbstractRabbitMqListener>().SingleInstanceForMainScope();

            // Registered by concrete type; its dependencies are resolved by Autofac's constructor
            // injection.
            builder.RegisterType<RabbitMqListenerHoster>().AsSelf().SingleInstanceForMainScope();

            // One holder registered as both itself and ISyncUriProvider.
            builder.RegisterType<SyncUriHolder>().AsSelf().As<ISyncUriProvider>().SingleInstanceForMainScope();

            builder.RegisterType<PosSettingsProvider>().AsSelf().As<IPosSettingsProvider>().SingleInstanceForMainScope();
            // CardServerSettingsSource and PosTimeSource are both registered as ITimeSource.
            // Autofac resolves a single ITimeSource to the last registration, PosTimeSource, while
            // IEnumerable<ITimeSource> yields both.
            builder.RegisterType<CardServerSettingsSource>().AsSelf().As<ITimeSource>().As<ICardServerSettingsSource>().SingleInstanceForMainScope();
            builder.RegisterType<PosTimeSource>().AsSelf().As<ITimeSource>().SingleInstanceForMainScope();
            // Takes both time sources by concrete type, so the ITimeSource ordering above does not
            // affect it. It is the only unnamed ITimeChanged registration in this module.
            builder.Register(c => new BaseTimeSynchronizer
            (
                c.Resolve<CardServerSettingsSource>(),
                c.Resolve<PosTimeSource>()
            )).AsSelf().As<ITimeChanged>().SingleInstanceForMainScope();

            // The HTTP client is exposed as IHttpClient for consumers that depend on the
            // interface.
            builder.RegisterType<PosHttpClient>().AsSelf().As<IHttpClient>().SingleInstanceForMainScope();
            builder.RegisterType<TimeResynchronizer>().AsSelf().As<ITimeResynchronizer>().SingleInstanceForMainScope();

            // Of the ITimeChanged registrations in this module, only BaseTimeSynchronizer is
            // unnamed. The scheduler host's ITimeChanged is keyed by the name "schedulerHost".
            builder.Register(c => new TimeChangesWatcher(c.Resolve<List<ITimeChanged>>()))
                .AsSelf().SingleInstanceForMainScope();

            // Built directly with no dependencies. The pipeline builder receives it through
            // IExecTimeMetricService.
            builder.Register(_ => new ExecTimeMetricService())
                .AsSelf().As<IExecTimeMetricService>().SingleInstanceForMainScope();

            // bool.Parse runs during Load. It accepts "true" or "false" in any letter case, with
            // surrounding whitespace, and defaults to "false" when the key is absent. Any other
            // text throws FormatException and stops the module from loading. The parameter name
            // must match SyncClientContainer's constructor parameter, or the value is not applied.
            builder.RegisterType<SyncClientContainer>()
                .WithParameter("forceHttpSync", bool.Parse(SettingsProvider.GetStringValue("ForceHttpSync", "false")))
                .SingleInstanceForMainScope()
                .As<ISyncClientContainer>();

            // Registered only by interface, so it cannot be resolved as ImportProcessor.
            builder.RegisterType<ImportProcessor>().As<IImportProcessor>().SingleInstanceForMainScope();
            builder.RegisterType<PosMonitoringService>().AsSelf().SingleInstanceForMainScope();

            // CommandsProcessor, QuarimexPosService and QuarimexPosGuestService ask for the
            // concrete type. The configuration service asks for ISynchronizeService. Both names
            // map to this single registration.
            builder.RegisterType<UniformSynchronizeService>().AsSelf()
                .As<ISynchronizeService>().SingleInstanceForMainScope();

            // The maximum sync age is parsed each time this lambda runs. The RabbitMQ default
            // protocol and port come straight from configuration.
            builder.Register(c => new PosSettingsService(
                    c.Resolve<ISessionManager>(),
                    c.Resolve<IOfflineStatusChecker>(),
                    GetMaxSyncAgeForResetWithoutBackup(),
                    SettingsProvider.GetStringValue(ConfigProperties.RmqDefaultProtocol),
                    SettingsProvider.GetIntValue(ConfigProperties.RmqDefaultPort)))
                .SingleInstanceForMainScope()
                .As<IPosSettingsService>();

            // Registered only as IRabbitMqConnectionManager.
            builder.RegisterType<RabbitMqConnectionManager>().As<IRabbitMqConnectionManager>().SingleInstanceForMainScope();

            builder.RegisterType<ProgramsService>().As<IProgramsService>().SingleInstanceForMainScope();

            builder.RegisterType<DbVersionRepository>().As<IDbVersionRepository>().SingleInstanceForMainScope();

            // CommandsProcessor is the processor the command listener receives. Its synchronize
            // service and settings manager are resolved by concrete type.
            builder.Register(c =>
                new CommandsProcessor(c.Resolve<ISessionManager>(),
                    c.Resolve<IDbVersionRepository>(),
                    c.Resolve<UniformSynchronizeService>(),
                    c.Resolve<IVendorSpecificFactory>(),
                    c.Resolve<PosSettingsManager>()))
                .AsSelf().SingleInstanceForMainScope();

            builder.RegisterType<ServerCommandsService>().AsSelf().As<IServerCommandsService>().SingleInstanceForMainScope();

            // The cache TTL is a TimeSpan setting. The same ISharedCacheProvider is given to
            // QuarimexPosGuestService and to the API pipeline builder.
            builder.Register(c => new OperativeCacheProvider(
                c.Resolve<ISessionManager>(),
                SettingsProvider.GetTimeSpanValue(ConfigProperties.CacheTtl)
            )).SingleInstanceForMainScope().As<ISharedCacheProvider>();

            // The service interfaces resolve to the pipelined implementations, while the plain
            // QuarimexPosService and QuarimexPosGuestService below are registered only by their
            // concrete types.
            builder.RegisterType<PipelinedQuarimexPosService>().SingleInstanceForMainScope()
                .As<IQuarimexPosService>();

            builder.RegisterType<PipelinedQuarimexPosGuestService>().SingleInstanceForMainScope()
                .As<IQuarimexGuestService>();

            builder.RegisterType<OrderRequestStorageService>().SingleInstanceForMainScope()
                .As<IOrderRequestStorageService>();

            // No lifetime is set, so Autofac builds a new QuarimexPosService on every resolution.
            // IsLoyaltyTraceEnabled is read again each time this lambda runs.
            builder.Register(c =>
                new QuarimexPosService(
                    c.Resolve<ISessionManager>(),
                    c.Resolve<QuarimexPosLoyaltyService>(),
                    c.Resolve<UniformSynchronizeService>(),
                    c.Resolve<IOfflineStatusChecker>(),
                    c.Resolve<IAccessTokenService<IAccessTokenData, IAccessToken>>(),
                    c.Resolve<ILoyaltyEnginePrintService>(),
                    c.Resolve<OrderLoyaltyEngine>(),
                    c.Resolve<PosMonitoringService>(),
                    SettingsProvider.GetBoolValue(ConfigProperties.IsLoyaltyTraceEnabled),
                    c.Resolve<PosSettingsManager>(),
                    c.Resolve<PosServerState>())).AsSelf();


            // Also has no lifetime, so each resolution creates a new instance. It takes
            // HibernateSessionManager by its concrete type rather than ISessionManager.
            builder.Register(c =>
                new QuarimexPosGuestService(
                    c.Resolve<HibernateSessionManager>(),
                    c.Resolve<UniformSynchronizeService>(),
                    c.Resolve<ISharedCacheProvider>(),
                    c.Resolve<PosServerState>())).AsSelf();


            // ResolveOptional passes null when no IDatabaseCleaner is registered. The integer read
            // from PeriodToLogOrderSums is cast to CounterPeriodsMask without any range check. The
            // Func lets the service obtain the connection container on demand.
            builder.Register(c =>
                    new QuarimexPosConfigurationService(
                            c.Resolve<PosServerState>(),
                            c.Resolve<HibernateSessionManager>(),
                            c.Resolve<IOfflineStatusChecker>(),
                            c.Resolve<IVendorSpecificFactory>(),
                            c.Resolve<ISyncClientContainer>(),
                            c.Resolve<IPosSettingsService>(),
                            c.Resolve<Func<RabbitMqConnectionContainer>>(),
                            c.Resolve<IServerCommandsService>(),
                            c.Resolve<ISynchronizeService>(),
                            c.ResolveOptional<IDatabaseCleaner>(),
                            (CounterPeriodsMask)SettingsProvider.GetIntValue("PeriodToLogOrderSums"))
                ).SingleInstanceForMainScope()
                .AsSelf();

            // The password and salt are read from configuration each time this lambda runs.
            builder.Register(c => new PosAccessTokenCredentialsProvider(
                c.Resolve<ISessionManager>(),
                SettingsProvider.GetStringValue(ConfigProperties.AccessTokenPassword),
                SettingsProvider.GetStringValue(ConfigProperties.AccessTokenSalt)))
                .SingleInstanceForMainScope().As<IAccessTokenCredentialsProvider>();

            // The cast gives the null a type so the compiler can choose the AccessTokenService
            // constructor. No rate-limit settings are supplied.
            builder.Register(c => new AccessTokenService(
                    c.Resolve<IAccessTokenCredentialsProvider>(),
                    (Dictionary<string, RateLimitSettings>)null,
                    string.Empty))
                .SingleInstanceForMainScope().As<IAccessTokenService<IAccessTokenData, IAccessToken>>();


            // Feeds the SchedulerInfo built below.
            builder.RegisterType<SuccessStatistics>().SingleInstanceForMainScope().As<ISuccessStatistics>();


            // The scheduler is named "quarimexPosScheduler". No lifetime is set, so each resolution
            // creates a new SchedulerInfo from the registered job factory and job templates.
            builder.Register(c =>
                        new SchedulerInfo(c.Resolve<ISuccessStatistics>(), "quarimexPosScheduler", false,
                                            string.Empty, c.Resolve<IJobFactory>(), c.Resolve<IList<JobTemplate>>(), string.Empty)
                ).AsSelf();

            // The host is registered only under the name "schedulerHost", for three services.
            // Named registrations do not also register the default service, so consumers must use
            // ResolveNamed with that name.
            builder.RegisterType<QuartzSchedulerHost>().SingleInstanceForMainScope()
                .Named<QuartzSchedulerHost>("schedulerHost").Named<ISchedulerHost>("schedulerHost")
                .Named<ITimeChanged>("schedulerHost");

            // No lifetime is set, so each resolution creates a new factory. OnActivated sets the
            // two properties on every new instance after its constructor has run.
            builder.RegisterType<QuarimexPosJobFactory>()
                .As<IJobFactory>()
                .OnActivated(e =>
                {
                    e.Instance.BatchProcessingSize = 100;
                    e.Instance.ThrowIfPropertyNotFound = false;
                });

            // Registered only as ISyncScheduleProvider.
            builder.RegisterType<SyncScheduleProvider>().SingleInstanceForMainScope().As<ISyncScheduleProvider>();

            // Exposed to the RabbitMQ code as ICustomRmqUriProvider.
            builder.RegisterType<PosSettingsRmsUriProvider>()
                .SingleInstanceForMainScope()
                .As<ICustomRmqUriProvider>();

            // The POS keeps no ${...} placeholders of its own; DiHelper reads the source from the
            // container itself, so it lives there.
            builder.RegisterType<EmptyConfigPlaceholderSource>().As<IPropertyPlaceholderSource>().SingleInstance();

            // The logger is obtained when the builder is resolved, under the builder's own type.
            builder.Register(c => new PosApiPipelineBuilder(
                    c.Resolve<ISessionManager>(),
                    DaldeZaLogManager.GetLogger(typeof(PosApiPipelineBuilder)),
                    c.Resolve<ISharedCacheProvider>(),
                    c.Resolve<IExecTimeMetricService>()))
                .As<IPosApiPipelineBuilder>().SingleInstanceForMainScope();

            // The WCF controllers (endpoints in the app.config's system.serviceModel) and their hosts,
            // which QuarimexService opens through WcfServiceHoster.
            builder.RegisterType<QuarimexPosController>().AsSelf().As<IQuarimexService>().SingleInstanceForMainScope();
            // Each controller is exposed as itself and as its WCF service contract.
            builder.RegisterType<QuarimexPosGuestsController>().AsSelf().As<IQuarimexGuestsService>().SingleInstanceForMainScope();
            builder.RegisterType<QuarimexPosConfigurationController>().AsSelf().As<IQuarimexPosConfigurationService>().SingleInstanceForMainScope();
            // Each initializer pairs a controller with its contract. The three initializers are
            // registered as IServiceHostInitializer with no lifetime, so the hoster's enumeration
            // creates a fresh set.
            builder.RegisterType<ServiceHostInitializer<QuarimexPosController, IQuarimexService>>().As<IServiceHostInitializer>();
            builder.RegisterType<ServiceHostInitializer<QuarimexPosGuestsController, IQuarimexGuestsService>>().As<IServiceHostInitializer>();
            builder.RegisterType<ServiceHostInitializer<QuarimexPosConfigurationController, IQuarimexPosConfigurationService>>().As<IServiceHostInitializer>();
            // ToList calls Initialize on every initializer immediately, when the hoster is first
            // created, rather than deferring the calls until the list is enumerated.
            builder.Register(c => new WcfServiceHoster(null, c.Resolve<IEnumerable<IServiceHostInitializer>>().Select(i => i.Initialize()).ToList()))
                .AsSelf().SingleInstanceForMainScope();

            // Signed POS installers are run by the Troubleshooter service over its pipe.
            builder.Register(c => new TroubleshooterCaller(SettingsProvider.GetStringValue(ConfigProperties.TroubleshooterPipeName)))
                .As<ITroubleshooterCaller>();

            // The Quartz jobs of the POS; each runs every <name>JobInterval seconds.
            RegisterIntervalJob<PosSynchronizeJob>(builder, "PosSynchronize");
            // Each call reads its own "<name>JobInterval" key, for example
            // "PosGetServerCommandsJobInterval" for this job.
            RegisterIntervalJob<PosGetServerCommandsJob>(builder, "PosGetServerCommands");
            RegisterIntervalJob<PosMonitoringJob>(builder, "PosMonitoring");
            RegisterIntervalJob<RetryCloseRequestJob>(builder, "RetryCloseRequest");
            RegisterIntervalJob<CleanupSentDataJob>(builder, "CleanupSentData");
            RegisterIntervalJob<IndexDefragmentationJob>(builder, "IndexDefragmentation");
            RegisterIntervalJob<LogPosSettingsJob>(builder, "LogPosSettings");
            RegisterIntervalJob<LogVersionJob>(builder, "LogVersion");
            // The job name becomes the prefix of its configuration key, so renaming a job here
            // requires a matching configuration key.
            RegisterIntervalJob<LogCompressorJob>(builder, "LogCompressor");
        }

        /// <summary>
        /// The settings are read inside the template lambda, so they are taken when the template is
        /// resolved. For "LogVersion" the interval key is "LogVersionJobInterval". The refire count
        /// comes from the single key "JobRefireCount", which every job shares.
        /// </summary>
        private static void RegisterIntervalJob<TJob>(ContainerBuilder builder, string name)
        {
            builder.RegisterJobTemplate(c => new IntervalJobTemplate(typeof(TJob), name,
                SettingsProvider.GetIntValue(name + "JobInterval"), SettingsProvider.GetIntValue("JobRefireCount"), null));
        }

        /// <summary>
        /// TimeSpan.Parse reads "d.hh:mm:ss" text, and the default "01:00:00" gives one hour. An
        /// unparsable value throws FormatException when PosSettingsService is resolved, not during
        /// Load.
        /// </summary>
        private static TimeSpan GetMaxSyncAgeForResetWithoutBackup()
        {           
            return TimeSpan.Parse(SettingsProvider.GetStringValue("db.maxSyncAgeForResetWithoutBackup", "01:00:00"));
        }
    }
}
