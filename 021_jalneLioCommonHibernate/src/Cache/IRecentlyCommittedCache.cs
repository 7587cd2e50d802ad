namespace jalneLio.Common.Hibernate.Cache
{
    using System;

    /// <summary>
    /// Кэширует самые свежие записанные сущности.
    /// </summary>
    public interface IRecentlyCommittedCache
    {
        /// <summary>
        /// True while the id's entry remains in the cache after its commit.
        /// </summary>
        bool WasRecentlyCommitted(Guid id);
    }
}
