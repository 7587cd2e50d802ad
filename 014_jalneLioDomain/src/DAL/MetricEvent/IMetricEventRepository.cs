/*
 * Declares storage for metric events, with company sync of their external form, a max-revision
 * getter, lookups by event type and source key, and removal of all events per company.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.MetricEvent;

using NHibernate;

namespace jalneLio.Domain.DAL.MetricEvent
{
    /// <summary>
    /// The entity type is written in full because the enclosing namespace is also named
    /// MetricEvent, which would make the bare name resolve to the namespace.
    /// </summary>
    public interface IMetricEventRepository : IRepository<BO.MetricEvent.MetricEvent>,
        ICompanySyncRepository<ExternalMetricEvent, BatchedEntitiesInfo>, IMaxRevisionGetter

    {
        IList<short> GetCompanyIdsByEventTypeAndSourceKey(ISession session, MetricEventType eventType, string sourceKey);
        /// <summary>
        /// organizationId is nullable, so the check can be made with or without an organization.
        /// </summary>
        bool EventMetricExistsByCompanyCrmIdMetricTypeSourceKey(ISession session,
            short companyId, Guid? organizationId, MetricEventType eventType, string sourceKey);
        int RemoveAllByCompany(ISession session, ICompany company);
    }
}
