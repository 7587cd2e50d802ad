using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Категория гостей.
	/// </summary>
	[DataContract]
	public class GuestCategoryInfo {
		/// <summary>
		/// Id is optional and last, so a category can be built before it has an identifier; a null
		/// id is left out of the required checks.
		/// </summary>
		public GuestCategoryInfo(string name, bool isActive, bool isDefaultForNewGuests, Guid? id = null) {
			Id = id;
			Name = name;
			IsActive = isActive;
			IsDefaultForNewGuests = isDefaultForNewGuests;
		}

		/// <summary>
		/// Идентификатор категории
		/// </summary>
		[DataMember(Name = "id", IsRequired = false)]
		public Guid? Id { get; set; }

		/// <summary>
		/// Название категории.
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// Категория удалена / активна.
		/// </summary>
		[DataMember(Name = "isActive", IsRequired = true)]
		public bool IsActive { get; set; }

		/// <summary>
		/// Флаг, указывающий, автоматически ли добавлять гостя в эту категорию при добавлении гостя.
		/// </summary>
		[DataMember(Name = "isDefaultForNewGuests", IsRequired = true)]
		public bool IsDefaultForNewGuests { get; set; }
	}
}
