/*
 * Stores a DateTime as a string column. The value is first formatted as text and then passed
 * through an optional static encryptor. Reading reverses this: the encryptor decrypts the column
 * text, and NHibernate's DateTime type parses the result. When no encryptor is set, the formatted
 * text is stored and read as plain strings. The internal primitive type reads an empty column as
 * DateTime.MinValue.
 */
using System;
using System.Data.Common;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
    public sealed class EncryptedDateTime : BaseImmutableUserType<DateTime>
    {
        /// <summary>
        /// The encryptor is static and write-only, so one instance serves every mapping of this
        /// type in the process. It must be set before the first read or write, or values go through
        /// as plain text.
        /// </summary>
        public static IEncryptor Encryptor { private get; set; }

        public override object NullSafeGet(
            DbDataReader rs,
            string[] names,
            ISessionImplementor sessionImplementor,
            object owner)
        {
            var encrypted = Encryptor == null
                ? NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor) as string
                : Encryptor.Decrypt(NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor) as string);

            return NHibernateUtil.DateTime.StringToObject(encrypted);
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
                // Only millisecond precision is written, so sub-millisecond ticks are dropped. The
                // DateTime Kind is not stored either.
                var serialized = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff");
                NHibernateUtil.String.NullSafeSet(
                    cmd,
                    Encryptor == null ? serialized : Encryptor.Encrypt(serialized),
                    index,
                    sessionImplementor);
            }
        }

        public override SqlType[] SqlTypes => new[] { new SqlType(System.Data.DbType.String) };
    }

    /// <summary>
    /// A DateTime type that reads an empty string column as DateTime.MinValue instead of parsing
    /// it. Its Set throws InvalidOperationException, so it is only for reading.
    /// </summary>
    internal sealed class EncryptedDateTimePrimitiveType : DateTimeType
    {
        public EncryptedDateTimePrimitiveType()
        {
        }

        public override object Get(DbDataReader rs, int index,
                                   ISessionImplementor sessionImplementor)
        {
            // Any other column value goes to the base DateTimeType read.
            if (string.Empty == (string)rs[index])
            {
                return DateTime.MinValue;
            }

            return base.Get(rs, index, sessionImplementor);
        }

        public override void Set(DbCommand st, object value, int index, ISessionImplementor sessionImplementor)
        {
            throw new InvalidOperationException();
        }

        public override void NullSafeSet(DbCommand st, object value, int index, bool[] settable,
                                         ISessionImplementor session)
        {
            base.NullSafeSet(st, value, index, settable, session);
        }

        public override string ObjectToSQLString(object value, NHibernate.Dialect.Dialect dialect)
        {
            return base.ObjectToSQLString(value, dialect);
        }
    }
}
