/*
 * Delegate shape for batch loading: given an NHibernate session and keys, return values keyed by
 * those keys.
 */
using System.Collections.Generic;
using NHibernate;

namespace jalneLio.Common.Hibernate.Cache
{
    public delegate IDictionary<TKey, TValue> GetByKeysFromDb<TKey, TValue>(ISession session, IEnumerable<TKey> keys);
}
