/*
 * Data contract holding the last times a background job ran periodically and ran a recalculation;
 * both are nullable, so either can be absent.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	/// <summary>
	/// Статистика по фоновой процедуре
	/// </summary>
	[DataContract]
	public class JobStatistics
	{
		[DataMember]
		public DateTime? LastPeriodicExecutionTime { get; set; }

		[DataMember]
		public DateTime? LastRecalculateExecutionTime { get; set; }
	}
}
