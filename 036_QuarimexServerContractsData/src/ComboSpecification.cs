/*
 * Describes a combo: its source action, optional category, name, price modification kind and
 * value, optional validity window and active flag, and its groups of products. The nested
 * ComboGroup lists products and marks a main group. ComboProduct carries a code, a size, forbidden
 * modifier codes and a per-product price modification amount. The nested enum selects how
 * PriceModification is applied.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "comboSpecification")]
	public sealed class ComboSpecification
	{
		/// <summary>
		/// A public field rather than a property; the serializer handles both. Its values come from
		/// the nested enum below.
		/// </summary>
		[DataMember(Name = "priceModificationType", IsRequired = true)]
		public ComboPriceModificationType PriceModificationType;

		[DataMember(Name = "sourceActionId", IsRequired = true)]
		public Guid SourceActionId { get; set; }

		/// <summary>
		/// Nullable, so a combo can have no category.
		/// </summary>
		[DataMember(Name = "categoryId", IsRequired = false)]
		public Guid? CategoryId { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		[DataMember(Name = "priceModification", IsRequired = true)]
		public decimal PriceModification { get; set; }

		/// <summary>
		/// The start and expiration dates are optional, so either end of the validity window may be
		/// open.
		/// </summary>
		[DataMember(Name = "startDate", IsRequired = false)]
		public DateTime? StartDate { get; set; }

		[DataMember(Name = "expirationDate", IsRequired = false)]
		public DateTime? ExpirationDate { get; set; }

		/// <summary>
		/// Nullable, so a missing flag is told apart from false.
		/// </summary>
		[DataMember(Name = "isActive", IsRequired = false)]
		public bool? IsActive { get; set; }

		/// <summary>
		/// Required on the wire; each group lists the products that may fill it.
		/// </summary>
		[DataMember(Name = "groups", IsRequired = true)]
		public ComboGroup[] Groups { get; set; }

		[DataContract(Name = "comboGroup")]
		public class ComboGroup
		{
			[DataMember(Name = "id", IsRequired = true)]
			public Guid Id { get; set; }

			[DataMember(Name = "name", IsRequired = true)]
			public string Name { get; set; }

			[DataMember(Name = "products", IsRequired = true)]
			public ComboProduct[] Products { get; set; }

			/// <summary>
			/// Flags the main group among the combo's groups.
			/// </summary>
			[DataMember(Name = "isMainGroup", IsRequired = true)]
			public bool IsMainGroup { get; set; }
		}

		[DataContract(Name = "comboProduct")]
		public class ComboProduct
		{
			[DataMember(Name = "code", IsRequired = true)]
			public string Code { get; set; }

			[DataMember(Name = "size", IsRequired = true)]
			public string Size { get; set; }

			[DataMember(Name = "forbiddenModifiersCodes", IsRequired = true)]
			public string[] ForbiddenModifiersCodes { get; set; }

			/// <summary>
			/// Price modification amount for one product, separate from the combo-wide
			/// PriceModification.
			/// </summary>
			[DataMember(Name = "priceModificationAmount", IsRequired = true)]
			public decimal PriceModificationAmount { get; set; }
		}

		/// <summary>
		/// The explicit numbers keep each kind's value fixed if the members are reordered.
		/// </summary>
		[DataContract]
		public enum ComboPriceModificationType
		{
			FixedPrice = 0,
			FixedPositionPrice = 1,
			CheapestProductDiscountPercent = 2,
			MostExpensiveProductDiscountPercent = 3,
			DiscountPercent = 4,
		}
	}
}
