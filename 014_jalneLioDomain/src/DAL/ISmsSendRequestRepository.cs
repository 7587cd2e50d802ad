/*
 * Declares storage access for SMS send requests, looked up by phone number or narrowed to those
 * request ids that already exist.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Sms;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ISmsSendRequestRepository : IRepository<SmsSendRequest>
    {
        IList<SmsSendRequest> GetAllByPhone(ISession session, string phone);
        IList<Guid> GetExistingRequestIds(ISession session, ICollection<Guid> smsSendRequestIds);
    }
}
