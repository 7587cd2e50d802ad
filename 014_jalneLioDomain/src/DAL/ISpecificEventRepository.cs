/*
 * Declares storage access for specific events, read by one or many entity ids or by field name in
 * pages that default to 50 rows from page zero.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.SystemEvents;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ISpecificEventRepository : IRepository<SpecificEvent>
    {
        IList<SpecificEvent> GetByEntityId(ISession session, Guid entityId);
        IList<SpecificEvent> GetByEntityIds(ISession session, IEnumerable<Guid> entityIds);
        IList<SpecificEvent> GetByFieldName(ISession session, string fieldName, int pageSize = 50, int pageNumber = 0);
    }
}
