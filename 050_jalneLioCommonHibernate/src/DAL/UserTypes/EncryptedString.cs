/*
 * String counterpart of EncryptedDateTime: reads the column and decrypts it when the static
 * Encryptor is set, and writes through Encrypt when it is set. Encrypt receives the value through
 * "as string", so a non-string value reaches it as null. With no Encryptor, values pass through as
 * plain strings.
 */
namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
    using System.Data;
    using System.Data.Common;

    using NHibernate.Engine;

    using NHibernate;
    using NHibernate.SqlTypes;

    public sealed class EncryptedString : BaseImmutableUserType<string>
    {
        public static IEncryptor Encryptor
        {
            private get;
            set;
        }

        public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor sessionImplementor, object owner)
        {
            if (Encryptor != null)
            {
                return Encryptor.Decrypt(NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor) as string);
            }

            return NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor);
        }

        public override void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor)
        {
            NHibernateUtil.String.NullSafeSet(cmd, Encryptor == null ? value : Encryptor.Encrypt(value as string), index, sessionImplementor);
        }

        public override SqlType[] SqlTypes
        {
            get { return new[] { new SqlType(DbType.String) }; }
        }
    }
}
