/*
 * Coupon series that still has non-activated coupons, identified by id and number; the constructor
 * sets both once.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class SeriesWithNotActivatedCoupons
	{
		public SeriesWithNotActivatedCoupons(Guid id, string number)
		{
			Id = id;
			Number = number;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; private set; }

		[DataMember(Name = "number")]
		public string Number { get; private set; }
	}
}
