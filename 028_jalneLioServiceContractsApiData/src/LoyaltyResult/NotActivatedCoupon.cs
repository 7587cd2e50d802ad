/*
 * Coupon that has not been activated, given by its own id and number together with the name and id
 * of its series; the constructor sets each value once.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class NotActivatedCoupon
	{
		public NotActivatedCoupon(Guid id, string number, string seriesName, Guid seriesId)
		{
			Id = id;
			Number = number;
			SeriesName = seriesName;
			SeriesId = seriesId;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; private set; }

		[DataMember(Name = "number")]
		public string Number { get; private set; }

		[DataMember(Name = "seriesName")]
		public string SeriesName { get; private set; }

		[DataMember(Name = "seriesId")]
		public Guid SeriesId { get; private set; }
	}
}
