/*
 * Stores monitoring events as MonitoringEvent rows in the local database and pushes them to the
 * server through the async API client. It also pushes execution time metrics. The Log methods add
 * events or close an open offline event. Most of them join the caller's current session when there
 * is one and open their own transaction otherwise. SendStatsData reads every stored event, sends
 * the built DTOs, and deletes the rows it read. SendMetricsData sends cached and uncached timing
 * metrics and clears them once sent. Both send methods set and check the same isProcessing flag,
 * so a call that finds it set returns without sending.
 */
using System;
using System.Data;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using midaRex.Pos.Synchronization.Clients;
using midaRex.Pos.Synchronization.Helpers;
using midaRex.Pos.Synchronization.Metrics;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.Monitoring;
using Quarimex.Server.Contracts.Data.Monitoring;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Services
{
    public sealed class PosMonitoringService
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ServerCommandsService));

        /// <summary>
        /// Passed to client.SendData with each payload to name the server method that receives it.
        /// </summary>
        private const string SendPosStatsMethodName = "sendPosStats";
        private const string SendPosMetricsMethodName = "sendPosMetrics";

        private readonly ISessionManager sessionManager;

        private readonly ISyncClientContainer syncClientContainer;

        private readonly PosServerState posServerState;

        private readonly IExecTimeMetricService execTimeMetricService;

        /// <summary>
        /// Set while a send runs, so an overlapping call skips instead of sending the same data
        /// again.
        /// </summary>
        private bool isProcessing;

        public PosMonitoringService(
            ISyncClientContainer syncClientContainer,
            ISessionManager sessionManager,
            PosServerState posServerState,
            IExecTimeMetricService execTimeMetricService)
        {
            this.sessionManager = sessionManager;
            this.syncClientContainer = syncClientContainer;
            this.posServerState = posServerState;
            this.execTimeMetricService = execTimeMetricService;
        }

        public void SendStatsData()
        {
            // The flag is shared with SendMetricsData, so a metrics send that is still running
            // makes this call skip too.
            if (isProcessing)
            {
                Log.Warn($"{nameof(SendStatsData)} is being processed, skipping.");
                return;
            }

            try
            {
                isProcessing = true;
                var client = this.syncClientContainer.GetApiAsyncClient();

                // Returning here still runs the finally block, so the flag is reset and later
                // calls are not blocked.
                if (client == null)
                {
                    Log.Error($"Can't send stats data to server, because POS settings are not specified.");
                    return;
                }

                // Read once before the transaction, so every event in this batch carries the same
                // posId.
                var posId = this.posServerState.PosId;

                var messageBuilder = new MonitoringEventBuilder();

                this.sessionManager.RunTransacted(
                    session =>
                    {
                        var monitoringEvents = Repositories.MonitoringEvent.GetAll(session).ToArray();

                        var posLogin = session.TryGetSingleton<Quarimex.Pos.Domain.BO.PosSettings>()?.Login;

                        // The builder can return null for an event. Such events are left out of
                        // the payload, but they are still in monitoringEvents and get deleted with
                        // the rest when anything is sent. If every event builds to null, nothing
                        // is sent and nothing is deleted.
                        var posEvents = monitoringEvents.Select(posEvent => messageBuilder.Build(posEvent, posLogin, posId))
                            .Where(dtoEvent => dtoEvent != null).ToArray();

                        if (posEvents.Any())
                        {
                            // If SendData throws, the delete below never runs and the events stay
                            // stored for the next attempt. The exception is logged by the outer
                            // catch.
                            client.SendData(posEvents, SendPosStatsMethodName);

                            using (var trans = session.BeginTransaction(IsolationLevel.ReadCommitted))
                            {
                                // This deletes only the MonitoringEvent rows read above, so rows
                                // added after the read are kept for the next run.
                                foreach (var monitoringEvent in monitoringEvents)
                                {
                                    session.Delete(monitoringEvent);
                                }

                                trans.Commit();
                            }
                        }
                    });
            }
            catch (Exception e)
            {
                Log.Error("Can't send stats data to server.", e);
            }
            finally
            {
                isProcessing = false;
            }
        }

        public void SendMetricsData()
        {
            if (isProcessing)
            {
                Log.Warn($"{nameof(SendMetricsData)} is being processed, skipping.");
                return;
            }

            try
            {
                isProcessing = true;
                var client = this.syncClientContainer.GetApiAsyncClient();

                if (client == null)
                {
                    Log.Error("Can't send metrics data to Main, because POS settings are not specified.");
                    return;
                }

                // GetMetrics(true) feeds ExecTimeByCache and GetMetrics(false) feeds
                // ExecTimeNoCache.
                var execTimeMetrics = new PosExecTimeMetrics
                {
                    ExecTimeByCache = execTimeMetricService.GetMetrics(true).ToDto(),
                    ExecTimeNoCache = execTimeMetricService.GetMetrics(false).ToDto(),
                };

                var metricsData = new PosMetricsData
                {
                    CrmId = this.posServerState.CrmId,
                    ExecTimeMetrics = execTimeMetrics,
                };

                client.SendData(metricsData, SendPosMetricsMethodName);

                // Clearing only after a successful send means a failed send keeps the collected
                // metrics. They then go out with the next batch, unless the failure was a
                // cancellation.
                execTimeMetricService.Clear();
            }
            catch (AggregateException ex)
            {
                // A cancelled request (timeout) also clears the metrics so they do not pile up.
                // Any other inner exception is rethrown by Handle and logged here.
                try
                {
                    // When cancellations and other errors arrive together, the metrics are still
                    // cleared. Only the remaining inner exceptions reach the catch below.
                    ex.Handle(inner =>
                    {
                        if (inner is OperationCanceledException)
                        {
                            execTimeMetricService.Clear();
                            Log.Error("Async http request failed: " + typeof(OperationCanceledException).Name);
                            return true;
                        }
                        return false;
                    });
                }
                catch (AggregateException rest)
                {
                    Log.Error("Can't send metrics data to server.", rest);
                }
            }
            catch (Exception e)
            {
                Log.Error("Can't send metrics data to server.", e);
            }
            finally
            {
                isProcessing = false;
            }
        }

        /// <summary>
        /// Keeps at most one open offline event. If an event with no End already exists, a later
        /// start is ignored and the earlier Begin time stays. Unlike the other Log methods, this
        /// one always opens its own transaction.
        /// </summary>
        public void LogOfflineStart(DateTime time)
        {
            this.sessionManager.RunTransacted(session =>
            {
                var existingEvent = ExistingOfflineEvent(session);

                if (existingEvent != null)
                {
                    return;
                }

                // The "s" format writes a sortable yyyy-MM-ddTHH:mm:ss value with no time zone
                // offset.
                var offlineEvent = new PosOfflineEvent { Begin = time.ToString("s") };

                var monitoringEvent = new MonitoringEvent(EventType.PosOfflineEvent, offlineEvent.ToJson());

                Repositories.MonitoringEvent.Add(session, monitoringEvent);
            });
        }

        private MonitoringEvent ExistingOfflineEvent(ISession session)
        {
            // Only the Type filter is run by the database. Deserialization and the End check run
            // in memory after AsEnumerable. SingleOrDefault throws if more than one open offline
            // event is stored.
            return session.Query<MonitoringEvent>()
                .Where(e => e.Type == EventType.PosOfflineEvent)
                .AsEnumerable()
                .SingleOrDefault(e => e.DeserializedEvent is PosOfflineEvent offlineEvent && offlineEvent.End == null);
        }

        public void LogOfflineFinish(DateTime time)
        {
            Action<ISession> func = session =>
            {
                var existingEvent = ExistingOfflineEvent(session);
                // With no open offline event, the finish time is dropped and nothing is written.
                if (existingEvent?.DeserializedEvent is PosOfflineEvent offlineEvent)
                {
                    offlineEvent.End = time.ToString("s");
                    // The updated object is serialized back into Event, which holds the JSON that
                    // Update writes, so the End value is saved.
                    existingEvent.Event = offlineEvent.ToJson();
                    Repositories.MonitoringEvent.Update(session, existingEvent);
                }
            };

            // Joining the current session keeps this write inside the caller's transaction. Only
            // when there is no session does it commit on its own.
            if (this.sessionManager.TryGetCurrentSession(out var currentSession))
            {
                func(currentSession);
            }
            else
            {
                this.sessionManager.RunTransacted(func);
            }
        }

        public void LogFailedPayment(FailedPaymentReason reason)
        {
            Action<ISession> func = session =>
            {
                var failedPaymentEvent = new FailedPaymentEvent { Reason = reason };

                var monitoringEvent = new MonitoringEvent(EventType.FailedPaymentEvent, failedPaymentEvent.ToJson());

                Repositories.MonitoringEvent.Add(session, monitoringEvent);
            };

            if (this.sessionManager.TryGetCurrentSession(out var currentSession))
            {
                func(currentSession);
            }
            else
            {
                this.sessionManager.RunTransacted(func);
            }
        }

        public void LogPosAvailabilityChanged(System.Collections.Generic.IEnumerable<Quarimex.Pos.Contracts.Data.PosAvailabilityChangedEvent> posAvailabilityChangedEvents)
        {
            // The events are built with ToArray before any session is used, so a conversion error
            // throws before anything is written. A null DateTime stays null. Otherwise the
            // implicit DateTime to DateTimeOffset conversion applies the local offset unless the
            // value's Kind is Utc.
            var monitoringEvents = posAvailabilityChangedEvents.Select(e =>
            {
                var availabilityChangedEvent = new Quarimex.Pos.Domain.BO.Monitoring.PosAvailabilityChangedEvent(
                    e.DateTime.HasValue ? (DateTimeOffset?)e.DateTime.GetValueOrDefault() : default(DateTimeOffset?),
                    e.CrmId, e.TerminalId, e.AgentId, e.Value);
                return new MonitoringEvent(
                    EventType.PosAvailabilityChangedEvent,
                    availabilityChangedEvent.ToJson());
            }).ToArray();

            Action<ISession> func = session =>
            {
                foreach (var monitoringEvent in monitoringEvents)
                {
                    Repositories.MonitoringEvent.Add(session, monitoringEvent);
                }
            };

            if (this.sessionManager.TryGetCurrentSession(out var currentSession))
            {
                func(currentSession);
            }
            else
            {
                this.sessionManager.RunTransacted(func);
            }
        }
    }
}
