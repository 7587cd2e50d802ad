/*
 * One image upload with its id, CRM id and image data, optionally linked to an entity. The raw
 * entityType string is what gets serialized; EntityType turns it into an enum on each read.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class SingleImageUpload
	{
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "entityId", IsRequired = false)]
		public Guid? EntityId { get; set; }

		[DataMember(Name = "entityType", IsRequired = false)]
		public string entityType { get; private set; }
		public NomenclatureImageType? EntityType {
			get {
				if (entityType == null) {
					return null;
				}

				// The match ignores case, so "product_level" maps to ProductLevel. A null string
				// gives null, and any other text throws NotSupportedException on every read.
				switch(entityType.ToUpper()) {
					case "PRODUCT":
						return NomenclatureImageType.Product;
					case "PRODUCT_LEVEL":
						return NomenclatureImageType.ProductLevel;
					case "PRODUCTS_GROUP":
						return NomenclatureImageType.ProductsGroup;
					default:
						throw new NotSupportedException($"Upload entity type {entityType}");
				}
			}
		}

		[DataMember(Name = "crmId", IsRequired = true)]
		public string CrmId { get; set; }

		[DataMember(Name = "image", IsRequired = true)]
		public string Image { get; set; }
	}
}
