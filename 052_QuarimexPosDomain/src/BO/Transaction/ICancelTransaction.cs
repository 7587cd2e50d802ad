/*
 * Exposes the parent of a cancelling transaction, either as an id or as a covariant typed object.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public interface ICancelTransaction
    {
        Guid ParentTransactionId { get; }
    }

    public interface ICancelTransaction<out T>
    {
        T ParentTransaction { get; }
    }

}
