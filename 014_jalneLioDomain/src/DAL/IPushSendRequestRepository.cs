/*
 * Persistence for push send requests: lists them per subscription, reads pending request states,
 * and rewrites the single and batch URLs of a subscription's existing requests.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Push;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	public interface IPushSendRequestRepository: IRepository<PushSendRequest>
	{
		IList<PushSendRequest> GetAllBySubscriptionId(ISession session, Guid subscriptionId);

		IList<PushSendRequestState> GetPendingState(ISession session);

		void UpdateAllExisting(ISession session, Guid subscriptionId, string singleUrl, string batchUrl);
	}
}
