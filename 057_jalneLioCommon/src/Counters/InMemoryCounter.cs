/*
 * Provides thread-safe integer counters, either single or keyed by any type. `InMemoryCounter`
 * changes its value only through `Interlocked` calls and converts implicitly to and from int.
 * `InMemoryCounterByKey` stores those counters in a `ConcurrentDictionary` and creates them on
 * first increment. It can report a total or a per-key listing.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace jalneLio.Common.Counters
{
	public class InMemoryCounter
	{
		private int currentValue;

		public InMemoryCounter()
		{
		}

		public InMemoryCounter(int initialValue)
		{
			currentValue = initialValue;
		}

		public int Value => currentValue;

		public int Increment()
		{
			// The increment is atomic and returns the new value. At `int.MaxValue` it wraps to
			// `int.MinValue` without throwing.
			return Interlocked.Increment(ref currentValue);
		}

		public int Increment(int value)
		{
			return Interlocked.Add(ref currentValue, value);
		}

		public void Reset()
		{
			Interlocked.Exchange(ref currentValue, 0);
		}

		public static implicit operator InMemoryCounter(int x)
		{
			return new InMemoryCounter(x);
		}

		public static implicit operator int(InMemoryCounter x)
		{
			return x.Value;
		}

		/// <summary>
		/// Arithmetic operators return a plain int and never modify either counter.
		/// </summary>
		public static int operator +(InMemoryCounter x, InMemoryCounter y)
		{
			return x.Value + y.Value;
		}

		public static int operator +(InMemoryCounter x, int y)
		{
			return x.Value + y;
		}

		public static int operator +(int x, InMemoryCounter y)
		{
			return x + y.Value;
		}

		public static int operator -(InMemoryCounter x, InMemoryCounter y)
		{
			return x.Value - y.Value;
		}

		public static int operator -(InMemoryCounter x, int y)
		{
			return x.Value - y;
		}

		public static int operator -(int x, InMemoryCounter y)
		{
			return x - y.Value;
		}

		public override string ToString()
		{
			return $"{Value}";
		}
	}

	public class InMemoryCounterByKey<TKey>
	{
		private readonly ConcurrentDictionary<TKey, InMemoryCounter> counters = new();

		public InMemoryCounterByKey()
		{
		}

		/// <summary>
		/// A key that was never incremented reads as 0, and no entry is created for it.
		/// </summary>
		public int this[TKey key] => !this.counters.TryGetValue(key, out var counter)
			? 0
			: counter.Value;

		public int Increment(TKey key)
		{
			// The literal 0 is implicitly converted to a new `InMemoryCounter` on every call. When
			// the key already exists, that new counter is discarded and the stored one is
			// incremented.
			return this.counters.GetOrAdd(key, 0).Increment();
		}

		public int Increment(TKey key, int value)
		{
			return this.counters.GetOrAdd(key, 0).Increment(value);
		}

		public void Reset(TKey key)
		{
			// Reset zeroes the counter but keeps its key, so the key still appears in
			// `ToDetailString` with a count of 0.
			if (this.counters.TryGetValue(key, out var counter))
				counter.Reset();
		}

		/// <summary>
		/// `Enumerable.Sum` over ints uses checked arithmetic, so a total beyond `int.MaxValue`
		/// throws `OverflowException`.
		/// </summary>
		public int Total => this.counters.Sum(x => (int)x.Value);

		public override string ToString()
		{
			return $"Total = {this.Total}";
		}

		public string ToDetailString(string keyFormat = null)
		{
			if (this.counters.Count == 0)
				return "Total = 0";
			if (string.IsNullOrWhiteSpace(keyFormat))
				return $"Total = {this.Total}; {string.Join("; ", this.counters.Select(pair => $"{pair.Key}: {this[pair.Key]}"))}.";
			
			// `keyFormat` is a composite format with the key as argument 0. For example, "user
			// {0}" with key 5 and a count of 3 gives "user 5: 3".
			return $"Total = {this.Total}; {string.Join("; ", this.counters.Select(pair => $"{string.Format(keyFormat, pair.Key)}: {this[pair.Key]}"))}.";
		}
	}
}
