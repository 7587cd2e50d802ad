/*
 * Wraps the guest categories array returned for a categories request; a null array throws at
 * construction, but an empty one is accepted.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class GetCategoriesResponse {
		public GetCategoriesResponse(GuestCategoryShortInfo[] guestCategories) {
			GuestCategories = guestCategories ?? throw new ArgumentNullException(nameof(guestCategories));
		}

		[DataMember(Name = "guestCategories")]
		public GuestCategoryShortInfo[] GuestCategories { get; private set; }
	}
}
