/*
 * Declares a cache of maximum revisions per entity type, for each company and for global entities.
 * Reads receive an IMaxRevisionGetter to query with. Exported revisions can be marked, and
 * revisions drawn in a session are registered as uncommitted, as RevisionGenerator does for each
 * GetOrInitRevision call.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using NHibernate;

namespace jalneLio.Common.Domain
{
    public interface IRevisionsCache
    {
        long GetMaxRevision(ISession session, short companyId, IMaxRevisionGetter maxRevisionGetter, Type entityType);

        long GetMaxRevision<T>(ISession session, short companyId, T repository)
            where T : class, IMaxRevisionGetter, IEntityRepository;

        long GetMaxRevisionForGlobalEntities(ISession session, IMaxRevisionGetter maxRevisionGetter, Type entityType);

        void MarkExportedRevision(short companyId, long revision, Type entityType);
        void MarkExportedRevisionForGlobalEntities(long revision, Type entityType);
        void AddUncommittedRevision(ISession session, Type type, short companyId, long revision);
        void AddUncommittedRevision(ISession session, IChangeableRevision entity, long revision);
        void Reset(short companyId);
        void Reset();
    }
}
