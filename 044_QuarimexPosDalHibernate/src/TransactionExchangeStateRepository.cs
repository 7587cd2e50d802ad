/*
 * Tracks the export state of each transaction through lookups by transaction id, a get-or-create
 * step, bulk marking of a list as exported, and a raw SQL reset of every row.
 * SetStateForTransactions builds on GetOrCreate, so each listed transaction ends up with a state
 * flagged as exported with the given date.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

namespace Quarimex.Pos.Dal.Hibernate
{
	public class TransactionExchangeStateRepository : Repository<TransactionExchangeState>, ITransactionExchangeStateRepository
	{
		/// <summary>
		/// Built once and reused by TryGetByTransaction and IsTransactionExported.
		/// </summary>
		private static readonly IProjection TransactionIdProperty = Projections.Property<TransactionExchangeState>(s => s.Transaction.Id);
		private static readonly IProjection IsExportedProperty = Projections.Property<TransactionExchangeState>(s => s.IsExported);

		public TransactionExchangeState TryGetByTransaction(ISession session, Transaction transaction)
		{
			// Returns null when no state exists for the transaction; SingleOrDefault expects at
			// most one match per transaction.
			return session.QueryOver<TransactionExchangeState>()
				.Where(Restrictions.Eq(TransactionIdProperty, transaction.Id))
				.SingleOrDefault();
		}

		public bool IsTransactionExported(ISession session, Transaction transaction)
		{
			var criteria = session.QueryOver<TransactionExchangeState>()
				.Where(Restrictions.And(
					Restrictions.Eq(TransactionIdProperty, transaction.Id),
					Restrictions.Eq(IsExportedProperty, true)));

			return criteria.AtLeastOneExists();
		}

		public TransactionExchangeState GetOrCreate(ISession session, Transaction transaction)
		{
			if (session == null) throw new ArgumentNullException(nameof(session));
			if (transaction == null) throw new ArgumentNullException(nameof(transaction));

			var state = session.QueryOver<TransactionExchangeState>()
				.Where(s => s.Transaction.Id == transaction.Id)
				.SingleOrDefault();

			// A missing state is created and passed to Add, so the caller receives an object
			// whether or not one existed before.
			if (state == null)
			{
				state = new TransactionExchangeState(transaction);
				Add(session, state);
			}

			return state;
		}

		public void SetStateForTransactions(ISession session, IList<Transaction> transactions, DateTime exportedDate)
		{
			if (session == null) throw new ArgumentNullException(nameof(session));
			if (transactions == null) throw new ArgumentNullException(nameof(transactions));

			// An empty list does nothing, and each item costs one GetOrCreate query. The flags are
			// only set on the objects, so they reach the database when the session writes its
			// tracked changes.
			foreach (var transaction in transactions)
			{
				var state = GetOrCreate(session, transaction);
				state.IsExported = true;
				state.ExportedDate = exportedDate;
			}
		}

		public void ResetAll(ISession session)
		{
			// Runs plain SQL over every row outside the session's tracking, so state objects
			// already loaded in the session keep their old IsExported and ExportedDate values.
			session.CreateSQLQuery(@"update TransactionExchangeState set IsExported = 0, ExportedDate = null;").ExecuteUpdate();
		}
	}
}
