/*
 * Maps a decimal to a string column. It writes with invariant culture and parses back with
 * invariant culture, so the stored text does not depend on the server's locale. Nulls pass through
 * as database nulls in both directions.
 */
using System.Data.Common;
using System.Globalization;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;

namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
    public sealed class DecimalAsString : BaseImmutableUserType<decimal>
    {
        public override object NullSafeGet(
            DbDataReader rs,
            string[] names,
            ISessionImplementor sessionImplementor,
            object owner)
        {
            object o = NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor);
            if (o is string)
            {
                return decimal.Parse((string)o, CultureInfo.InvariantCulture);
            }

            return null;
        }

        public override void NullSafeSet(
            DbCommand cmd,
            object value,
            int index,
            ISessionImplementor sessionImplementor)
        {
            if (value == null)
            {
                NHibernateUtil.String.NullSafeSet(cmd, null, index, sessionImplementor);
            }
            else
            {
                // The format keeps at least two and at most five decimals, with no group
                // separators. For example, 1.5 becomes "1.50", 1234.5 becomes "1234.50", and
                // 1.234567 is rounded to "1.23457", so digits past the fifth decimal are lost.
                NHibernateUtil.String.NullSafeSet(cmd, ((decimal)value).ToString("0.00###", CultureInfo.InvariantCulture), index, sessionImplementor);
            }
        }

        public override SqlType[] SqlTypes => new[] { new SqlType(System.Data.DbType.String) };
    }
}
