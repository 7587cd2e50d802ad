/*
 * Asks for counter values for a set of guests, limited to the given periods and metrics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.Customers {
	[DataContract]
	public class CountersRequest {

		private CountersRequest() {}

		/// <summary>
		/// Periods and metrics are copied into new arrays, so later changes to the passed
		/// collections do not show here; a null collection makes ToArray throw
		/// ArgumentNullException. Guest ids are stored as passed.
		/// </summary>
		public CountersRequest(ICollection<CounterPeriod> periods, ICollection<CounterMetric> metrics, params Guid[] guestIds) {
			GuestIds = guestIds;
			Periods = periods.ToArray();
			Metrics = metrics.ToArray();
		}

		/// <summary>
		/// Массив идентификаторов гостей
		/// </summary>
		[DataMember(Name = "guestIds", IsRequired = true)]
		public Guid[] GuestIds { get; set; }

		/// <summary>
		/// Массив запрашиваемых периодов счётчиков
		/// </summary>
		[DataMember(Name = "periods", IsRequired = true)]
		public CounterPeriod[] Periods { get; set; }

		/// <summary>
		/// Массив запрашиваемых метрик счётчиков
		/// </summary>
		[DataMember(Name = "metrics", IsRequired = true)]
		public CounterMetric[] Metrics { get; set; }
	}
}
