/*
 * Defines the nomenclature-transfer scheduled task, which has an int value result, and its
 * parameters, which carry a concurrency limit and perform no runtime check.
 */
using System;

using jalneLio.Common.Enums;
using jalneLio.Common.Enums.ScheduledTasks;

using System.Runtime.Serialization;

using JetBrains.Annotations;

namespace jalneLio.Domain.BO.ScheduledTask
{
	public class TransferNomenclatureTask : ScheduledTaskWithValueTypeResult<TransferNomenclatureTaskParameters, int>
	{
		protected TransferNomenclatureTask()
		{
		}

		public override ScheduledTaskType TaskType => ScheduledTaskType.TransferNomenclature;
	}

	[DataContract]
	public class TransferNomenclatureTaskParameters : ScheduledTaskParameters
	{
		public const int DefaultBatchSize = 100;

		public TransferNomenclatureTaskParameters(int concurrencyLimit)
		{
			ConcurrencyLimit = concurrencyLimit;
		}

		/// <summary>
		/// Ограничение количества одновременно обрабатываемых блюд.
		/// </summary>
		[DataMember(Name = "concurrencyLimit")]
		public int ConcurrencyLimit { get; set; }

		public override void Validate()
		{
			// Zero and negative values are rejected, so a limit of 0 throws; any positive value
			// passes, and no upper bound is checked here.
			if (ConcurrencyLimit <= 0) throw new InvalidOperationException($"{nameof(ConcurrencyLimit)} should be positive integer.");
		}

		public override void CheckRuntimeParameters(ScheduledTask task)
		{
		}
	}
}
