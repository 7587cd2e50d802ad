namespace jalneLio.Common.Hibernate.Notify
{
    using System;
    using System.Collections.Generic;

    using NHibernate;

    /// <summary>
    /// Listens to commits of entities of the specific type.
    /// </summary>
    public interface IEntityByIdCommittedListener
    {
        /// <summary>
        /// The type this listener listens to.
        /// </summary>
        Type TypeToListen { get; }

        /// <summary>
        /// Called once the transaction is successfully commited.
        /// Only entities of TypeToListen are included in the collection, and only those of them which were created/updated.
        /// </summary>
        void AfterCommit(ISet<Guid> changedEntitiesIds);
    }
}
