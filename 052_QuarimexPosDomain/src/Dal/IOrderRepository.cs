/*
 * Order access by id or by guest with limit, offset and optional start date, plus saving and
 * transaction locking.
 */
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Concurrent.Dispatching;
using System;
using System.Collections.Generic;

namespace Quarimex.Pos.Domain.Dal
{
	public interface IOrderRepository
	{
		Order Get(Guid id);

		IList<Order> Get(Guid guestId, int limit, int offset, DateTime? dateFrom);

		void Save(Order entity);

		/// <summary>
		/// Lock mode comes from the dispatching library's LockModeType.
		/// </summary>
		void LockOnTransaction(LockModeType lockMode);
	}
}
