/*
 * Base for NHibernate custom types whose values are immutable. Equality falls back to
 * object.Equals, and copy, replace, assemble and disassemble all hand back the value itself
 * because there is nothing to clone. Subclasses supply only reading, writing and the column SQL
 * types.
 */
using System.Data.Common;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
	public abstract class BaseImmutableUserType<T> : IUserType
	{
		public bool Equals(object x, object y)
		{
			// Reference equality is checked first, so two nulls are equal and a single null is
			// unequal.
			if (x == y) return true;
			if (x == null || y == null) return false;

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
			return DeepCopy(cached);
		}

		public object Disassemble(object value)
		{
			return DeepCopy(value);
		}

		public System.Type ReturnedType => typeof(T);
		public bool IsMutable => false;

		public abstract object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor sessionImplementor, object owner);

		public abstract void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor);

		public abstract SqlType[] SqlTypes { get; }
	}
}
