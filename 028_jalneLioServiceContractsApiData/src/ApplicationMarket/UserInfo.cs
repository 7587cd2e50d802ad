using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.ApplicationMarket {
	[DataContract]
	public class UserInfo {
		[DataMember( Name = "id", IsRequired = true )]
		public Guid Id { get; set; }
		/// <summary>
		/// PersonName travels as "name". Renaming the property is harmless, but changing Name
		/// breaks readers.
		/// </summary>
		[DataMember( Name = "name" )]
		public string PersonName { get; set; }
		[DataMember( Name = "userName", IsRequired = true )]
		public string UserName { get; set; }
		[DataMember( Name = "cultureName" )]
		public string CultureName { get; set; }
		/// <summary>
		/// TimeZoneId is a required string. CultureName is optional and may be null.
		/// </summary>
		[DataMember( Name = "timeZoneId", IsRequired = true )]
		public string TimeZoneId { get; set; }
		/// <summary>
		/// Организации в которой находится пользователь.
		/// Может быть не заполнена в административной части,
		/// в которой таких организаций может быть множество (без явного списка).
		/// </summary>
		[DataMember( Name = "availableOrganizations", IsRequired = true )]
		public Organization.OrganizationInfo[] AvailableOrganizations { get; set; }
	}
}
