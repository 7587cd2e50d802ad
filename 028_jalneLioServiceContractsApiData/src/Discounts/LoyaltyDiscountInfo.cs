/*
 * One applied loyalty discount, identified by name and id, with per-product DiscountDetails
 * entries; all three members are required on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Discounts
{
	[DataContract]
	public sealed class LoyaltyDiscountInfo
	{
		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "details", IsRequired = true)]
		public DiscountDetails[] Details { get; set; }
	}
}
