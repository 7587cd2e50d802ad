/*
 * Stores a DateTimeOffset in a 64-bit column as UTC ticks. Reading builds a value with offset
 * zero, so the instant survives but the original offset does not. A database null maps to null
 * both ways.
 */
using System;
using System.Data;
using System.Data.Common;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;

namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
	public sealed class DateTimeOffsetAsUtcTicks : BaseImmutableUserType<DateTimeOffset>
	{
		public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor sessionImplementor, object owner)
		{
			var ticks = NHibernateUtil.Int64.NullSafeGet(rs, names, sessionImplementor) as long?;
			DateTimeOffset? value = ticks != null ? new DateTimeOffset(ticks.Value, TimeSpan.Zero) : (DateTimeOffset?)null;
			return value;
		}

		public override void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor)
		{
			if (value == null)
			{
				NHibernateUtil.Int64.NullSafeSet(cmd, null, index, sessionImplementor);
			}
			else
			{
				// For example, 10:00 +03:00 is written as the ticks of 07:00 UTC and read back as
				// 07:00 +00:00.
				NHibernateUtil.Int64.NullSafeSet(cmd, ((DateTimeOffset)value).UtcTicks, index, sessionImplementor);
			}
		}

		public override SqlType[] SqlTypes => new SqlType[] { new SqlType(DbType.Int64) };
	}
}
