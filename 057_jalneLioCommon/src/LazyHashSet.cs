/*
 * Answers membership queries over a sequence while enumerating it only as far as needed, caching
 * every item seen in a HashSet. Contains checks the cache first, then pulls items until it finds a
 * match or reaches the end; ToHashSet drains the rest. Both methods share one enumerator and the
 * isFullyEnumerated flag, so the source is walked at most once across all calls. The class has no
 * locking.
 */
using System.Collections.Generic;

namespace jalneLio.Common
{
	public class LazyHashSet<T>
	{
		private readonly IEnumerator<T> enumerator;
		private readonly HashSet<T> cache;
		private bool isFullyEnumerated;

		public LazyHashSet(IEnumerable<T> source)
		{
			enumerator = source.GetEnumerator();
			// A HashSet source becomes the cache itself, so ToHashSet returns the caller's own set
			// and any change to either is shared.
			if (source is HashSet<T> hashSet)
			{
				cache = hashSet;
				isFullyEnumerated = true;
			}
			else
			{
				cache = new HashSet<T>();
			}
		}

		public bool Contains(T item)
		{
			if (cache.Contains(item))
			{
				return true;
			}

			while (!isFullyEnumerated)
			{
				if (enumerator.MoveNext())
				{
					var currentItem = enumerator.Current;
					cache.Add(currentItem);

					// Stops at the first match and leaves the rest unread for later calls; this
					// comparison uses item.Equals, while the cache uses the set's comparer.
					if (item.Equals(currentItem))
					{
						return true;
					}
				}
				else
				{
					isFullyEnumerated = true;
                }
            }

			return false;
		}

		public HashSet<T> ToHashSet()
		{
			while (!isFullyEnumerated)
			{
				if (enumerator.MoveNext())
				{
					var currentItem = enumerator.Current;
					cache.Add(currentItem);
				}
				else
				{
					isFullyEnumerated = true;
				}
			}

			return cache;
		}
	}
}
