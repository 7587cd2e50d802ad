/*
 * Export flag and export date for one transaction, keyed by that transaction's own Id so the two
 * records share a key.
 */
using System;

using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class TransactionExchangeState : BaseRevisionEntity
    {
        public virtual Transaction.Transaction Transaction { get; set; }
        
        public virtual bool IsExported { get; set; }

        public virtual DateTime? ExportedDate { get; set; }

        protected TransactionExchangeState()
        {
        }

        public TransactionExchangeState(Transaction.Transaction transaction)
        {
            // A null transaction throws at this line before anything is assigned.
            Id = transaction.Id;
            Transaction = transaction;
        }
    }
}
