/*
 * Scale change in an upload with a required id and name; an absent isDeleted key reads as false.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductScaleUpload
	{
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		[DataMember(Name = "isDeleted", IsRequired = false)]
		public bool IsDeleted { get; set; }
	}
}
