/*
 * Lets an optional external id on a transaction be read and assigned.
 */
using System;


namespace Quarimex.Pos.Domain.BO.Transaction
{
    public interface IWithExternalIdTransaction
    {
        Guid? ExternalTransactionId { get; set; }
    }
}
