/*
 * Product slot in a combo. It holds the product id, its size by name and optional id, the modifier
 * ids that may not be added, a price modification amount and a position.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class TranComboProduct
	{
		/// <summary>
		/// No argument is checked: a null forbiddenModifiers array or a null sizeName is stored as
		/// is, and the type allows a null sizeId.
		/// </summary>
		public TranComboProduct(
			Guid productId,
			string sizeName,
			Guid? sizeId,
			Guid[] forbiddenModifiers,
			decimal priceModificationAmount,
			int position)
		{
			ProductId = productId;
			SizeName = sizeName;
			SizeId = sizeId;
			ForbiddenModifiers = forbiddenModifiers;
			PriceModificationAmount = priceModificationAmount;
			Position = position;
		}

		[DataMember(Name = "productId")]
		public Guid ProductId { get; private set; }

		[DataMember(Name = "sizeName")]
		public string SizeName { get; private set; }

		[DataMember(Name = "sizeId")]
		public Guid? SizeId { get; private set; }

		[DataMember(Name = "forbiddenModifiers")]
		public Guid[] ForbiddenModifiers { get; private set; }

		[DataMember(Name = "priceModificationAmount")]
		public decimal PriceModificationAmount { get; private set; }

		[DataMember(Name = "position")]
		public int Position { get; private set; }
	}
}
