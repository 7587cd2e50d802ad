namespace jalneLio.Common.Hibernate.Notify
{
    using System;
    using System.Collections.Generic;

    using NHibernate;

    /// <summary>
    /// Listens to commits of deleted entities of various types.
    /// </summary>
    public interface IEntityByIdDeletionListener
    {
        /// <summary>
        /// Enables or disables this listener.
        /// </summary>
        bool IsDeletionListenerEnabled { get; }

        /// <summary>
        /// The types this listener listens to.
        /// </summary>
        Type[] TypesToListen { get; }

        /// <summary>
        /// Called once the transaction is successfully commited.
        /// Only entities of TypesToListen are included in the collection, and only those of them which were deleted.
        /// Dictionary contains sets of ids by entity type.
        /// </summary>
        void AfterCommit(IDictionary<Type, ISet<Guid>> deletedIdsByTypes);
    }
}
