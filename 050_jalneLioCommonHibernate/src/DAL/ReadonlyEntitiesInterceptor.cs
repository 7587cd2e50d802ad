/*
 * Stops new entities from being saved in a read-only session: NHibernate calls OnSave before
 * inserting, and this override throws instead, naming the entity in the message.
 */
using System;
using NHibernate;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL
{
    /// <summary>
    ///     Перехватчик, не пускающий операции сохранения
    /// </summary>
    internal sealed class ReadonlyEntitiesInterceptor : BaseEntitiesInterceptor
    {
        public override bool OnSave(
            object entity,
            object id,
            object[] state,
            string[] propertyNames,
            IType[] types)
        {
            throw new InvalidOperationException(
                $"Can not save entity in readonly session ({entity}).");
        }
    }
}
