/*
 * Translates the loyalty engine's calculation result into POS contract objects. ToDto scans the
 * result's operations: one certificate activation operation sets a flag shared by every program
 * result, and free product codes are flattened across all offers. Each discount campaign becomes a
 * program result by filtering its operations by type into discounts, upsales, free product groups,
 * combo specifications, assembled combos and discount codes. Combo groups convert both ways, with
 * forbidden modifiers kept as a semicolon-joined string on one side and an array on the other. The
 * enum switches throw on values they do not list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Contracts.Data;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Operations;
using Brarovo.Framework.Common;
using LoyaltyResult = Quarimex.Pos.Contracts.Data.LoyaltyResult;
using CalculateComboPriceResult = Quarimex.Pos.Contracts.Data.CalculateComboPriceResult;
using ProgramType = LoyaltyProgramEngine.Context.ProgramType;

namespace Quarimex.Pos.Converters
{
    public static class LoyaltyResultConverter
    {
        /// <summary>
        /// Use this where a missing engine result is a valid state; ToDto itself throws on null.
        /// </summary>
        public static LoyaltyResult ToDtoNullSafe(
            this LoyaltyProgramEngine.LoyaltyResult loyaltyResult,
            ICollection<Domain.BO.ComboCategory> comboCategories)
        {
            if (loyaltyResult == null)
            {
                return null;
            }

            return loyaltyResult.ToDto(comboCategories);
        }

        public static LoyaltyResult ToDto(
            this LoyaltyProgramEngine.LoyaltyResult loyaltyResult,
            ICollection<Domain.BO.ComboCategory> comboCategories)
        {
            if (loyaltyResult == null)
            {
                throw new ArgumentNullException("loyaltyResult");
            }

            // A single activation operation anywhere in the result marks every program result as
            // needing certificate activation, not only the campaign that produced it.
            bool needActivateCertificate = loyaltyResult.Operations.OfType<ActivateCertificateOperation>().Any();

            // Only discount marketing campaigns become program results.
            var programResults =
                loyaltyResult.DiscountMarketingCampaigns.Select(
                    program => program.ToDto(needActivateCertificate)).ToList();

            // Codes from all offers are concatenated without removing duplicates, so two offers
            // listing the same code both contribute it.
            var availableFreeProductCodes = loyaltyResult.Operations.OfType<OfferFreeProductOperation>().SelectMany(
                o => o.FreeProductCodes).ToArray();

            // comboCategories is enumerated without a null check, so callers must pass an empty
            // collection when there are no categories.
            var result = new LoyaltyResult
                         {
                             ProgramResults = programResults.ToArray(),
                             AvailableFreeProductCodes = availableFreeProductCodes,
                             ComboCategories =
                                 comboCategories.Select(c => c.ToDto())
                                 .ToArray(),
                         };

            return result;
        }

        /// <summary>
        /// The arguments are positional and must follow the constructor order: discounts, upsales,
        /// free product groups, combo specifications, available combos, manual conditions, discount
        /// codes, then the activation flag. Each list is built with an OfType filter, so an
        /// operation of any other type is left out.
        /// </summary>
        public static LoyaltyProgramResult ToDto(
            this DiscountMarketingCampaign marketingCampaign,
            bool needActivateCertificate)
        {
            if (marketingCampaign == null)
            {
                throw new ArgumentNullException("marketingCampaign");
            }

            var result = new LoyaltyProgramResult(
                marketingCampaign.Id,
                marketingCampaign.Name,
                marketingCampaign.Operations.OfType<AbstractBaseDiscountOperation>().Select(
                    op =>
                    {
                        // Only product-level discounts carry an order item and an amount; for any
                        // other discount the null-conditional leaves both null.
                        var productDiscountOperation = op as AbstractProductDiscountOperation;
                        // Code, discount sum and comment come from the base operation, so they are
                        // filled for every kind of discount.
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

                marketingCampaign.Operations.OfType<UpsaleOperation>().Select(
                    op => new Upsale(op.ActionId, op.SuggestionText, op.ProductCodes)).ToArray(),

                marketingCampaign.Operations.OfType<OfferFreeProductOperation>().Select(
                    op => new FreeProductsGroup
                          {
                              DescriptionForUser = op.Name,
                              ProductCodes = op.FreeProductCodes,
                              SourceActionId = op.ActionId,
                              Products = op.FreeProducts.Select(ToDto).ToArray()
                          })
                .ToArray(),

                marketingCampaign.Operations.OfType<ComboAvailableOperation>().Select(
                    op => new ComboSpecification
                          {
                              SourceActionId = op.ActionId,
                              Name = op.Name,
                              CategoryId = op.Category,
                              PriceModificationType = op.PriceModificationType.ToDto(),
                              PriceModification = op.Price,
                              Groups = op.Groups.Select(ToDto).ToArray()
                          })
                .ToArray(),

                marketingCampaign.Operations.OfType<AssembleComboOperation>().Select(
                    op => new AvailableCombo
                          {
                              OrderItemIds = op.Groups.ToDictionary(kv => kv.Key.Id, kv => kv.Value),
                              SpecificationId = op.ActionId
                          }).ToArray(),

                marketingCampaign.ManualConditions.Select(
                    mc => new ManualCondition
                          {
                              Id = mc.Id,
                              Name = mc.Name,
                              IsActivated = mc.IsActivated,
                              IsDynamicDiscount = mc.IsDynamicDiscount
                          }).ToArray(),

                marketingCampaign.Operations.OfType<DiscountByCodeOperation>().Select(
                    op => op.DiscountCode).ToArray(),

                needActivateCertificate);

            return result;
        }

        /// <summary>
        /// The mask becomes the product code and a missing price modification becomes zero.
        /// Forbidden modifiers are split on semicolons, with empty entries dropped and the rest
        /// trimmed, so "A; B;;" yields A and B and a null string yields an empty array.
        /// </summary>
        public static ComboSpecification.ComboGroup ToDto(this ComboGroup cg)
        {
            var result = new ComboSpecification.ComboGroup
                         {
                             Id = cg.Id,
                             Name = cg.Name,
                             Products = cg.Products.Select(
                                 p => new ComboSpecification.ComboProduct
                                      {
                                          Code = p.Mask,
                                          PriceModificationAmount = p.PriceModificationAmount ?? 0m,
                                          Size = p.Size,
                                          ForbiddenModifiersCodes = (p.ForbiddenModifiers ?? "").Split(
                                              new[] {';'}, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray()

                                      }).ToArray()
                         };
            return result;
        }

        /// <summary>
        /// Carries the computed price and the groups reported as incorrectly filled across
        /// unchanged.
        /// </summary>
        public static CalculateComboPriceResult ToDto(this LoyaltyProgramEngine.Operations.CalculateComboPriceResult r)
        {
            return new CalculateComboPriceResult(r.Price, r.IncorrectlyFilledGroups);
        }

        /// <summary>
        /// Copies only the id and name; it is applied to every category passed to the result
        /// conversion.
        /// </summary>
        public static ComboCategory ToDto(this Domain.BO.ComboCategory category)
        {
            return new ComboCategory { Id = category.Id, Name = category.Name };
        }

        /// <summary>
        /// Reverses the group conversion: every product's type is reset to Product, the code
        /// becomes the mask, and modifier codes are joined with semicolons so ToDto can split them
        /// again. After ToDto and then FromDto, a missing price amount comes back as zero and
        /// modifier strings come back trimmed.
        /// </summary>
        public static ComboGroup FromDto(this ComboSpecification.ComboGroup cg)
        {
            ComboGroup result = new ComboGroup { Id = cg.Id, Name = cg.Name };

            result.Products.Set(
                cg.Products.Select(
                    cp => new ComboProduct
                    {
                        Type = ComboProductType.Product,
                        Mask = cp.Code,
                        PriceModificationAmount = cp.PriceModificationAmount,
                        ForbiddenModifiers = string.Join(";", cp.ForbiddenModifiersCodes),
                        Size = cp.Size
                    }));

            return result;
        }

        public static ComboSpecification.ComboPriceModificationType ToDto(
            this ComboPriceModificationType source)
        {
            // Each member maps to the contract member with the same name; an unlisted value throws
            // ArgumentOutOfRangeException carrying that value.
            switch (source)
            {
                case ComboPriceModificationType.Absolute:
                    return ComboSpecification.ComboPriceModificationType.Absolute;
                case ComboPriceModificationType.Percent:
                    return ComboSpecification.ComboPriceModificationType.Percent;
                case ComboPriceModificationType.Increase:
                    return ComboSpecification.ComboPriceModificationType.Increase;
                case ComboPriceModificationType.Decrease:
                    return ComboSpecification.ComboPriceModificationType.Decrease;
                case ComboPriceModificationType.NewPrice:
                    return ComboSpecification.ComboPriceModificationType.NewPrice;
                default:
                    throw new ArgumentOutOfRangeException("source", source, "unknown ComboPriceModificationType");
            }
        }

        public static Contracts.Data.ProgramType ToDto(this ProgramType programType)
        {
            // Five program types map by name; any other value throws, so a new engine program type
            // needs a case here before it can be converted.
            switch (programType)
            {
                case ProgramType.DiscountMarketingCampaign:
                    return Contracts.Data.ProgramType.DiscountMarketingCampaign;
                case ProgramType.CustomerTagMarketingCampaign:
                    return Contracts.Data.ProgramType.CustomerTagMarketingCampaign;
                case ProgramType.Loyalty:
                    return Contracts.Data.ProgramType.Loyalty;
                case ProgramType.CustomerWallet:
                    return Contracts.Data.ProgramType.CustomerWallet;
                case ProgramType.CoalitionLoyalty:
                    return Contracts.Data.ProgramType.CoalitionLoyalty;
                default:
                    throw new ArgumentOutOfRangeException("programType", programType, null);
            }
        }

        /// <summary>
        /// A private helper used as a method group in the free product mapping; it copies each
        /// item's code and sizes.
        /// </summary>
        private static FreeProduct ToDto(this PresentItem product)
        {
            return new FreeProduct { Code = product.Code, Sizes = product.Sizes };
        }
    }
}
