/*
 * Holds the names of a transaction and at most one wrapper that opens it. The wrapper begins a
 * real NHibernate transaction when the session has no active one. Otherwise it emulates nesting
 * with a named savepoint (SAVE TRANSACTION on SQL Server, SAVEPOINT elsewhere), but only when the
 * database reports that it is writable. Commit and Dispose act only on a real transaction.
 * Rollback either rolls back the real one or returns to the savepoint and clears the session.
 * Because this is a struct, a copy taken before BeginTransaction keeps a null wrapper.
 */
using System;
using System.Globalization;
using System.Threading;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Exceptions;

namespace jalneLio.Common.Hibernate.DAL
{
	/// <summary>
	///     Контекст транзакции можно передавать между потоками. Например, из главного в дочерний.
	///     Можно начинать новые транзакции в других потоках до тех пор, пока изолированы сессии.
	/// </summary>
	[PublicAPI]
	public struct TransactionContext
	{
		#region ITransactionWrapper impl

		private class TransactionWrapper : ITransactionWrapper
		{
			private static readonly ILog Log = DaldeZaLogManager.GetLoggerOrNull(typeof(TransactionWrapper), "DAL");

			/// <summary>
			/// This counter is shared by all wrappers in the process and gives every savepoint a
			/// distinct number. It is changed only through Interlocked.
			/// </summary>
			private static long transactionsCount;

			private readonly bool isTransactionsSavePointsSupported;
			private readonly string transactionSavePointName;

			/// <summary>
			/// Set only when this wrapper began the session's transaction; it stays null in
			/// savepoint mode.
			/// </summary>
			[CanBeNull] private ITransaction mainTransaction;

			public TransactionWrapper([NotNull] SessionContext context)
			{
				// "!= true" covers both a missing transaction and an inactive one.
				if (context.Session.GetCurrentTransaction()?.IsActive != true)
				{
					mainTransaction = context.Session.BeginTransaction();
					return;
				}

				// In nested mode on a read-only database, no savepoint is made, and Commit and
				// Rollback do nothing.
				isTransactionsSavePointsSupported = GetUpdateability(context.Session);

				if (!isTransactionsSavePointsSupported)
				{
					return;
				}

				// Pending changes are flushed before the savepoint, so a rollback to it undoes
				// only work done afterwards.
				context.Session.Flush();

				// After long.MaxValue the increment wraps to long.MinValue. CompareExchange resets
				// the counter to 0 only if no other thread has moved it since, and the next
				// increment continues the names from sp_1.
				var count = Interlocked.Increment(ref transactionsCount);
				if (count < 0)
				{
					Interlocked.CompareExchange(ref transactionsCount, 0, long.MinValue);
					count = Interlocked.Increment(ref transactionsCount);
				}
				// Invariant culture keeps the digits in the name independent of locale.
				transactionSavePointName = string.Format(CultureInfo.InvariantCulture, "sp_{0}", count);

				string transactionSavePointSql;
				if (context.Session.IsMsSql())
				{
					//https://docs.microsoft.com/en-us/sql/t-sql/language-elements/save-transaction-transact-sql?view=sql-server-2017
					transactionSavePointSql = "SAVE TRANSACTION " + transactionSavePointName;
				}
				else
				{
					//https://www.postgresql.org/docs/9.6/sql-savepoint.html
					transactionSavePointSql = "SAVEPOINT " + transactionSavePointName;
				}
				context.Session.CreateSQLQuery(transactionSavePointSql).ExecuteUpdate();
			}

			#region ITransactionWrapper

			public void Dispose()
			{
				// A savepoint wrapper has nothing to dispose; its savepoint stays in the outer
				// transaction.
				if (mainTransaction != null)
				{
					mainTransaction.Dispose();
					mainTransaction = null;
				}
			}

