/*
 * Maps a DateTime to a string column, optionally encrypted by a static Encryptor that is shared by
 * every mapping of this type and can be set but not read from outside. Writes format the value to
 * milliseconds ("yyyy-MM-dd HH:mm:ss.fff"), dropping finer ticks; reads decrypt and then parse
 * with NHibernate's DateTime type. Values written while an Encryptor was set need one set to be
 * read back.
 */
namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
    using System;
    using System.Data.Common;
    using NHibernate.Engine;

    using NHibernate;
    using NHibernate.SqlTypes;

    using System.Data;

    public sealed class EncryptedDateTime : BaseImmutableUserType<DateTime>
    {
        public static IEncryptor Encryptor
        { 
            private get;
            set;
        }

        public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor sessionImplementor, object owner)
        {
            var value = Encryptor == null
                ? NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor) as string
                : Encryptor.Decrypt(NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor) as string);

            return NHibernateUtil.DateTime.StringToObject(value);
        }

        public override void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor)
        {
            if (value == null)
            {
                // Null is written as a database null without calling the Encryptor.
                NHibernateUtil.String.NullSafeSet(cmd, null, index, sessionImplementor);
            }
            else
            {
                var stringValue = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff");
                NHibernateUtil.String.NullSafeSet(cmd, Encryptor == null ? stringValue : Encryptor.Encrypt(stringValue), index, sessionImplementor);
            }
        }

        public override SqlType[] SqlTypes
        {
            get { return new[] { new SqlType(DbType.String) }; }
        }
    }
}
