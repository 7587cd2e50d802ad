/*
 * Carries delivery details for an order: date, type, marketing source, source key and address
 * parts, all freely settable.
 */
namespace LoyaltyProgramEngine.Context
{
	using System;

	public class Delivery
	{
		public DateTimeOffset DeliveryDate { get; set; }

		public DeliveryType DeliveryType { get; set; }

		public string MarketingSource { get; set; }

		public string SourceKey { get; set; }

		public string City { get; set; }
		
		public string Street { get; set; }

		public string Region { get; set; }
	}
}
