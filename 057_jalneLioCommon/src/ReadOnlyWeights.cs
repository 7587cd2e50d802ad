/*
 * Holds integer weights per key and checks whether one set of weights covers another. The public
 * constructors copy the input and clamp negatives to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace jalneLio.Common
{
	[DataContract]
	public class ReadOnlyWeights<T> : IEnumerable<KeyValuePair<T, int>>
	{
		[DataMember]
		protected readonly IDictionary<T, int> Weights;

		public ReadOnlyWeights(IDictionary<T, int> weights)
		{
			this.Weights = new ReadOnlyDictionary<T, int>(
				weights.ToDictionary(pair => pair.Key, pair => Math.Max(0, pair.Value)));
		}

		public ReadOnlyWeights(params (T Key, int Value)[] weights)
		{
			// ToDictionary throws if the same key appears twice in the tuples.
			this.Weights = new ReadOnlyDictionary<T, int>(
				weights.ToDictionary(pair => pair.Key, pair => Math.Max(0, pair.Value)));
		}

		/// <summary>
		/// Stores the given dictionary as is, with no copy and no clamping.
		/// </summary>
		protected ReadOnlyWeights(Dictionary<T, int> weights)
		{
			this.Weights = weights;
		}

		public Weights<T> Copy()
		{
			return new Weights<T>(Weights);
		}

		/// <summary>
		/// Each key of weightsToCheck needs a weight here at least as large. With this {a:5, b:2},
		/// {a:3} fits and {a:6} does not, while {c:1} fits only when ignoreNotExisting is true.
		/// </summary>
		public bool Fits(ReadOnlyWeights<T> weightsToCheck, bool ignoreNotExisting = false)
		{
			foreach (var weight in weightsToCheck)
			{
				if (this.Weights.TryGetValue(weight.Key, out var value))
				{
					if (value >= weight.Value)
					{
						continue;
					}
					return false;
				}
				if (!ignoreNotExisting)
				{
					return false;
				}
			}
			return true;
		}

		public int this[T key] => Weights[key];

		public bool TryGetValue(T key, out int value)
		{
			return Weights.TryGetValue(key, out value);
		}

		public bool Contains(T key)
		{
			return Weights.ContainsKey(key);
		}

		public ReadOnlyWeights<T> CopyReadOnly()
		{
			return new ReadOnlyWeights<T>(Weights);
		}

		public int Count=> Weights.Count;

		public IEnumerator<KeyValuePair<T, int>> GetEnumerator()
		{
			return Weights.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			// Each pair prints as "[key, value]", so the result looks like "[a, 5],[b, 2]".
			return string.Join(",", Weights.Select(pair => pair));
		}
	}
}
