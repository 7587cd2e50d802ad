/*
 * Delivery address contract made of plain strings plus an optional region GUID, with private
 * setters so values come from the constructor or deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class DeliveryAddress
	{
		/// <summary>
		/// Parameter order differs from property order and most parameters are strings, so swapping
		/// two positional arguments still compiles and stores values in the wrong parts; naming
		/// arguments avoids this.
		/// </summary>
		public DeliveryAddress(
			string comment,
			string apartment,
			string city,
			string doorphone,
			string entrance,
			string floor,
			string home,
			string housing,
			Guid? regionId,
			string street)
		{
			Comment = comment;
			Apartment = apartment;
			City = city;
			Doorphone = doorphone;
			Entrance = entrance;
			Floor = floor;
			Home = home;
			Housing = housing;
			RegionId = regionId;
			Street = street;
		}

		/// <summary>
		/// No address part is required, so a payload may carry only some of them and the missing
		/// strings stay null.
		/// </summary>
		[DataMember(Name = "city", IsRequired = false)]
		public string City { get; private set; }

		[DataMember(Name = "street", IsRequired = false)]
		public string Street { get; private set; }

		[DataMember(Name = "home", IsRequired = false)]
		public string Home { get; private set; }

		[DataMember(Name = "housing")]
		public string Housing { get; private set; }

		[DataMember(Name = "apartment")]
		public string Apartment { get; private set; }

		[DataMember(Name = "entrance")]
		public string Entrance { get; private set; }

		[DataMember(Name = "floor")]
		public string Floor { get; private set; }

		[DataMember(Name = "doorphone")]
		public string Doorphone { get; private set; }

		[DataMember(Name = "comment")]
		public string Comment { get; private set; }

		/// <summary>
		/// Nullable, so an address without a region is null rather than Guid.Empty.
		/// </summary>
		[DataMember(Name = "regionId")]
		public Guid? RegionId { get; private set; }
	}
}
