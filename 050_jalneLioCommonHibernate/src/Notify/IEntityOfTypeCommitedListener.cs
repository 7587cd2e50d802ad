/*
 * Subscribes to several entity types and receives the types a commit changed.
 */
using System;

namespace jalneLio.Common.Hibernate.Notify
{
    public interface IEntityOfTypeCommitedListener
    {
        Type[] TypesToListen { get; }
        void AfterCommit(Type[] changedEntitiesTypes);
    }
}
