/*
 * Holds one guest's all-time counter value for one metric on one processed date. The constructor
 * takes its owner and company from a SpecificLoginInfo, checks the date and metric, and stamps
 * UpdateTime. Counters that share a processed date can be summed with MergeCounters, and
 * ChangeOwner moves a counter to another guest.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Archive
{
	public class ArchiveGuestCounterNum : BaseRevisionEntity, ICompanyEntity, ISpecificLoginInfoLinkedEntity, ICompanyExportEntity
	{
		public virtual Guid SpecificLoginInfoId { get; protected set; }
		public virtual CounterMetric Metric { get; protected set; }
		public virtual decimal AllTimeValue { get; set; }
		public virtual DateTime UpdateTime { get; set; }
		public virtual short CompanyId { get; protected set; }
		public virtual Company Company { get; protected set; }
		public virtual DateTime ProcessedDate { get; set; }

		protected ArchiveGuestCounterNum()
		{
		}

		/// <summary>
		/// allTimeValue defaults to 0, so a counter created without a value starts empty and grows
		/// through MergeCounters or the public setter.
		/// </summary>
		public ArchiveGuestCounterNum(SpecificLoginInfo specificLoginInfo, CounterMetric metric, DateTime processedDate, decimal allTimeValue = 0)
		{
			// Dates earlier than CommonConstants.MinOperationDateUtc are rejected before any field
			// is assigned, so a failed call leaves nothing half set.
			if (processedDate < CommonConstants.MinOperationDateUtc)
			{
				throw new ArgumentOutOfRangeException(
					nameof(processedDate),
					processedDate, 
					$"Processed date can't be less than {CommonConstants.MinOperationDateUtc:u}.");
			}

			// Only the two all-time metrics are accepted here; every other CounterMetric value
			// throws.
			if (metric != CounterMetric.AllTimeSum && metric != CounterMetric.AllTimeVisits)
				throw new ArgumentOutOfRangeException(nameof(metric), metric, "Unexpected metric.");

			SpecificLoginInfoId = specificLoginInfo.Id;
			Metric = metric;
			ProcessedDate = processedDate;
			Company = specificLoginInfo.Company;
			CompanyId = specificLoginInfo.CompanyId;
			UpdateTime = SystemTime.Now;
			AllTimeValue = allTimeValue;
		}

		/// <summary>
		/// Adds the other counter's value to this one, for example 5 plus 3 gives 8, and leaves the
		/// other counter unchanged. Only ProcessedDate is compared; Metric and owner are not
		/// checked here.
		/// </summary>
		public virtual void MergeCounters(ArchiveGuestCounterNum otherCounter)
		{
			if (!CanBeMerged(otherCounter))
			{
				throw new InvalidOperationException(
					$"Processed date should be equal. Current: {ProcessedDate:u}, otherCounter: {otherCounter.ProcessedDate:u}");
			}

			AllTimeValue += otherCounter.AllTimeValue;
		}

		/// <summary>
		/// The rule is exact DateTime equality, so two dates that differ only in time of day cannot
		/// be merged.
		/// </summary>
		public virtual bool CanBeMerged(ArchiveGuestCounterNum otherCounter)
		{
			return ProcessedDate == otherCounter.ProcessedDate;
		}

		/// <summary>
		/// Returns false and changes nothing when the counter already belongs to this guest.
		/// Otherwise it rebinds the guest id and company and returns true, so callers can tell
		/// whether anything changed.
		/// </summary>
		public virtual bool ChangeOwner(SpecificLoginInfo specificLoginInfo)
		{
			if (SpecificLoginInfoId == specificLoginInfo.Id)
				return false;

			SpecificLoginInfoId = specificLoginInfo.Id;
			Company = specificLoginInfo.Company;
			// The company id is read from the Company object here, while the constructor reads
			// SpecificLoginInfo.CompanyId.
			CompanyId = specificLoginInfo.Company.Id;
			return true;
		}
	}
}
