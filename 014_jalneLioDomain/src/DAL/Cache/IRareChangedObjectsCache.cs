/*
 * Lets callers check a key, read its value, or reset the cache.
 */
namespace jalneLio.Domain.DAL.Cache
{
    public interface IRareChangedObjectsCache<in TKey, out TValue>
	{
		bool Contains(TKey key);
		TValue TryGet(TKey key);
		void Reset();
	}
}
