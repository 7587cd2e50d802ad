/*
 * A decimal counter for a guest whose parent is a SpecificLoginInfo; the same object also supplies
 * the company to the base constructor.
 */
using System;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Counter
{
	public class GuestCounterNum : AbstractCounter<decimal, SpecificLoginInfo>
	{
		public virtual Guid SpecificLoginInfoId { get; protected set; }

		[Obsolete(
			"Hotfix to avoid repetitive requests to SLI table from Synchronization. Should not be used outside of synchronization")]
		public virtual Guid LoginEntryId { get; set; }

		[UsedImplicitly]
		protected GuestCounterNum() { }

		public GuestCounterNum(SpecificLoginInfo specificLoginInfo, CounterMetric metric) : base(specificLoginInfo, metric, specificLoginInfo) { }

		/// <summary>
		/// Merging adds the values, so merging counters that hold 2 and 5 leaves 7 in that slot.
		/// </summary>
		public override decimal MergeValues(decimal current, decimal other) => current + other;
	}
}
