/*
 * Records whether one transaction has been exported and when. It derives from BaseRevisionEntity,
 * not from ExchangeState. The public constructor copies the transaction's Id as its own, so the
 * state shares its key with that transaction, and a null transaction throws on dereference.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class TransactionExchangeState : BaseRevisionEntity
    {
        public virtual Transaction.Transaction Transaction {get; set;}

        public virtual Boolean IsExported { get; set; }

        public virtual DateTime? ExportedDate { get; set; }

        protected TransactionExchangeState()
        {
        }

        public TransactionExchangeState(Transaction.Transaction transaction)
        {
            this.Id = transaction.Id;
            this.Transaction = transaction;
        }
    }
}
