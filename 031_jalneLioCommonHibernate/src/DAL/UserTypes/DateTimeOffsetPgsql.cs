/*
 * Maps DateTimeOffset to a date-time column through NHibernate's DateTime type. It writes the UTC
 * DateTime and reads it back, with null mapping to null both ways.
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
			DateTime utcDateTime;
			object result = NHibernateUtil.DateTime.NullSafeGet(rs, names, sessionImplementor);
			if (result is DateTime time)
			{
				utcDateTime = time;
			}
			else
			{
				return null;
			}

			try
			{
				// This constructor follows the value's Kind: Utc gives offset zero, while Local or
				// Unspecified take the local offset. It throws when the implied UTC time falls
				// outside the valid range, for example DateTime.MinValue east of UTC; the value is
				// then reinterpreted as UTC.
				result = new DateTimeOffset(utcDateTime);
			}
			catch (ArgumentOutOfRangeException)
			{
				result = new DateTimeOffset(DateTime.SpecifyKind(utcDateTime, DateTimeKind.Utc));
			}

			return result;
		}

		public override void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor)
		{
			NHibernateUtil.DateTime.NullSafeSet(cmd, ((DateTimeOffset?)value)?.UtcDateTime, index, sessionImplementor);
		}

		/// <summary>
		/// The column type comes from NHibernate's DateTimeOffset type, even though values are read
		/// and written through its DateTime type.
		/// </summary>
		public override SqlType[] SqlTypes => new[] { DateTimeOffsetType.SqlType };
	}
}
