/*
 * Base classes for cached copies of entities keyed by a Guid. Equality and hash code depend only
 * on Id, so two instances with the same Id are equal whatever their other state. The deletable
 * variant adds deletion state that only derived classes can set.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.DALV2
{
    public abstract class CachedEntity<T> where T: IIdEntity<Guid>
    {
        protected CachedEntity()
        {
        }

        public Guid Id { get; protected set; }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // The pattern match requires the same closed generic type, so objects with equal Ids
            // but a different T are not equal.
            if (obj is CachedEntity<T> other)
            {
                return this.Id.Equals(other.Id);
            }

            return false;
        }
    }

    public abstract class DeletableCachedEntity<T> : CachedEntity<T> where T : ILogicallyDeletableReadonly, IEntity
    {
        protected DeletableCachedEntity()
        {
        }
        /// <summary>
        /// IsDeleted can only be set by derived classes.
        /// </summary>
        public bool IsDeleted { get; protected set; }
        public DateTime? WhenDeleted { get; }
    }
}
