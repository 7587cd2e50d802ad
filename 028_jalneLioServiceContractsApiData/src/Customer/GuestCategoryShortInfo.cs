/*
 * Read-only category entry whose Guid id is mandatory, unlike GuestCategoryInfo where the id is
 * optional; values are set through the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class GuestCategoryShortInfo {
		public GuestCategoryShortInfo(Guid id, string name, bool isActive, bool isDefaultForNewGuests) {
			Id = id;
			// A null name throws ArgumentNullException; the two flags are stored as given.
			Name = name ?? throw new ArgumentNullException(nameof(name));
			IsActive = isActive;
			IsDefaultForNewGuests = isDefaultForNewGuests;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; private set; }

		[DataMember(Name = "name")]
		public string Name { get; private set; }

		[DataMember(Name = "isActive")]
		public bool IsActive { get; private set; }

		[DataMember(Name = "isDefaultForNewGuests")]
		public bool IsDefaultForNewGuests { get; private set; }
	}
}
