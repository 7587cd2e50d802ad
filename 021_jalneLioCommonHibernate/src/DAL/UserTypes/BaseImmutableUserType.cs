/*
 * Base for NHibernate user types whose values are treated as immutable. Copy, replace, assemble
 * and disassemble all hand back the same object, so the cache and merge paths never clone values.
 * Dirty checking relies on Equals. Subclasses supply only the column read, the column write and
 * the SQL types.
 */
using System;
using System.Data.Common;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
    public abstract class BaseImmutableUserType<T> : IUserType
    {
        #region IUserType Members

        /// <summary>
        /// Two nulls match through ReferenceEquals. One null never matches. Otherwise the value
        /// type's own Equals decides.
        /// </summary>
        public bool Equals(object x, object y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if ((x == null) || (y == null))
            {
                return false;
            }

            return x.Equals(y);
        }

        public int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

        /// <summary>
        /// Returning the same reference is what IsMutable false permits. Assemble and Disassemble
        /// route through here, so the cached form is the value itself.
        /// </summary>
        public object DeepCopy(object value)
        {
            return value;
        }

        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        public object Assemble(object cached, object owner)
        {
            return DeepCopy(cached);
        }

        public object Disassemble(object value)
        {
            return DeepCopy(value);
        }

        public Type ReturnedType => typeof(T);

        public bool IsMutable => false;

        public abstract object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor sessionImplementor, object owner);

        public abstract void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor);

        public abstract SqlType[] SqlTypes { get; }

        #endregion
    }
}
