using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Ранг пользователя.
	/// </summary>
	[DataContract]
	public class GuestRankInfo {
		/// <summary>
		/// Идентификатор ранга.
		/// </summary>
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		/// <summary>
		/// Имя ранга.
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }
	}
}
