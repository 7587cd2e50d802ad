/*
 * Times each call to an inner handler, records the time as a metric, and writes a monitoring event
 * for slow calls. The inner handler returns a tuple of the response and a processed flag. The flag
 * goes only to the metric service, and the caller gets just the response. Slow-call events are
 * written in a separate transaction on a background task, so the caller does not wait for the
 * database.
 */
namespace midaRex.Pos.Common.RequestPipeline
{
    using System;
    using System.Threading.Tasks;
    using Quarimex.Pos.Domain.BO.Monitoring;
    using static Quarimex.Pos.Domain.Repositories;
    using midaRex.Pos.Synchronization.Metrics;
    using jalneLio.Common;
    using jalneLio.Common.Domain.DAL;
    using jalneLio.Common.Logging;
    using Newtonsoft.Json;

    /// <summary>
    /// Обработчик, который логирует время вызова операции и направляет обработку запроса дальше по конвейеру
    /// </summary>
    public class LogExecutionTimeHandler<TRequest, TResponse> : IPosApiHandler<TRequest, TResponse>
    {
        /// <summary>
        /// The inner handler's tuple lets this wrapper report whether the operation actually ran,
        /// separately from what it returned.
        /// </summary>
        private readonly IPosApiHandler<TRequest, (TResponse response, bool operationProcessed)> innerHandler;
        private readonly ILog log;
        private readonly string operationName;
        private readonly IExecTimeMetricService execTimeMetricService;
        private readonly ISessionManager sessionManager;
        private const long LongCallTimeThreshold = 3000L;

        public LogExecutionTimeHandler(
            IPosApiHandler<TRequest, (TResponse response, bool operationProcessed)> innerHandler,
            ILog log,
            string operationName,
            IExecTimeMetricService execTimeMetricService,
            ISessionManager sessionManager)
        {
            this.innerHandler = innerHandler;
            this.log = log;
            this.operationName = operationName;
            this.execTimeMetricService = execTimeMetricService;
            this.sessionManager = sessionManager;
        }

        public TResponse Handle(TRequest request, params object[] p)
        {
            long execTime = 0L;
            (TResponse response, bool operationProcessed) tuple;
            // execTime starts at 0 and is set only through the callback given to LogExecutionTime;
            // it is read after the using block closes, and if no value was reported it stays 0 and
            // counts as fast.
            using (this.log.LogExecutionTime(this.operationName, et => execTime = et))
                tuple = this.innerHandler.Handle(request);
            // The processed flag is stored with the time, so the metric can tell processed calls
            // from others of the same operation.
            this.execTimeMetricService.AddExecTimeMetric(this.operationName, execTime, tuple.operationProcessed);
            // Calls taking LongCallTimeThreshold (3000 ms) or more also produce a monitoring event.
            if (execTime >= LongCallTimeThreshold)
            {
                // The closure captures execTime and operationName, so the background write uses
                // this call's values even after Handle has returned.
                Task.Factory.StartLong(() => this.sessionManager.RunTransacted(session =>
                {
                    var info = new LongExecutionTimeEvent()
                    {
                        Method = this.operationName,
                        ExecutionTime = execTime
                    };

                    // The event body is the LongExecutionTimeEvent serialized to JSON, stored
                    // under the LongExecutionTimeEvent type.
                    Quarimex.Pos.Domain.Repositories.MonitoringEvent.Add(session, new MonitoringEvent(EventType.LongExecutionTimeEvent, info.ToJson()));
                }));
            }
            
            // The processed flag is dropped here.
            return tuple.response;
        }
    }
}
