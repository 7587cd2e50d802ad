/*
 * Published products hierarchy holding groups, categories and products. The revision and upload
 * date are written as fixed placeholder strings taken from NomenclatureConstants.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductsHierarchyInfo
	{
		/// <summary>
		/// Reads always return the constant, and the empty setter throws away any incoming value,
		/// so a deserialized revision is not kept.
		/// </summary>
		[DataMember(Name = "revision", IsRequired = true)]
		public string RevisionPlaceholder
		{
			get { return NomenclatureConstants.RevisionPlaceholder; }
			private set { }
		}

		[DataMember(Name = "uploadDate", IsRequired = false)]
		public string UploadDatePlaceholder
		{
			get { return NomenclatureConstants.UploadDatePlaceholder; }
			private set { }
		}

		[DataMember(Name = "groups", IsRequired = false)]
		public List<ProductsGroupInfo> Groups { get; set; }

		[DataMember(Name = "productCategories", IsRequired = false)]
		public List<ProductCategoryInfo> ProductCategories { get; set; }

		[DataMember(Name = "products", IsRequired = false)]
		public List<ProductInfo> Products { get; set; }

		/// <summary>
		/// Starts each list empty, so callers can add entries straight away.
		/// </summary>
		public ProductsHierarchyInfo()
		{
			Groups = new List<ProductsGroupInfo>();
			Products = new List<ProductInfo>();
			ProductCategories = new List<ProductCategoryInfo>();
		}
	}
}
