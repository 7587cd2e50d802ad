using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Both members are required, so a missing guest id or balance fails deserialization instead of
	/// defaulting to zero.
	/// </summary>
	[DataContract]
	public class GuestBalance {
		/// <summary>
		/// Идентификатор гостя
		/// </summary>
		[DataMember(Name = "guestId", IsRequired = true)]
		public Guid GuestId { get; set; }

		/// <summary>
		/// Бонусный баланс гостя
		/// </summary>
		[DataMember(Name = "balance", IsRequired = true)]
		public decimal Balance { get; set; }
	}
}
