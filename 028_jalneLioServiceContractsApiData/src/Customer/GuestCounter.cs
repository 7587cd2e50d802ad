using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// All four members are required; the value is decimal, so a counter can hold fractional
	/// amounts, not only whole counts.
	/// </summary>
	[DataContract]
	public class GuestCounter {
		/// <summary>
		/// Метрики счётчика
		/// </summary>
		[DataMember(Name = "metric", IsRequired = true)]
		public CounterMetric Metric { get; set; }

		/// <summary>
		/// Период счётчика
		/// </summary>
		[DataMember(Name = "period", IsRequired = true)]
		public CounterPeriod Period { get; set; }

		/// <summary>
		/// Идентификатор гостя
		/// </summary>
		[DataMember(Name = "guestId", IsRequired = true)]
		public Guid GuestId { get; set; }

		/// <summary>
		/// Значение счётчика
		/// </summary>
		[DataMember(Name = "value", IsRequired = true)]
		public decimal Value { get; set; }
	}
}
