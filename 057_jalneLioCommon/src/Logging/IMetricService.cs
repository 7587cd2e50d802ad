/*
 * Declares the metric-recording operations that the rest of the program calls, with no
 * implementation here. Most methods take string labels (area, method, status, queue, device) plus
 * a number: a count, a size in bytes, or a duration in milliseconds. Some take no value at all and
 * are paired by name, as Mark/Unmark or Set, to report state rather than events.
 */
using System;

namespace jalneLio.Common.Logging
{
    public interface IMetricService
    {
        void AddMainMetric(string area, string method, string status);
        /// <summary>
        /// Takes the same area, method and status labels as AddMainMetric, plus an elapsed time in
        /// milliseconds held as a 64-bit integer.
        /// </summary>
        void AddMainExecutionTimeMetric(string area, string method, string status, Int64 executionTimeInMs);
        void AddPosRequestMetric(string method, string status, string queueName, string code);
        void AddPublicApiMetric(string method, string status, string organizationId, string userName, string code);
        void AddRmsApiEntitiesUpdateMetric(DateTimeOffset dateTimeOffset);
        /// <summary>
        /// Paired by name with UnmarkPublicApiMethod. Both take only the method string, so that
        /// string is the only key that can match a mark to its unmark.
        /// </summary>
        void MarkActivePublicApiMethod(string method);
        void UnmarkPublicApiMethod(string method);
        void AddRmqPublishSizeMetric(string queueName, int sizeInBytes);
        void AddRmqConsumeSizeMetric(string queueName, int sizeInBytes);
        void AddAmountSentEntitiesMetric(string entityName, string exchangeName, int count);
        void AddAmountReceivedEntitiesMetric(string entityName, string exchangeName, int count);
        /// <summary>
        /// The bool lets waits that got the lock and waits that did not be reported through one
        /// call, keyed by company and purpose.
        /// </summary>
        void AddLockWaitingTimeMetric(int companyId, string lockPurpose, bool success, Int64 lockWaitingTimeMs);
        void AddRequestResponseTimeMetric(string endpoint, string partition, string result, Int64 responseTimeMs);
        void AddPosAvgExecutionTimeMetric(string crmId, string method, bool byCache, int count, double avgTimeMs);

        void MarkOpenSession();
        void UnmarkOpenSession();
        void SmsSent(string provider, string status, string legalEntityId);
        /// <summary>
        /// The two overloads differ only by value type. A literal true binds here; a literal 1
        /// binds to the int overload.
        /// </summary>
        void SetInternalState(string internalStateName, bool value);
        void SetInternalState(string internalStateName, int value);
        void CorruptedRevisionDetected(string typeName);
        void CorruptedRevisionResetAbort(string typeName, string abortReason);
        void CorruptedRevisionResetSuccess(string typeName);
        void FailedAttemptsToGetToken(string ipAddress, string apiLogin);

        void SingleNotificationCall(string queue, string notificationType, string device);
        void MultipleNotificationCall(string queue, string notificationType, string device, int count);

        void SingleNotificationSent(string queue, string notificationType, string status, string device);
        void MultipleNotificationSent(string queue, string notificationType, string status, string device, int count);

        void NotificationControllerCall(string controller, string method);
        void NotificationControllerResult(string controller, string method, string status);
        void SingleNotificationCallAndSent(string queue, string notificationType, string device, string status);
        void ObserveTransportLoyaltyCacheRequest(string cache, string result, Int64 executionTimeInMs);
        /// <summary>
        /// Takes a signed change rather than an absolute count, so callers report increases with
        /// positive values and decreases with negative ones.
        /// </summary>
        void ChangeActiveTransportLoyaltyCacheMisses(int delta);
    }
}
