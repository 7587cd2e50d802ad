/*
 * Size change in an upload: the id, name and owning scale id are required, while isDeleted may be
 * missing and then reads as false.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductSizeUpload
	{
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		[DataMember(Name = "isDeleted", IsRequired = false)]
		public bool IsDeleted { get; set; }

		[DataMember(Name = "productScaleId", IsRequired = true)]
		public Guid ProductScaleId { get; set; }
	}
}
