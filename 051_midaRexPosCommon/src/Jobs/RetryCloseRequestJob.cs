/*
 * Retries stored order close requests. Each run takes up to 100 requests from the storage service,
 * tries to close each order through the POS service, and removes the stored request once Close
 * returns a non-null result. Failures are counted per order in a dictionary that lives only for
 * one run, so the limit of two attempts applies within a single run. Orders that reach the limit
 * have their stored requests removed at the end of the run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization.Jobs;
using jalneLio.Common;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Common.Jobs
{
    public class RetryCloseRequestJob : BaseJob
    {
        private const int ProcessingLimit = 100;
        private const int MaxRetriesPerOrder = 2;

        internal IOrderRequestStorageService OrderRequestStorageService { private get; set; }
        internal IQuarimexPosService QuarimexPosService { private get; set; }

        /// <summary>
        /// Any exception escaping the retry loop is logged and swallowed, and the method then
        /// returns a completed task either way.
        /// </summary>
        protected override Task ExecuteInternalAsync(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
        {
            try
            {
                RetryFailedCloseRequests();
            }
            catch (Exception ex)
            {
                Log.Error("Error in FailedCloseRequestRetryJob", ex);
            }

            return Task.CompletedTask;
        }

        private void RetryFailedCloseRequests()
        {
            var successCount = 0;
            var retryCount = new System.Collections.Generic.Dictionary<Guid, int>();

            // The cap counts every fetched request, including ones skipped for the retry limit, so
            // a run handles at most 100.
            for (int i = 0; i < ProcessingLimit; i++)
            {
                var closeRequest = OrderRequestStorageService.GetNextRequest();
                if (closeRequest == null)
                    break;

                var orderId = closeRequest.Order.Id;

                if (!retryCount.TryGetValue(orderId, out int attempts))
                    attempts = 0;

                // Example: an order that fails twice gets a count of 2, so a third fetch of its
                // request in the same run is skipped here.
                if (attempts >= MaxRetriesPerOrder)
                {
                    Log.Warn($"Order {orderId} has reached maximum retry limit ({MaxRetriesPerOrder}). Skipping further retries.");
                    continue;
                }

                try
                {
                    var result = QuarimexPosService.Close(closeRequest);
                    // A null result counts as a failure, the same as an exception.
                    if (result != null)
                    {
                        successCount++;
                        OrderRequestStorageService.TryRemoveRequest(orderId);
                        Log.Info($"Successfully retried close request for order {orderId} on attempt {attempts + 1}");
                    }
                    else
                    {
                        retryCount[orderId] = attempts + 1;
                        Log.Warn($"Failed to retry close request for order {orderId} on attempt {attempts + 1}. Result was null.");
                    }
                }
                catch (Exception ex)
                {
                    retryCount[orderId] = attempts + 1;
                    Log.Error($"Failed to retry close request for order {orderId} on attempt {attempts + 1}", ex);
                }
            }

            if (successCount > 0)
                Log.Info($"Successfully retried {successCount} failed close requests");

            // Log orders that exceeded max retries for monitoring
            var maxRetryOrders = retryCount.Where(kvp => kvp.Value >= MaxRetriesPerOrder).Select(kvp => kvp.Key).ToList();
            // Skipped orders are not incremented, so a count never goes past two and this selects
            // orders with exactly two failures in this run.
            if (maxRetryOrders.Any())
            {
                Log.Warn($"The following orders exceeded maximum retry limit ({MaxRetriesPerOrder}): {string.Join(", ", maxRetryOrders)}");

                // Drop the stored requests of these orders and clear their retry counts
                foreach (var orderId in maxRetryOrders)
                {
                    OrderRequestStorageService.TryRemoveRequest(orderId);
                    retryCount.Remove(orderId);
                }
            }
        }
    }
}
