/*
 * Pairs one guest ID with that guest's category list, and both are required members.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customers
{
    // ReSharper disable once UnusedType.Global
    [DataContract]
    public class GuestCategoryResult
    {
		[DataMember( Name = "guestId", IsRequired = true )]
		public Guid GuestId { get; set; }

		/// <summary>
		/// Required means the key must be present; this does not rule out a null or empty array.
		/// </summary>
		[DataMember( Name = "categories", IsRequired = true )]
		public jalneLio.Service.Contracts.Api.Data.Customer.GuestCategoryInfo[] Categories { get; set; }
    }
}
