using System;

namespace Quarimex.Server.Contracts.Data.Synchronize
{
    /// <summary>
    /// A request traced by a correlation id, which a retry over another transport renews.
    /// </summary>
    public interface ICorrelationId
    {
        Guid CorrelationId { get; }

        void ResetCorrelationId();
    }
}
