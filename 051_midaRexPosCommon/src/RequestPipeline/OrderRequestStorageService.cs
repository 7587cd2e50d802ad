/*
 * Keeps failed close requests in memory, at most one per order id, until a caller removes them.
 * Saving a request rejects a null request, a null order or an empty order id. GetNextRequest
 * returns a stored request without removing it, so a caller removes it with TryRemoveRequest once
 * it is handled.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Quarimex.Pos.Contracts.Data;
using midaRex.Pos.Common.Services;

namespace midaRex.Pos.Common.RequestPipeline
{
    public class OrderRequestStorageService : IOrderRequestStorageService
    {
        private readonly ConcurrentDictionary<Guid, CloseRequest> storage = new ConcurrentDictionary<Guid, CloseRequest>();
        
        public void SaveFailedCloseRequest(CloseRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (request.Order == null)
            {
                throw new ArgumentNullException(nameof(request), "Order cannot be null");
            }
            
            if (request.Order.Id == Guid.Empty)
            {
                throw new ArgumentException("Order Id cannot be empty", nameof(request));
            }

            // The indexer overwrites, so a second failure for the same order replaces the first
            // request.
            storage[request.Order.Id] = request;
        }

        public CloseRequest GetNextRequest()
        {
            if (storage.Count == 0)
            {
                return null;
            }
            
            // Dictionary order is unspecified, so this is any stored request, not the oldest.
            return storage.First().Value;
        }

        public bool TryRemoveRequest(Guid? orderId)
        {
            // A null or empty id returns false without touching the storage.
            if (orderId == null || orderId == Guid.Empty)
            {
                return false;
            }

            return storage.TryRemove(orderId.Value, out _);
        }
    }
}
