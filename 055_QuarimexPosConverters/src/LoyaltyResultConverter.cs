/*
 * Converts loyalty engine output into POS contract DTOs, plus one reverse mapping of combo groups.
 * The top-level ToDto gathers result-wide facts first, then converts each discount campaign. Each
 * campaign's mixed operation list is split by runtime type into separate arrays for discounts,
 * upsales, free products, combo specifications, assembled combos and discount codes. Smaller ToDto
 * overloads handle combo groups, size maps, free products and enum values. Unknown enum values
 * throw instead of falling back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Operations;
using DiscountMarketingCampaign = LoyaltyProgramEngine.Context.DiscountMarketingCampaign;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using ProgramType = Quarimex.Pos.Contracts.Data.ProgramType;

namespace Quarimex.Pos.Converters
{
	public static class LoyaltyResultConverter
	{
		/// <summary>
		/// Passes the same arguments straight to ToDto.
		/// </summary>
		public static Quarimex.Pos.Contracts.Data.LoyaltyResult ToDtoNullSafe(this LoyaltyProgramEngine.LoyaltyResult loyaltyResult, ICollection<Quarimex.Pos.Domain.BO.ComboCategory> comboCategories, Coupon[] activatedCoupons)
		{
			return loyaltyResult.ToDto(comboCategories, activatedCoupons);
		}

		public static Quarimex.Pos.Contracts.Data.LoyaltyResult ToDto(this LoyaltyProgramEngine.LoyaltyResult loyaltyResult, ICollection<Quarimex.Pos.Domain.BO.ComboCategory> comboCategories, Coupon[] activatedCoupons)
		{
			if (loyaltyResult == null)
				throw new ArgumentNullException(nameof(loyaltyResult));

			// Computed once for the whole result and passed to every campaign, so all program
			// results carry the same flag even when only one campaign produced the certificate
			// operation.
			bool needActivateCertificate = loyaltyResult.Operations.OfType<ActivateCertificateOperation>().Any();

			var loyaltyProgramResults = loyaltyResult.DiscountMarketingCampaigns.Select(program => program.ToDto(needActivateCertificate)).ToList();
			var freeProductCodes = loyaltyResult.Operations
				.OfType<OfferFreeProductOperation>()
				.SelectMany(o => o.FreeProductCodes)
				.ToArray();

			// ActivatedCoupon is the first coupon, or null when the array is null or empty, while
			// ActivatedCoupons keeps the array as given.
			var result = new Quarimex.Pos.Contracts.Data.LoyaltyResult
			{
				ProgramResults = loyaltyProgramResults.ToArray(),
				AvailableFreeProductCodes = freeProductCodes,
				
				ComboCategories = comboCategories.Select(c => c.ToDto()).ToArray(),
				
				ActivatedCoupon = activatedCoupons != null ? activatedCoupons.FirstOrDefault() : null,
				ActivatedCoupons = activatedCoupons
			};

			return result;
		}

		/// <summary>
		/// Each typed array is built by filtering the same Operations list with OfType, so
		/// operations of other types are dropped. The constructor arguments are positional, so
		/// their order must match LoyaltyProgramResult's constructor.
		/// </summary>
		public static LoyaltyProgramResult ToDto(this DiscountMarketingCampaign marketingCampaign, bool needActivateCertificate)
		{
			if (marketingCampaign == null)
				throw new ArgumentNullException(nameof(marketingCampaign));

			var result = new LoyaltyProgramResult
			(
				marketingCampaign.Id,
				marketingCampaign.Name,
				marketingCampaign.Operations
					.OfType<AbstractBaseDiscountOperation>()
					.Select(op =>
					{
						// The cast yields null for plain base discounts, so OrderItemId and Amount
						// stay null on those and are set only for per-product discounts.
						AbstractProductDiscountOperation productDiscountOperation = op as AbstractProductDiscountOperation;

						return new LoyaltyOperation
						{
							Code = op.Code,
							OrderItemId = productDiscountOperation?.OrderItemId,
							DiscountSum = op.DiscountSum,
							Comment = op.Comment,
							Amount = productDiscountOperation?.Amount
						};
					})
					.ToArray(),
				marketingCampaign.Operations
					.OfType<UpsaleOperation>()
					.Select(op => new Upsale(op.ActionId, op.SuggestionText, op.ProductCodes))
					.ToArray(),
				marketingCampaign.Operations
					.OfType<OfferFreeProductOperation>()
					.Select(op => new FreeProductsGroup
					{
						DescriptionForUser = op.Name,
						ProductCodes = op.FreeProductCodes,
						Products = op.FreeProducts.Select(ToDto).ToArray(),
						SourceActionId = op.ActionId
					})
					.ToArray(),
				marketingCampaign.Operations
					.OfType<ComboAvailableOperation>()
					.Select(op => new ComboSpecification
					{
						SourceActionId = op.ActionId,
						Name = op.Name,
						CategoryId = op.Category,
						PriceModificationType = op.PriceModificationType.ToDto(),
						PriceModification = op.Price,
						Code = op.ExternalCode,
						Groups = op.Groups.Select(ToDto).ToArray(),
						ComboSizes = op.ComboSizes,
						ProgramId = marketingCampaign.Id,
						KitchenTag = op.KitchenTag,
						SortOrder = op.SortOrder
					})
					.ToArray(),
				marketingCampaign.Operations
					.OfType<AssembleComboOperation>()
					.Select(op => new AvailableCombo
					{
						OrderItemIds = op.Groups.ToDictionary(kv => kv.Key.Id, kv => kv.Value),
						SpecificationId = op.ActionId,
						ComboSize = op.Size,
						Code = op.ExternalCode,
						KitchenTag = op.KitchenTag,
						SortOrder = op.SortOrder
					})
					.ToArray(),
				marketingCampaign.ManualConditions.Select(mc => new ManualCondition
				{
					Id = mc.Id,
					Name = mc.Name,
					IsActivated = mc.IsActivated,
					IsDynamicDiscount = mc.IsDynamicDiscount,
					IsApplicableOnCashierScreen = mc.IsApplicableOnCashierScreen
				}).ToArray(),
				marketingCampaign.Operations
					.OfType<DiscountByCodeOperation>()
					.Select(op => op.DiscountCode)
					.ToArray(),
				needActivateCertificate);

			return result;
		}

		/// <summary>
		/// Renames IsOptionalGroup to SkipStep and flattens each product. FromDto reverses this
		/// mapping.
		/// </summary>
		public static ComboSpecification.ComboGroup ToDto(this IComboGroup cg)
		{
			var result = new ComboSpecification.ComboGroup
			{
				Id = cg.Id,
				Name = cg.Name,
				AvailableInSizes = cg.AvailableInSizes,
				SkipStep = cg.IsOptionalGroup,
				Products = cg.Products
					.Select(p =>
					{
						var item = new ComboSpecification.ComboProduct
						{
							Code = p.Mask,
							PriceModificationAmount = p.PriceModificationAmount.GetValueOrDefault(),
							Size = p.Size
						};
						// The semicolon list is split, empty entries are removed and each code is
						// trimmed; for example "A; B;;" gives ["A","B"], and a null string gives
						// an empty array.
						item.ForbiddenModifiersCodes = (p.ForbiddenModifiers ?? "").Split(SemicolonSeparator, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
						// A null SizeMap stays null instead of becoming an empty array.
						item.SizeMap = p.SizeMap?.Select(m => m.ToDto()).ToArray();
						item.Position = p.Position;

						return item;
					})
					.ToArray()
			};

			return result;
		}

		private static ComboSpecification.ComboSizeMapItem ToDto(this LoyaltyProgramEngine.Actions.ComboSizeMapItem item)
		{
			return new ComboSpecification.ComboSizeMapItem
			{
				ComboSize = item.ComboSize,
				ProductSize = item.ProductSize,
				Price = item.Price,
				PriceCategory = item.PriceCategoryId
			};
		}

		public static Quarimex.Pos.Contracts.Data.CalculateComboPriceResult ToDto(this LoyaltyProgramEngine.Operations.CalculateComboPriceResult r)
		{
			return new Quarimex.Pos.Contracts.Data.CalculateComboPriceResult(r.Price, r.IncorrectlyFilledGroups);
		}

		public static Quarimex.Pos.Contracts.Data.ComboCategory ToDto(this Quarimex.Pos.Domain.BO.ComboCategory category)
		{
			return new Quarimex.Pos.Contracts.Data.ComboCategory { Id = category.Id, Name = category.Name };
		}

		public static LoyaltyProgramEngine.Actions.ComboGroup FromDto(this ComboSpecification.ComboGroup cg)
		{
			var result = new LoyaltyProgramEngine.Actions.ComboGroup()
			{
				Id = cg.Id,
				Name = cg.Name,
				AvailableInSizes = cg.AvailableInSizes,
				IsOptionalGroup = cg.SkipStep,
				Products = cg.Products.Select(cp => new LoyaltyProgramEngine.Actions.ComboProduct
				{
					Mask = cp.Code,
					PriceModificationAmount = cp.PriceModificationAmount,
					ForbiddenModifiers = string.Join(";", cp.ForbiddenModifiersCodes),
					Size = cp.Size,
					Type = ComboProductType.Category,
					Position = cp.Position
				})
			};

			return result;
		}
	
		/// <summary>
		/// Maps enum members by name. A value with no case, including a new engine member, throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static ComboSpecification.ComboPriceModificationType ToDto(this LoyaltyProgramEngine.Actions.ComboPriceModificationType source)
		{
			switch (source)
			{
				case LoyaltyProgramEngine.Actions.ComboPriceModificationType.FixedPrice:
					return ComboSpecification.ComboPriceModificationType.FixedPrice;
				case LoyaltyProgramEngine.Actions.ComboPriceModificationType.FixedPositionPrice:
					return ComboSpecification.ComboPriceModificationType.FixedPositionPrice;
				case LoyaltyProgramEngine.Actions.ComboPriceModificationType.CheapestProductDiscountPercent:
					return ComboSpecification.ComboPriceModificationType.CheapestProductDiscountPercent;
				case LoyaltyProgramEngine.Actions.ComboPriceModificationType.MostExpensiveProductDiscountPercent:
					return ComboSpecification.ComboPriceModificationType.MostExpensiveProductDiscountPercent;
				case LoyaltyProgramEngine.Actions.ComboPriceModificationType.DiscountPercent:
					return ComboSpecification.ComboPriceModificationType.DiscountPercent;
				case LoyaltyProgramEngine.Actions.ComboPriceModificationType.FixedCustomPositionPrice:
					// The same member on both sides.
					return ComboSpecification.ComboPriceModificationType.FixedCustomPositionPrice;
				default:
					throw new ArgumentOutOfRangeException(nameof(source), source, "unknown ComboPriceModificationType");
			}
		}

		/// <summary>
		/// Shared by the forbidden-modifier split so a new array is not allocated for each product.
		/// </summary>
		static readonly char[] SemicolonSeparator = { ';' };

		/// <summary>
		/// Maps each member to the contract member of the same name. Any other value throws.
		/// </summary>
		public static ProgramType ToDto(this jalneLio.Common.Enums.ProgramType programType)
		{
			switch (programType)
			{
				case jalneLio.Common.Enums.ProgramType.Discount:
					return ProgramType.Discount;
				case jalneLio.Common.Enums.ProgramType.Bonus:
					return ProgramType.Bonus;
				case jalneLio.Common.Enums.ProgramType.Money:
					return ProgramType.Money;
				case jalneLio.Common.Enums.ProgramType.Product:
					return ProgramType.Product;
				case jalneLio.Common.Enums.ProgramType.Certificate:
					return ProgramType.Certificate;
				default:
					throw new ArgumentOutOfRangeException(nameof(programType), programType, null);
			}
		}

		/// <summary>
		/// Used through the method group in FreeProductsGroup.Products to copy the code and sizes
		/// of each free item.
		/// </summary>
		private static FreeProduct ToDto(this LoyaltyProgramEngine.Actions.PresentItem product)
		{
			return new FreeProduct
			{
				Code = product.Code,
				Sizes = product.Sizes
			};
		}
	}
}
