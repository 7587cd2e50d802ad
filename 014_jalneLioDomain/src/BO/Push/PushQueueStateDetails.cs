/*
 * Builds a tree of named counters for push-queue state: a node reports its own default count until
 * children are added through AddDetails, and after that its Count is the number of children.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Push
{
	public class PushQueueStateDetails
	{
		private readonly int defaultCount;

		private List<PushQueueStateDetails> details;

		public string Key { get; }

		/// <summary>
		/// Example: new PushQueueStateDetails("Batches", 5).Count is 5, and after two AddDetails
		/// calls it is 2, whatever counts the children carry.
		/// </summary>
		public int Count => details?.Count ?? defaultCount;

		/// <summary>
		/// Null until the first child is added; otherwise a new array holding the children.
		/// </summary>
		public PushQueueStateDetails[] Details => details?.ToArray();

		public PushQueueStateDetails(string key, int defaultCount)
		{
			Key = key;
			this.defaultCount = defaultCount;
		}

		public PushQueueStateDetails AddDetails(string key, int count)
		{
			if (details == null)
			{
				details = new List<PushQueueStateDetails>();
			}

			var newDetails = new PushQueueStateDetails(key, count);
			details.Add(newDetails);
			return newDetails;
		}
	}
}
