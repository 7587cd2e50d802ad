/*
 * Binds a product into a hierarchy level with its order, display text and SEO fields. Only the
 * product id is required; everything else is optional.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductHierarchyBindingUpload
	{
		/// <summary>
		/// Nullable, so an absent id or level id stays null rather than becoming Guid.Empty, and
		/// can be told apart from a real value.
		/// </summary>
		[DataMember(Name = "id", IsRequired = false)]
		public Guid? Id { get; set; }

		[DataMember(Name = "levelId", IsRequired = false)]
		public Guid? LevelId { get; set; }

		[DataMember(Name = "productId", IsRequired = true)]
		public Guid ProductId { get; set; }

		/// <summary>
		/// Not nullable: an absent order reads as 0, the same as an explicit 0.
		/// </summary>
		[DataMember(Name = "order", IsRequired = false)]
		public int Order { get; set; }

		[DataMember(Name = "additionalInfo", IsRequired = false)]
		public string AdditionalInfo { get; set; }

		[DataMember(Name = "name", IsRequired = false)]
		public string Name { get; set; }

		[DataMember(Name = "tags", IsRequired = false)]
		public string Tags { get; set; }

		[DataMember(Name = "description", IsRequired = false)]
		public string Description { get; set; }

		[DataMember(Name = "seoDescription", IsRequired = false)]
		public string SeoDescription { get; set; }

		[DataMember(Name = "seoText", IsRequired = false)]
		public string SeoText { get; set; }

		[DataMember(Name = "seoKeywords", IsRequired = false)]
		public string SeoKeywords { get; set; }

		[DataMember(Name = "seoTitle", IsRequired = false)]
		public string SeoTitle { get; set; }
	}
}
