using System;
using System.Diagnostics;
using System.Linq;
using CommonServiceLocator;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Times a request (a job run, a method) from construction to Dispose and then writes one
    /// entry: Info with status "Success", or Error with the exception given to SetException and
    /// status "Error". With publishMetrics the time also goes to the IMetricService, when one is
    /// registered.
    /// </summary>
    public abstract class RequestLoggerWithTimer<TParams> : RequestLogger<TParams> where TParams : struct, Enum
    {
        public const string SuccessStatus = "Success";
        public const string ErrorStatus = "Error";

        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private readonly bool publishMetrics;
        private Exception exception;
        private bool disposed;

        protected RequestLoggerWithTimer(ILog log, string method, string requestId = null, bool publishMetrics = false, string area = null)
            : base(log, area)
        {
            Method = method;
            StartAt = GetFormattedDate(SystemTime.Now);
            this.publishMetrics = publishMetrics;
            if (!string.IsNullOrEmpty(requestId))
                TryPushTempProperty("requestId", requestId);
        }

        protected string Method { get; }

        /// <summary>Start time, formatted by <see cref="RequestLogger.GetFormattedDate"/>.</summary>
        protected string StartAt { get; }

        /// <summary>The last exception set wins.</summary>
        public void SetException(Exception ex)
        {
            exception = ex;
        }

        /// <summary>Values for the placeholders of MessageTemplate, in their order.</summary>
        protected abstract object[] GetPropertyValues(long executionTime, string status);

        public override void Dispose()
        {
            if (disposed)
                return;
            disposed = true;

            stopwatch.Stop();
            var executionTime = stopwatch.ElapsedMilliseconds;
            var status = exception == null ? SuccessStatus : ErrorStatus;
            var values = GetPropertyValues(executionTime, status);
            if (exception == null)
                Log.Info(MessageTemplate, values);
            else
                Log.Error(exception, MessageTemplate, values);

            if (publishMetrics)
                PublishMetric(executionTime, status);

            base.Dispose();
        }

        private void PublishMetric(long executionTime, string status)
        {
            try
            {
                var metricService = ServiceLocator.IsLocationProviderSet
                    ? ServiceLocator.Current.GetAllInstances<IMetricService>().FirstOrDefault()
                    : null;
                metricService?.AddMainExecutionTimeMetric(Area, Method, status, executionTime);
            }
            catch (Exception e)
            {
                // A metric that cannot be sent must not fail the request it measures.
                Log.Warn("Failed to publish execution time metric", e);
            }
        }
    }
}
