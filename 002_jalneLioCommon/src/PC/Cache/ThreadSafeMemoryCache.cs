using System;
using System.Threading;
using JetBrains.Annotations;

namespace jalneLio.Common.PC.Cache
{
	/// <summary>
	/// Кэш, ключом которого является string, а значением - что-угодно
	/// Все операции потокобезопасны
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ThreadSafeMemoryCache<T>
	{
		/// <summary>
		/// The lock is what makes operations thread-safe here. The cache entries use a one-hour
		/// sliding expiration.
		/// </summary>
		private readonly MemoryCacheValueTypeWrapper<T> cache;

		private readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

		public ThreadSafeMemoryCache()
		{
			cache = new MemoryCacheValueTypeWrapper<T>(string.Empty, new CachePolicyOneHour(), 0);
		}

		public T Get(string key)
		{
			cacheLock.EnterReadLock();

			try
			{
				return cache.Get(key);
			}
			finally
			{
				cacheLock.ExitReadLock();
			}
		}

		public T GetOrAdd([NotNull] string key, [NotNull] Func<string, T> func)
		{
			cacheLock.EnterReadLock();

			try
			{
				var item = cache.Get(key);
				if (cache.Contains(key))
				{
					return item;
				}
			}
			finally
			{
				cacheLock.ExitReadLock();
			}

			// The key is checked again under the write lock, because another thread may have added
			// it between releasing the read lock and acquiring the write lock.
			cacheLock.EnterWriteLock();

			try
			{
				var item = cache.Get(key);
				if (cache.Contains(key))
				{
					return item;
				}

				// The factory runs while the write lock is held, which blocks all readers; a null
				// result is not cached (MemoryCache refuses it), so it counts as a miss next time.
				var value = func(key);

				if (value != null)
				{
					cache.Set(key, value);
				}

				return value;
			}
			finally
			{
				cacheLock.ExitWriteLock();
			}
		}

		public bool Contains(string key)
		{
			return cache.Contains(key);
		}

		public void Remove(string key)
		{
			cacheLock.EnterWriteLock();

			try
			{
				cache.Remove(key);
			}
			finally
			{
				cacheLock.ExitWriteLock();
			}
		}

		public void Clear()
		{
			cacheLock.EnterWriteLock();

			try
			{
				cache.Clear();
			}
			finally
			{
				cacheLock.ExitWriteLock();
			}
		}
	}
}
