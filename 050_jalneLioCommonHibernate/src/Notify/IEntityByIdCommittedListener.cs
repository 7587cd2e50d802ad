/*
 * Subscribes to one entity type and receives the set of Guid ids a commit changed.
 */
using System;
using System.Collections.Generic;

namespace jalneLio.Common.Hibernate.Notify
{
    public interface IEntityByIdCommittedListener
    {
        Type TypeToListen { get; }
        void AfterCommit(ISet<Guid> changedEntitiesIds);
    }
}
