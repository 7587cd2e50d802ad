using System;
using Quarimex.Pos.Contracts.Data;

namespace midaRex.Pos.Common.Services
{
    /// <summary>
    /// Keeps close requests that failed, so RetryCloseRequestJob can send them again.
    /// </summary>
    public interface IOrderRequestStorageService
    {
        void SaveFailedCloseRequest(CloseRequest request);

        /// <summary>
        /// The next stored request, or null when none is stored.
        /// </summary>
        CloseRequest GetNextRequest();

        bool TryRemoveRequest(Guid? orderId);
    }
}
