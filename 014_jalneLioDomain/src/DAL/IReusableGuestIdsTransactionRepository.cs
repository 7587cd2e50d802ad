/*
 * Starts a guest-id filter on the session; disposing the returned handle ends it.
 */
using System;
using System.Collections.Generic;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	public interface IReusableGuestIdsTransactionRepository
	{
		IDisposable BeginReuseGuestIdsFilter(ISession session, ISet<Guid> guestIds);
	}
}
