/*
 * Declares storage access for sent SMS events, returning status info for a collection of event ids
 * or every event recorded for one phone number.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Sms;

using Loyalty.Common.Notifications.Sms;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ISmsSentEventRepository : IRepository<SmsSentEvent>
    {
        IList<SmsSentEventInfo> GetSmsStatuses(ISession session, ICollection<Guid> smsSentEventIds);
        IList<SmsSentEvent> GetByPhone(ISession session, string phone);
    }
}
