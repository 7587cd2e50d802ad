/*
 * Maps a DateTimeOffset through NHibernate's DateTime type. On write the value is converted to its
 * UTC DateTime. On read the DateTime is wrapped back into an offset.
 */
using System;
using System.Data.Common;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
    public sealed class DateTimeOffsetPgsql : BaseImmutableUserType<DateTimeOffset>
    {
        private static readonly NullableType DateTimeOffsetType = NHibernateUtil.DateTimeOffset;

        public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor sessionImplementor, object owner)
        {
            DateTime utc;
            var val = NHibernateUtil.DateTime.NullSafeGet(rs, names, sessionImplementor);
            if (val is DateTime)
            {
                utc = (DateTime)val;
            }
            else
            {
                return null;
            }

            // The DateTimeOffset(DateTime) constructor takes its offset from the Kind the reader
            // returns. Utc gives offset zero, while Local or Unspecified gives the machine's local
            // offset.
            return new DateTimeOffset(utc);
        }

        public override void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor)
        {
            NHibernateUtil.DateTime.NullSafeSet(cmd, ((DateTimeOffset?)value)?.UtcDateTime, index, sessionImplementor);
        }

        /// <summary>
        /// The declared column type is the DateTimeOffset SQL type, even though values pass through
        /// the DateTime type.
        /// </summary>
        public override SqlType[] SqlTypes => new[] { DateTimeOffsetType.SqlType };
    }
}
