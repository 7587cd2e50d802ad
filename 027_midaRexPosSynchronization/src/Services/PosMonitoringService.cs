/*
 * Stores POS monitoring events (offline periods, failed payments, availability changes) as
 * MonitoringEvent rows. It also sends these events, and execution-time metrics, to the server
 * through the API client taken from syncClientContainer. Each Log method writes in its own
 * transaction. SendStatsData later reads every stored event, converts it, sends the batch and
 * deletes the rows in that same transaction. SendMetricsData sends the cached and uncached timing
 * sets and clears the metric service once the send goes through. Both send methods share one
 * isProcessing flag, so while either is running, a call to either one is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Server.Contracts.Data.Monitoring;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Monitoring;
using midaRex.Pos.Synchronization.Clients;
using midaRex.Pos.Synchronization.Helpers;
using midaRex.Pos.Synchronization.Metrics;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Linq;
using PosAvailabilityChangedEvent = Quarimex.Pos.Domain.BO.Monitoring.PosAvailabilityChangedEvent;

namespace midaRex.Pos.Synchronization.Services
{
    public sealed class PosMonitoringService
    {
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(ServerCommandsService));

		private const string SendPosStatsMethodName = "sendPosStats";
		private const string SendPosMetricsMethodName = "sendPosMetrics";

		private readonly ISessionManager sessionManager;
		private readonly ISyncClientContainer syncClientContainer;
		private readonly PosServerState posServerState;
		private readonly IExecTimeMetricService execTimeMetricService;

		/// <summary>
		/// Shared by SendStatsData and SendMetricsData. It is set on entry and reset in each
		/// finally block, which also covers the early return when no client is available.
		/// </summary>
		private bool isProcessing = false;

		public PosMonitoringService(ISyncClientContainer syncClientContainer, ISessionManager sessionManager,
			PosServerState posServerState, IExecTimeMetricService execTimeMetricService)
		{
			this.sessionManager = sessionManager;
			this.syncClientContainer = syncClientContainer;
			this.posServerState = posServerState;
			this.execTimeMetricService = execTimeMetricService;
		}

		public void SendStatsData()
	    {
		    if (isProcessing)
		    {
				Log.Warn("SendStatsData is being processed, skipping.");
			    return;
		    }
		    try
		    {
				isProcessing = true;
				// A null client means POS settings are missing. The return still passes through
				// finally, so the flag is reset.
				var client = syncClientContainer.GetApiAsyncClient();
			    if (client == null)
			    {
				    Log.Error("Can't send stats data to Main, because POS settings are not specified.");
				    return;
			    }
			    // Read once, before the transaction, and stamped on every built event together
			    // with the login from the PosSettings singleton; that login is null when the
			    // singleton row is absent.
			    var posId = posServerState.PosId;
			    var builder = new MonitoringEventBuilder();
			    sessionManager.RunTransacted(session =>
			    {
				    var posEvents = Repositories.MonitoringEvent.GetAll(session).ToList();
				    var posLogin = session.TryGetSingleton<PosSettings>()?.Login;
				    // Build can yield null for an event. Such an event is left out of the batch,
				    // but when anything else is sent it is deleted with the rest. When nothing can
				    // be built, no row is deleted.
				    var dtoEvents = posEvents
					    .Select(posEvent => builder.Build(posEvent, posLogin, posId))
					    .Where(dtoEvent => dtoEvent != null)
					    .ToArray();
				    if (dtoEvents.Any())
				    {
				        client.SendData(dtoEvents, SendPosStatsMethodName);
					    // Runs only after SendData returns without throwing, inside the same
					    // transaction, so a failed send keeps every stored event for the next
					    // call. Only the events read above are removed.
					    foreach (var posEvent in posEvents) session.Delete(posEvent);
				    }
			    });
		    }
		    catch (Exception ex)
		    {
				// Errors from the send or from the transaction are logged here and not rethrown.
				Log.Error("Can't send stats data to Main.", ex);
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
				Log.Warn("SendMetricsData is being processed, skipping.");
				return;
			}
		    try
		    {
				isProcessing = true;
				var client = syncClientContainer.GetApiAsyncClient();
				if (client == null)
				{
					Log.Error("Can't send metrics data to Main, because POS settings are not specified.");
					return;
				}
			    // GetMetrics(true) and GetMetrics(false) give the timings measured with and
			    // without the cache. Both go out in one PosMetricsData tagged with the CrmId from
			    // the server state.
			    var execTimeMetricsFromCache = MetricsHelper.ToDto(execTimeMetricService.GetMetrics(true));
			    var execTimeMetricsNoCache = MetricsHelper.ToDto(execTimeMetricService.GetMetrics(false));
			    var execTimeMetrics = new PosExecTimeMetrics
			    {
				    ExecTimeByCache = execTimeMetricsFromCache,
				    ExecTimeNoCache = execTimeMetricsNoCache
			    };
				var data = new PosMetricsData
				{
					CrmId = posServerState.CrmId,
					ExecTimeMetrics = execTimeMetrics
				};
				client.SendData(data, SendPosMetricsMethodName);
				// Clear runs only after SendData returns. For any exception below other than a
				// cancelled request, the collected timings are kept and are sent again with the
				// next call.
				execTimeMetricService.Clear();
			}
			catch (AggregateException e)
			{
				// посылаем метрики в Around, этот запрос может быть отменен, поэтому клир не выполняется и мы добавляем кучу одинаковых метрик,
				// поэтому метрики будут обнуляться чтобы был клир
				try
				{
				e.Handle(inner =>
				{
					// A cancelled request also clears the metrics, so a send that keeps being
					// cancelled does not resend the same timings each time. Any other inner
					// exception makes Handle rethrow, and the catch around it logs it.
					if (inner is OperationCanceledException)
					{
						execTimeMetricService.Clear();
						Log.Error("Async http request failed: " + typeof(OperationCanceledException).Name);
						return true;
					}
					// others won't be handled (кроме этого исключения остальные пробрасываются выше на обработку)
					return false;
				});
				}
				catch (AggregateException rest)
				{
					// Handle throws a new AggregateException holding only the inner exceptions it
					// did not accept, so a cancellation alone never reaches this log.
					Log.Error("Can't send metrics data to Main.", rest);
				}
			}
			catch (Exception ex)
			{
				Log.Error("Can't send metrics data to Main.", ex);
			}
			finally
			{
				isProcessing = false;
			}
		}

		/// <summary>
		/// Opens an offline period only when no period without an End is stored. Repeated calls
		/// while offline therefore keep the first start time, and at most one open period exists.
		/// </summary>
		public void LogOfflineStart(DateTime time)
	    {
			sessionManager.RunTransacted(session =>
			{
				if (ExistingOfflineEvent(session) == null)
				{
					// The "s" format gives the sortable ISO 8601 date-time pattern, with no time
					// zone.
					var posEvent = new PosOfflineEvent
					{
						Begin = time.ToString("s")
					};
					var monitoringEvent = new MonitoringEvent(EventType.Offline, posEvent.ToJson());
					Repositories.MonitoringEvent.Add(session, monitoringEvent);
				}
			});
	    }

		/// <summary>
		/// Loads all stored events and checks each deserialized one to find the offline event whose
		/// End is still null. SingleOrDefault throws if more than one matches, and LogOfflineStart
		/// keeps that from happening by never adding a second open period.
		/// </summary>
		private MonitoringEvent ExistingOfflineEvent(ISession session)
        {
            return Repositories.MonitoringEvent.GetAll(session).SingleOrDefault(e =>
	            e.Type == EventType.Offline &&
                e.DeserializedEvent is PosOfflineEvent posOfflineEvent &&
                posOfflineEvent.End == null);
        }

        /// <summary>
        /// Closes the open offline period. With none stored, the call changes nothing.
        /// </summary>
        public void LogOfflineFinish(DateTime time)
	    {
			sessionManager.RunTransacted(session =>
			{
				var monitoringEvent = ExistingOfflineEvent(session);
                if (monitoringEvent?.DeserializedEvent is PosOfflineEvent posOfflineEvent)
				{
					posOfflineEvent.End = time.ToString("s");
					// Event is reassigned from the updated object so that the stored JSON carries
					// the End value.
					monitoringEvent.Event = posOfflineEvent.ToJson();
					Repositories.MonitoringEvent.Update(session, monitoringEvent);
				}
			});
	    }

		/// <summary>
		/// Each failed payment becomes its own PaymentFail row holding only the reason, and
		/// SendStatsData sends it later.
		/// </summary>
		public void LogFailedPayment(FailedPaymentReason reason)
	    {
			sessionManager.RunTransacted(session =>
			{
				var posEvent = new FailedPaymentEvent {Reason = reason};
				var monitoringEvent = new MonitoringEvent(EventType.PaymentFail, posEvent.ToJson());
				Repositories.MonitoringEvent.Add(session, monitoringEvent);
			});
	    }

	    public void LogPosAvailabilityChanged(IEnumerable<Quarimex.Pos.Contracts.Data.PosAvailabilityChangedEvent> posAvailabilityChangedEvents)
	    {
		    // Select is lazy, so each contract event is converted only when the loop below
		    // enumerates it inside the transaction.
		    var monitoringEvents = posAvailabilityChangedEvents.Select(e =>
		    {
			    var serializedData = new PosAvailabilityChangedEvent(e.DateTime, e.CrmId, e.TerminalId, e.AgentId, e.Value)
				    .ToJson();
			    return new MonitoringEvent(EventType.PosAvailabilityChanged, serializedData);
		    });
			sessionManager.RunTransacted(session =>
			{
				foreach (var monitoringEvent in monitoringEvents)
				{
					Repositories.MonitoringEvent.Add(session, monitoringEvent);
				}
			});
	    }
    }
}
