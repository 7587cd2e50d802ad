/*
 * Base IUserType for immutable values of T. DeepCopy, Replace, Assemble and Disassemble all hand
 * back the same reference, and IsMutable reports false, so NHibernate never needs a copy.
 * Subclasses only read and write columns and declare their SQL types. Equals treats the same
 * reference, including two nulls, as equal, and a single null as unequal; GetHashCode throws
 * NullReferenceException on null.
 */
namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
    using System;
    using System.Data.Common;
    using NHibernate.Engine;
    using NHibernate.UserTypes;

    using NHibernate.SqlTypes;

    public abstract class BaseImmutableUserType<T> : IUserType
    {
        public bool Equals(object x, object y)
        {
            if (x == y)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.Equals(y);
        }

        public int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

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
            return this.DeepCopy(cached);
        }

        public object Disassemble(object value)
        {
            return this.DeepCopy(value);
        }

        public abstract object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor sessionImplementor, object owner);

        public abstract void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor);

        public Type ReturnedType
        {
            get { return typeof(T); }
        }

        public abstract SqlType[] SqlTypes { get; }

        public bool IsMutable
        {
            get { return false; }
        }
    }
}
