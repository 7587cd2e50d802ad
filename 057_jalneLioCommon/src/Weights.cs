/*
 * Integer weights per key. Weights<T> is the mutable form of ReadOnlyWeights<T>, and
 * WeightsLimiter<T> uses it to track how much of each key's limit is in use. Callers reserve
 * capacity with TryIncrease, which takes either all requested weights or none, and give it back
 * with Decrease. GetAvailableLimits reports what remains. Limiter state is guarded by one lock,
 * while Weights<T> itself has no locking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace jalneLio.Common
{
	[DataContract]
	public class Weights<T>: ReadOnlyWeights<T>
	{
		/// <summary>
		/// Copies the input so later changes to the caller's dictionary do not affect this
		/// instance.
		/// </summary>
		public Weights(IDictionary<T, int> weights) : base(new Dictionary<T, int>(weights))
		{
		}

		/// <summary>
		/// Duplicate keys in the tuples make ToDictionary throw ArgumentException; with no tuples
		/// the instance starts empty.
		/// </summary>
		public Weights(params (T, int)[] weights) : base(new Dictionary<T, int>(weights.ToDictionary(pair => pair.Item1, pair => pair.Item2)))
		{
		}

		public bool TryInsert(T key, int weight)
		{
			if (Weights.ContainsKey(key))
				return false;
			
			Weights.Add(key, weight);
			return true;
		}

		public bool TryInsert(ReadOnlyWeights<T> weights)
		{
			// All-or-nothing: any key already present rejects the whole batch before anything is
			// added.
			if (weights.Any(pair => Weights.ContainsKey(pair.Key)))
				return false;
			
			foreach (KeyValuePair<T,int> pair in weights)
				Weights.Add(pair.Key, pair.Value);
			
			return true;
		}
		
		public bool Remove(T key) => Weights.Remove(key);
		
		public bool TryAdd(T key, int weight)
		{
			// Negative weights count as zero. A missing key is added even with zero, while an
			// existing key reports false when there is nothing to add.
			int weightToAdd = Math.Max(0, weight);
			if (Weights.TryGetValue(key, out int currentWeight))
			{
				if (weightToAdd == 0)
					return false;
				
				weightToAdd += currentWeight;
				// Saturates instead of wrapping: int.MaxValue - 1 plus 5 stores int.MaxValue.
				if (weightToAdd < currentWeight && currentWeight >= 0)
					weightToAdd = int.MaxValue;
			}

			Weights[key] = weightToAdd;
			return true;
		}

		public bool TryAdd(ReadOnlyWeights<T> weightsToSum)
		{
			bool anyChanged = false;

			foreach (var pair in weightsToSum)
			{
				anyChanged |= TryAdd(pair.Key, pair.Value);
			}

			return anyChanged;
		}
		
		public bool TrySubtract(T key, int weight)
		{
			if(!Weights.TryGetValue(key, out int currentWeight))
				return false;

			int weightToSubtract = Math.Max(0, weight);
			// Never goes below zero: 3 minus 5 stores 0. Returns false when the weight does not
			// change, e.g. when subtracting from 0.
			int newWeight = Math.Max(0, currentWeight - weightToSubtract);

			if (newWeight == currentWeight)
				return false;

			Weights[key] = newWeight;
			return true;
		}

		public bool TrySubtract(ReadOnlyWeights<T> weightsToSubtract)
		{
			bool anyChanged = false;

			foreach (var pair in weightsToSubtract)
			{
				anyChanged |= TrySubtract(pair.Key, pair.Value);
			}

			return anyChanged;
		}

		public new int this[T key]
		{
			get => Weights[key];
			// Hides the base indexer; writes through this class clamp negative values to zero.
			set => Weights[key] = Math.Max(0, value);
		}
	}

	public class WeightsLimiter<T>
	{
		private readonly ReadOnlyWeights<T> limits;
		private readonly Weights<T> currentWeights = new Weights<T>();
		private readonly object syncObj = new object();

		public WeightsLimiter(ReadOnlyWeights<T> limits)
		{
			this.limits = limits.CopyReadOnly();
		}

		public WeightsLimiter(Dictionary<T, int> limits)
		{
			this.limits = new ReadOnlyWeights<T>(limits);
		}

		public WeightsLimiter(params (T, int)[] limits)
		{
			this.limits = new ReadOnlyWeights<T>(limits);
		}

		public bool TryIncrease(ReadOnlyWeights<T> weights)
		{
			// With no limits configured nothing is tracked, so a later Decrease is also a no-op.
			if (weights.Count == 0 || !HasLimits)
				return true;

			lock (syncObj)
			{
				// The first pass only validates and the second only applies, so a rejected or
				// invalid request leaves current weights untouched. Example: with limit 10 and 7
				// in use, 3 passes and 4 fails.
				foreach (var pair in weights)
				{
					T key = pair.Key;
					int weight = pair.Value;
					
					if(weight < 0)
						throw new ArgumentOutOfRangeException(nameof(weight), $"Weight can't be less then zero. Key: {key}, value: {weight}.");
					if (!CanBeIncreased(key, weight))
						return false;
				}

				foreach (var pair in weights)
				{
					T key = pair.Key;
					int weight = pair.Value;
					
					if (currentWeights.TryGetValue(key, out var currentTotalWeight)) 
						weight += currentTotalWeight;
					
					currentWeights[key] = weight;
				}
			}

			return true;
		}

		public void Decrease(ReadOnlyWeights<T> weights)
		{
			if (weights.Count == 0 || !HasLimits)
				return;

			lock (syncObj)
			{
				// Validation and update share one loop, so keys handled before a negative weight
				// are already decreased when it throws. Untracked keys are ignored and totals
				// floor at zero.
				foreach (var pair in weights)
				{
					T key = pair.Key;
					int weight = pair.Value;
					if(weight < 0)
						throw new ArgumentOutOfRangeException(nameof(weight), "Weight can't be less then zero.");
					
					if (currentWeights.TryGetValue(key, out var currentTotalWeight))
					{
						int weightAfter = currentTotalWeight - weight;
						if (weightAfter < 0)
							weightAfter = 0;
						currentWeights[key] = weightAfter;
					}
				}
			}
		}

		public Weights<T> GetAvailableLimits()
		{
			// An empty result here means no limits exist, not that nothing is available.
			if (!HasLimits)
				return new Weights<T>();
			
			Weights<T> result = limits.Copy();

			Weights<T> currentUsedWeights;
			lock (syncObj)
			{
				if (currentWeights.Count == 0)
					return result;
				currentUsedWeights = currentWeights.Copy();
			}
			
			// Runs on a snapshot outside the lock. Limited keys with no usage keep their full
			// limit, and usage on unlimited keys is ignored because TrySubtract skips keys missing
			// from the result.
			result.TrySubtract(currentUsedWeights);
			
			return result;
		}

		public bool HasLimits => limits.Count > 0;

		private bool CanBeIncreased(T key, int weight)
		{
			// Keys without a limit always pass and are still counted by the apply pass in
			// TryIncrease.
			if (!limits.TryGetValue(key, out var limit))
				return true;
			if (weight > limit)
				return false;

			if (!currentWeights.TryGetValue(key, out var currentTotalWeight))
				return true;
			return currentTotalWeight + weight <= limit;
		}
	}
}
