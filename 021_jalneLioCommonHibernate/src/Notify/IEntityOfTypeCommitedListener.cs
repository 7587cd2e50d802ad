namespace jalneLio.Common.Hibernate.Notify
{
    using System;

    using NHibernate;

    /// <summary>
    /// Listens to commits of entities of a bundle of types.
    /// </summary>
    public interface IEntityOfTypeCommitedListener
    {
        /// <summary>
        /// The types this listener listens to.
        /// </summary>
        Type[] TypesToListen { get; }

        /// <summary>
        /// Called once the transaction is successfully commited.
        /// Only entities of TypeToListen are included in the array.
        /// </summary>
        void AfterCommit(Type[] changedEntitiesTypes);
    }
}
