/*
 * Declares Guid-keyed storage of CorruptedRevision records plus one batched read, sized by
 * batchSize, in the caller's ISession.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;
using System;
using System.Collections.Generic;

namespace jalneLio.Domain.DAL
{
    public interface ICorruptedRevisionRepository : IRepository<CorruptedRevision>, IRepository<CorruptedRevision, Guid>
    {
        IList<CorruptedRevision> GetBatched(ISession session, int batchSize);
    }
}
