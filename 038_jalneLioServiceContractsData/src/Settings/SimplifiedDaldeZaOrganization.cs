using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings {
	/// <summary>
	/// Данные об организации в сетевой карте.
	/// </summary>
	[DataContract(Name = "SimplifiedDaldeZaOrganization", Namespace = "Brarovo.Card.Presentation.DTO")]
	public class SimplifiedDaldeZaOrganization {
		/// <summary>
		/// Идентификатор в daldeZa
		/// </summary>
		[DataMember]
		public Guid DaldeZaOrganizationId { get; set; }

		/// <summary>
		/// Название организации.
		/// </summary>
		[DataMember]
		public string OrganizationName { get; set; }

		/// <summary>
		/// Nullable because an organization may have no legal person; LegalPersonName is read
		/// together with this Id.
		/// </summary>
		[DataMember]
		public Guid? LegalPersonId { get; set; }
        
		[DataMember]
		public string LegalPersonName { get; set; }

		[DataMember]
		public string LogoImageUrl { get; set; }
	}
}
