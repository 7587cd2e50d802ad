using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;

namespace jalneLio.Common.Domain.DAL
{
	/// <summary>
	/// Repository of entities that the POS changes and sends to the main server.
	/// </summary>
	public interface ISyncedRevisionedRepository<T> : IRepository<T> where T : class, ISyncedRevisionEntity
	{
		/// <summary>
		/// This POS's entities (by posHash) changed after revision, ordered by revision then Id and
		/// continuing after lastKnownId; all of them when count is null.
		/// </summary>
		IList<T> GetNotSentToMainEntities(ISession session, long revision, int posHash, Guid? lastKnownId, int? count);
	}
}
