using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Pos.Domain.BO.Transaction;

namespace Quarimex.Pos.Domain.Dal
{
    public interface ITransactionExchangeStateRepository : IRepository<TransactionExchangeState>, IReadonlyRepository<TransactionExchangeState>
    {
        /// <summary>
        /// A TryGet may find no state for the transaction. GetOrCreate is the call that always
        /// returns one.
        /// </summary>
        TransactionExchangeState TryGetByTransaction(ISession session, Transaction transaction);

        TransactionExchangeState GetOrCreate(ISession session, Transaction transaction);

        /// <summary>
        /// Gives every listed transaction the same export date.
        /// </summary>
        void SetStateForTransactions(ISession session, IList<Transaction> transactions, DateTime exportedDate);

        void ResetAll(ISession session);
    }
}
