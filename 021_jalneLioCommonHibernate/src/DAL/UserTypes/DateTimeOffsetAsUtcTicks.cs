/*
 * Maps a DateTimeOffset to a single Int64 column that holds its UTC ticks. A null value writes a
 * database null, and a null column reads back as null.
 */
using System;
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

            if (ticks != null)
            {
                // The stored ticks are UTC, so the value is rebuilt with a zero offset. A value
                // saved with offset +02:00 comes back as the same instant at offset zero, and the
                // original offset is not kept.
                return new DateTimeOffset(ticks.Value, TimeSpan.Zero);
            }

            return default(DateTimeOffset?);
        }

        public override void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor)
        {
            if (value == null)
            {
                NHibernateUtil.Int64.NullSafeSet(cmd, null, index, sessionImplementor);
            }
            else
            {
                NHibernateUtil.Int64.NullSafeSet(cmd, ((DateTimeOffset)value).UtcTicks, index, sessionImplementor);
            }
        }

        public override SqlType[] SqlTypes => new[] { new SqlType(System.Data.DbType.Int64) };
    }
}
