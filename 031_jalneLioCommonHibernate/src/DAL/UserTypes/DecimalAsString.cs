/*
 * Stores a decimal as invariant-culture text and parses it back, with null mapping to null both
 * ways.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;

namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
	public sealed class DecimalAsString : BaseImmutableUserType<decimal>
	{
		public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor sessionImplementor, object owner)
		{
			var str = NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor) as string;

			decimal? value = str != null
				? decimal.Parse(str, CultureInfo.InvariantCulture)
				: (decimal?)null;

			return value;
		}

		public override void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor)
		{
			// "0.00###" writes at least two and at most five decimals and rounds beyond that: 12.5
			// becomes "12.50" and 1.234567 becomes "1.23457".
			var val = value != null
				? ((decimal)value).ToString("0.00###", CultureInfo.InvariantCulture)
				: null;

			NHibernateUtil.String.NullSafeSet(cmd, val, index, sessionImplementor);
		}

		public override SqlType[] SqlTypes => new SqlType[] { new SqlType(DbType.String) };
	}
}
