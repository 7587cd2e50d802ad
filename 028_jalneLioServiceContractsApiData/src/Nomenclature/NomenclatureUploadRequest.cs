/*
 * Replication request carrying a batch of nomenclature changes: products, groups, product
 * hierarchies, categories, scales and sizes, each list optional. Every list has a matching NotNull
 * view that returns an empty sequence in place of null. ToString and IsEmpty read only those
 * views, so they work even when keys are missing from the payload. IsEmpty reports whether none of
 * the six lists has an element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class NomenclatureUploadRequest : ReplicationRequest
	{
		[DataMember(Name = "products", IsRequired = false)]
		public IList<ProductUpload> Products { get; set; }
		/// <summary>
		/// Enumerate this instead of Products: a missing "products" key yields an empty sequence
		/// here, never null.
		/// </summary>
		public IEnumerable<ProductUpload> ProductsNotNull => Products ?? Enumerable.Empty<ProductUpload>();

		[DataMember(Name = "groups", IsRequired = false)]
		public IList<ProductsGroupUpload> Groups { get; set; }
		public IEnumerable<ProductsGroupUpload> GroupsNotNull => Groups ?? Enumerable.Empty<ProductsGroupUpload>();

		[DataMember(Name = "productHierarchies", IsRequired = false)]
		public IList<ProductsHierarchyUpload> ProductHierarchies { get; set; }
		public IEnumerable<ProductsHierarchyUpload> ProductHierarchiesNotNull => ProductHierarchies ?? Enumerable.Empty<ProductsHierarchyUpload>();

		[DataMember(Name = "productCategories", IsRequired = false)]
		public IList<ProductCategoryUpload> ProductsCategories { get; set; }
		public IEnumerable<ProductCategoryUpload> ProductsCategoriesNotNull => ProductsCategories ?? Enumerable.Empty<ProductCategoryUpload>();

		[DataMember(Name = "productScales", IsRequired = false)]
		public IList<ProductScaleUpload> ProductsScales { get; set; }
		public IEnumerable<ProductScaleUpload> ProductsScalesNotNull => ProductsScales ?? Enumerable.Empty<ProductScaleUpload>();

		[DataMember(Name = "productSizes", IsRequired = false)]
		public IList<ProductSizeUpload> ProductsSizes { get; set; }
		public IEnumerable<ProductSizeUpload> ProductsSizesNotNull => ProductsSizes ?? Enumerable.Empty<ProductSizeUpload>();

		/// <summary>
		/// Appends six counts to the base text. For example, with Products null and two groups, it
		/// shows "Products:0 Groups:2" followed by zero for each remaining list.
		/// </summary>
		public override string ToString()
		{
			return $"{base.ToString()} Products:{ProductsNotNull.Count()} Groups:{GroupsNotNull.Count()} " +
				$"ProductHierarchies:{ProductHierarchiesNotNull.Count()} ProductsCategories:{ProductsCategoriesNotNull.Count()} " +
				$"ProductScales:{ProductsScalesNotNull.Count()} ProductSizes:{ProductsSizesNotNull.Count()}";
		}

		/// <summary>
		/// True only when all six lists are null or empty. A single item in any one of them, even
		/// one size marked as deleted, makes it false.
		/// </summary>
		public bool IsEmpty()
		{
			return !ProductsNotNull.Any() &&
				!GroupsNotNull.Any() &&
				!ProductHierarchiesNotNull.Any() &&
				!ProductsCategoriesNotNull.Any() &&
				!ProductsScalesNotNull.Any() &&
				!ProductsSizesNotNull.Any();
		}
	}
}
