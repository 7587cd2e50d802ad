/*
 * Stored form of a ProductInfo that copies its tree placement and warning type. The three tree
 * members use EmitDefaultValue false, so a null parent group, an order of 0 and a menu flag of
 * false are all left out when written.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductInfoStored : AbstractProductInfoStored
	{
		[DataMember(Name = "warningType", IsRequired = false)]
		public NomenclatureWarningType WarningType { get; set; }

		/// <summary>
		/// Copies the tree fields and the warning type itself; the base constructor takes the rest.
		/// </summary>
		public ProductInfoStored(ProductInfo source) : base(source)
		{
			// source is dereferenced here, so it must not be null.
			ParentGroup = source.ParentGroup;
			Order = source.Order;
			IsIncludedInMenu = source.IsIncludedInMenu;
			WarningType = source.WarningType;
		}

		[DataMember(Name = "parentGroup", EmitDefaultValue = false)]
		public Guid? ParentGroup { get; set; }

		[DataMember(Name = "order", EmitDefaultValue = false)]
		public int Order { get; set; }

		[DataMember(Name = "isIncludedInMenu", EmitDefaultValue = false)]
		public bool IsIncludedInMenu { get; set; }
	}
}
