/*
 * Lets callers ask whether the entity with a given Guid id was committed recently.
 */
using System;

namespace jalneLio.Common.Hibernate.Cache
{
    public interface IRecentlyCommittedCache
    {
        bool WasRecentlyCommitted(Guid id);
    }
}
