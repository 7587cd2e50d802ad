/*
 * Wraps a list of entities with a flag telling whether the result came from cache, and enumerates
 * that list directly.
 */
using System.Collections;
using System.Collections.Generic;

namespace jalneLio.Domain.DAL
{
    public class MidaRexRepositoryResponse<T> : IEnumerable<T>
    {
        public MidaRexRepositoryResponse()
        {
            // The parameterless form marks a cache hit and carries an empty list, so enumerating
            // it yields nothing.
            ResolvedFromCache = true;
            Entities = new List<T>();
        }

        public MidaRexRepositoryResponse(IList<T> entities)
        {
            Entities = entities;
            ResolvedFromCache = false;
        }

        public bool ResolvedFromCache { get; private set; }
        public IList<T> Entities { get; private set; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Entities.GetEnumerator();
        }
    }
}
