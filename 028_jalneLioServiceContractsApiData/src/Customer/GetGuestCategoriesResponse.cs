/*
 * Same shape as GetCategoriesResponse: one guestCategories array member, set once through the
 * constructor, which throws ArgumentNullException for null.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class GetGuestCategoriesResponse
	{
		public GetGuestCategoriesResponse(GuestCategoryShortInfo[] guestCategories)
		{
			GuestCategories = guestCategories ?? throw new ArgumentNullException(nameof(guestCategories));
		}

		[DataMember(Name = "guestCategories")]
		public GuestCategoryShortInfo[] GuestCategories { get; private set; }
	}
}
