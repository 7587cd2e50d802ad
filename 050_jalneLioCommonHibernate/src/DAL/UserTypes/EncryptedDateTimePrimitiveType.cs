/*
 * DateTimeType variant whose Get reads the column as a string and returns DateTime.MinValue when
 * it is empty, otherwise deferring to the base reader. The column value must be a string, or the
 * cast throws. Set always throws InvalidOperationException; NullSafeSet and ObjectToSQLString only
 * call the base.
 */
namespace jalneLio.Common.Hibernate.DAL.UserTypes
{
    using System;
    using System.Data.Common;
    using NHibernate.Engine;
    using NHibernate.Dialect;
    using NHibernate.Type;

    internal sealed class EncryptedDateTimePrimitiveType : DateTimeType
    {
        public override object Get(DbDataReader rs, int index, ISessionImplementor sessionImplementor)
        {
            if ((string)rs[index] == string.Empty)
            {
                return DateTime.MinValue;
            }

            return base.Get(rs, index, sessionImplementor);
        }

        public override void Set(DbCommand st, object value, int index, ISessionImplementor sessionImplementor)
        {
            throw new InvalidOperationException();
        }

        public override void NullSafeSet(DbCommand st, object value, int index, bool[] settable, ISessionImplementor session)
        {
            base.NullSafeSet(st, value, index, settable, session);
        }

        public override string ObjectToSQLString(object value, Dialect dialect)
        {
            return base.ObjectToSQLString(value, dialect);
        }
    }
}
