/*
 * Lists the guest ids whose categories are requested.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customers {
	[DataContract]
	public class CategoriesRequest {
		private CategoriesRequest() { }

		/// <summary>
		/// With no ids, params yields an empty array; an explicit null is stored as null.
		/// </summary>
		public CategoriesRequest(params Guid[] guestIds) {
			GuestIds = guestIds;
		}

		/// <summary>
		/// Массив идентификаторов гостей
		/// </summary>
		[DataMember(Name = "guestIds", IsRequired = true)]
		public Guid[] GuestIds { get; set; }
	}
}
