/*
 * One hierarchy change in an upload: a required type, plus optional levels, product bindings, and
 * lists of deleted level and product ids. Each list has a NotNull view that returns an empty
 * sequence in place of null, the same pattern NomenclatureUploadRequest uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductsHierarchyUpload
	{
		[DataMember(Name = "type", IsRequired = true)]
		public string Type { get; set; }

		[DataMember(Name = "levels", IsRequired = false)]
		public IList<HierarchyLevelUpload> Levels { get; set; }
		public IEnumerable<HierarchyLevelUpload> LevelsNotNull => Levels ?? Enumerable.Empty<HierarchyLevelUpload>();

		[DataMember(Name = "products", IsRequired = false)]
		public IList<ProductHierarchyBindingUpload> Products { get; set; }
		public IEnumerable<ProductHierarchyBindingUpload> ProductsNotNull => Products ?? Enumerable.Empty<ProductHierarchyBindingUpload>();

		/// <summary>
		/// Removals are given as bare ids, separately from the Levels and Products entries.
		/// </summary>
		[DataMember(Name = "deletedLevels", IsRequired = false)]
		public IList<Guid> DeletedLevels { get; set; }
		public IEnumerable<Guid> DeletedLevelsNotNull => DeletedLevels ?? Enumerable.Empty<Guid>();

		[DataMember(Name = "deletedProducts", IsRequired = false)]
		public IList<Guid> DeletedProducts { get; set; }
		public IEnumerable<Guid> DeletedProductsNotNull => DeletedProducts ?? Enumerable.Empty<Guid>();
	}
}
