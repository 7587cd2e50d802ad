/*
 * Creates the value once, under a lock, on first access. If createFunc throws, IsValueCreated
 * stays false and the next access calls it again.
 */
using System;

namespace jalneLio.Common
{
	public class SafeLazy<T>
	{
		private readonly Func<T> createFunc;

		public SafeLazy(Func<T> createFunc)
		{
			this.createFunc = createFunc;
		}

		public bool IsValueCreated { get; private set; }

		public T Value
		{
			get
			{
				if (IsValueCreated)
				{
					return value;
				}

				lock (syncObject)
				{
					if (IsValueCreated)
					{
						return value;
					}

					value = createFunc();
					IsValueCreated = true;
					return value;
				}
			}
		}

		public T NotNullValue
		{
			get
			{
				// A created null still counts as created, so this throws on every access.
				if (Value == null)
				{
					throw new NullReferenceException();
				}

				return Value;
			}
		}

		private readonly object syncObject = new object();
		private T value;
	}
}
