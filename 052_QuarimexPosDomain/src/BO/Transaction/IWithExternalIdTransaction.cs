using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    /// <summary>
    /// Marks transactions that can carry an external id.
    /// </summary>
    public interface IWithExternalIdTransaction
    {
        /// <summary>
        /// Внешний идентификатор транзакции, для идентификации транзакции субдоменом и/или с помощью внешних систем
        /// </summary>
        Guid? ExternalTransactionId { get; set; }
    }
}
