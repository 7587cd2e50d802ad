/*
 * Stores a string column through an optional static encryptor: Encrypt is applied on write and
 * Decrypt on read. With no encryptor set, values pass through to NHibernate's String type
 * unchanged.
 */
using System;
using System.Data.Common;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;

namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
    public sealed class EncryptedString : BaseImmutableUserType<string>
    {
        /// <summary>
        /// The encryptor is static and write-only, and it is shared by all mappings of this type.
        /// Changing it affects how later reads decrypt rows written earlier.
        /// </summary>
        public static IEncryptor Encryptor { private get; set; }

        public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor sessionImplementor, object owner)
        {
            return Encryptor == null ? NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor)
            : Encryptor.Decrypt(NHibernateUtil.String.NullSafeGet(rs, names, sessionImplementor) as string);
        }

        public override void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor sessionImplementor)
        {
            NHibernateUtil.String.NullSafeSet(cmd, Encryptor == null ? value : Encryptor.Encrypt(value as string), index, sessionImplementor);
        }

        public override SqlType[] SqlTypes => new[] { new SqlType(System.Data.DbType.String) };
    }
}
