/*
 * Describes a combo offer as a data contract: a name, an optional category, a pricing rule with
 * its amount, and a list of groups that each hold product rules. The full constructor builds the
 * object from already loaded values and derives the tip flag from whether a suggestion count was
 * given. It also guarantees at least one group holding one product slot. The nested types are the
 * group, the product rule and two enums naming the pricing and product-match kinds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.Nomenclature;
using jalneLio.Service.Contracts.Properties;
using Brarovo.Framework.Common;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class ComboSettings
	{
		public ComboSettings()
		{
			LackingGroupsToSuggest = null;
		}

		/// <summary>
		/// IsShowTipDependsFromNotMainGroup is not taken as a parameter and is set from
		/// lackingGroupsToSuggest instead. For example, 2 makes it true and null makes it false.
		/// Groups is filled from groups through the Set extension.
		/// </summary>
		public ComboSettings(string name, ComboPriceModificationType priceType, decimal price, IEnumerable<ComboGroup> groups, int? lackingGroupsToSuggest, Guid? categoryId, bool includeModifiers)
		{
			Name = name;
			PriceModificationType = priceType;
			PriceModificationQuantity = price;
			LackingGroupsToSuggest = lackingGroupsToSuggest;
			IsShowTipDependsFromNotMainGroup = LackingGroupsToSuggest.HasValue;
			CategoryId = categoryId;
			IncludeModifiers = includeModifiers;
			Groups.Set(groups);

			// With no groups supplied, a default group is added with one default product, whose
			// Type is Product. Code that reads Groups[0].Products[0] can therefore rely on it
			// existing after this constructor runs.
			if (Groups.Count == 0)
			{
				Groups.Add(new ComboGroup());
				Groups[0].Products.Add(new ComboProduct());
			}
		}

		[DataMember(IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		public Guid? CategoryId { get; set; }

		[DataMember(IsRequired = true)]
		public int? LackingGroupsToSuggest { get; set; }

		[DataMember(IsRequired = true)]
		public decimal PriceModificationQuantity { get; set; }

		[DataMember (IsRequired = true)]
		public bool IsShowTipDependsFromNotMainGroup { get; set; }

		/// <summary>
		/// The setter is private, so callers change the groups through the list itself and cannot
		/// replace it.
		/// </summary>
		[DataMember (IsRequired = true)]
		public List<ComboGroup> Groups { get; private set; } = new List<ComboGroup>();

		[DataMember (IsRequired = true)]
		public bool IncludeModifiers { get; set; }

		/// <summary>
		/// Each value carries EnumMember, so every listed pricing kind can travel through the data
		/// contract.
		/// </summary>
		[DataContract]
		public enum ComboPriceModificationType
		{
			[EnumMember]
			FixedPrice = 0,

			[EnumMember]
			FixedPositionPrice = 1,

			[EnumMember]
			CheapestProductDiscountPercent = 2,

			[EnumMember]
			MostExpensiveProductDiscountPercent = 3,
			[EnumMember]
			DiscountPercent = 4
		}

		/// <summary>
		/// This is the only member of the outer class marked optional. When it is absent from
		/// incoming data, it keeps the default FixedPrice.
		/// </summary>
		[DataMember(IsRequired = false)]
		public ComboPriceModificationType PriceModificationType { get; set; }

		public override string ToString()
		{
			return "Name:" + Name;
		}

		[DataContract]
		public class ComboGroup
		{
			/// <summary>
			/// Products exposes this list read-only, so the group always keeps the same list
			/// instance.
			/// </summary>
			private readonly List<ComboProduct> products = new List<ComboProduct>();

			public ComboGroup()
			{
				Id = Guid.NewGuid();
				Name = Resources.ComboSettings_NewGroup;
			}

			public ComboGroup(Guid id, string name, bool isMainGroup, IEnumerable<ComboProduct> products)
			{
				// An empty id is replaced with a fresh one. Guid.Empty becomes a new Guid, and any
				// other id is kept.
				Id = id != Guid.Empty ? id : Guid.NewGuid();
				Name = name;
				IsMainGroup = isMainGroup;
				Products.Set(products);
			}

			[DataMember(IsRequired = true)]
			public Guid Id { get; set; }

			[DataMember(IsRequired = true)]
			public string Name { get; set; }

			[DataMember(IsRequired = true)]
			public List<ComboProduct> Products
			{
				get { return products; }
			}

			[DataMember(IsRequired = true)]
			public bool IsMainGroup { get; set; }
		}

		/// <summary>
		/// Lists the kinds a product rule can match, including the Except variants.
		/// </summary>
		[DataContract]
		public enum ComboProductType
		{
			[EnumMember]
			Category = 0,
			[EnumMember]
			Group = 1,
			[EnumMember]
			Product = 2,
			[EnumMember]
			ExceptCategory = 3,
			[EnumMember]
			ExceptGroup = 4,
			[EnumMember]
			ExceptProduct = 5,
		}

		[DataContract]
		public class ComboProduct
		{
			public ComboProduct()
			{
				// A new rule matches a single product unless Type is changed.
				Type = ComboProductType.Product;
			}


			[DataMember(IsRequired = true)]
			public ComboProductType Type { get; set; }

			[DataMember(IsRequired = true)]
			public string Mask { get; set; }

			[DataMember(IsRequired = true)]
			public string Size { get; set; }

			[DataMember(IsRequired = true)]
			public string ForbiddenModifiers { get; set; }

			[DataMember(IsRequired = true)]
			public decimal? PriceModificationAmount { get; set; }

			[DataMember(IsRequired = true)]
			public string ProductName { get; set; }

			[DataMember(IsRequired = true)]
			public string ForbiddenModifiersName { get; set; }

			/// <summary>
			/// Has no DataMember attribute, so it is not serialized and is lost on the other side
			/// of the wire.
			/// </summary>
			public NomenclatureWarningType WarningType { get; set; }
		}
	}
}
