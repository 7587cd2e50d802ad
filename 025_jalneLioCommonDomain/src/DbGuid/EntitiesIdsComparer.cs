/*
 * Orders entities by Id through the CompareToGuid extension, following whatever comparer DbGuid
 * resolved.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Common.Domain.DbGuid
{
    public class EntitiesIdsComparer<T> : IComparer<T> where T : IEntity
    {
        public int Compare(T x, T y)
        {
            // A null on either side throws instead of sorting first or last.
            if(x == null || y == null)
                throw new ArgumentNullException();
            return x.Id.CompareToGuid(y.Id);
        }
    }
}
