using System;
using NHibernate;

namespace jalneLio.Common.Hibernate.DAL
{
	/// <summary>
	/// A transaction begun by a TransactionContext: a real transaction or, nested in one, a
	/// savepoint.
	/// </summary>
	public interface ITransactionWrapper : IDisposable
	{
		void Commit();

		void Rollback(ISession session);
	}
}
