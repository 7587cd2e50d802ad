/*
 * Adds a null-tolerant Id getter: a null entity yields null, and any other entity yields its Id.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Common.Domain
{
    public static class EntityHelper
    {
        public static Guid? GetIdSafe(this IIdEntity<Guid> entity)
        {
            if (entity == null)
            {
                return null;
            }

            return entity.Id;
        }
    }
}