			public void Rollback(ISession session)
			{
				if (mainTransaction != null)
				{
					if (mainTransaction.IsActive)
					{
						try
						{
							mainTransaction.Rollback();
						}
						catch (TransactionException ex) when (IsZombieTransaction(ex))
						{
							//Происходил чаще с Postgres, защита от обрыва соединения
							Log?.Debug("Rollback skipped: transaction is already disconnected.");
						}
					}

					// Once a real transaction exists, the savepoint path is never used, whether or
					// not that transaction is still active.
					return;
				}

				if (!isTransactionsSavePointsSupported)
				{
					return;
				}

				string transactionRollbackToSql;
				if (session.IsMsSql())
				{
					//https://docs.microsoft.com/en-us/sql/t-sql/language-elements/rollback-transaction-transact-sql?view=sql-server-2017
					transactionRollbackToSql = "ROLLBACK TRANSACTION " + transactionSavePointName;
				}
				else
				{
					//https://www.postgresql.org/docs/9.6/sql-rollback-to.html
					transactionRollbackToSql = "ROLLBACK TO SAVEPOINT " + transactionSavePointName;
				}
				// After the database returns to the savepoint, Clear evicts every entity from the
				// session, including those loaded earlier. This is so that no in-memory state from
				// the undone work gets flushed later.
				session.CreateSQLQuery(transactionRollbackToSql).ExecuteUpdate();
				session.Clear();
			}

			public void Commit()
			{
				// A nested commit does nothing. Savepoint work becomes permanent only when the
				// outer transaction commits.
				if (mainTransaction == null)
				{
					return;
				}

			    if (mainTransaction.IsActive)
			    {
			        mainTransaction.Commit();
			    }
			}

			#endregion

			private static bool IsZombieTransaction(TransactionException ex)
			{
				return ex.Message.IndexOf("not connected, or was disconnected", StringComparison.OrdinalIgnoreCase) >= 0;
			}

			/// <summary>
			/// A writable database is required: SQL Server must report READ_WRITE, PostgreSQL must
			/// report transaction_read_only as "off", and any other database counts as writable.
			/// </summary>
			private bool GetUpdateability(ISession session)
			{
				if (session.IsMsSql())
				{
					return session.CreateSQLQuery("SELECT CAST(DATABASEPROPERTYEX(DB_NAME(), 'Updateability') AS VARCHAR) as Updateability")
								  .UniqueResult<string>()
								  .Equals("READ_WRITE");
				}
				if (session.IsPostgres())
				{
					return session.CreateSQLQuery("SELECT current_setting('transaction_read_only') AS read_only")
								  .UniqueResult<string>()
								  .Equals("off");
				}
				return true;
			}
		}

		#endregion

		/// <summary>
		/// Only one wrapper per context. The field is never reset, so a second BeginTransaction
		/// throws even after the first wrapper is disposed.
		/// </summary>
		private ITransactionWrapper currentTransactionWrapper;

		public readonly bool IsMainTransaction;
		public readonly string MainTransactionName;
		public readonly string ExternalTransactionName;
		public readonly string CurrentTransactionName;

		public TransactionContext(string transactionName, int externalTransactionNumber, SessionContext ctx)
		{
			currentTransactionWrapper = null;
			IsMainTransaction = ctx.IsMainTransaction;
			MainTransactionName = transactionName;
			// For example, name "Save" with external number 3 gives "Save_3", and number 1 gives
			// "Save".
			ExternalTransactionName = GetTransactionName(transactionName, externalTransactionNumber);
			CurrentTransactionName = GetCurrentTransactionName(MainTransactionName, ctx);
		}

		public static string GetCurrentTransactionName(string mainTransactionName, SessionContext ctx)
		{
			return GetTransactionName(mainTransactionName, ctx.TransactionsCount);
		}

		#region impl

		/// <summary>
		/// Метод не потокобезопасен в отношении ITransactionWrapper
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public ITransactionWrapper BeginTransaction([NotNull] SessionContext context)
		{
			if (currentTransactionWrapper != null)
				throw new InvalidOperationException("Can't create two open transactions within same transaction context");
			currentTransactionWrapper = new TransactionWrapper(context);

			return currentTransactionWrapper;
		}

		public ITransactionWrapper GetCurrentTransaction()
		{
			return currentTransactionWrapper;
		}

		#endregion

		/// <summary>
		/// Numbers below 2 (0 and 1 included) give the bare name; higher numbers are appended after
		/// an underscore.
		/// </summary>
		private static string GetTransactionName(string mainTransactionName, int transactionNumber)
		{
			return transactionNumber < 2
				? mainTransactionName
				: string.Format("{0}_{1}", mainTransactionName, transactionNumber);
		}
	}
}
