/*
 * Defines the shared logic for combo actions in the loyalty engine. Settings arrive as a JSON
 * string, are normalized, and then drive two paths. For an order-level context, the action
 * announces the combo as available and tries to assemble combos, once per size, from order items
 * not yet in a combo. For an item-level context, it prices the items already assigned to this
 * combo: a price calculator, chosen by the price modification type, computes new prices, and these
 * are turned into per-item discount operations. The availability operation and the calculator are
 * cached, and both caches are cleared whenever the settings are updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.Calculator;
using LoyaltyProgramEngine.Actions.ExternalCombo;
using LoyaltyProgramEngine.Actions.OrderUnit;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;
using Newtonsoft.Json;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Actions
{
    public abstract class BaseComboAction<T> : BaseAction<T>, IComboAction where T : class, IComboActionSettings, IActionConditionSettings, new()
    {
        /// <summary>
        /// Built lazily by CreateComboAvailableOperation and reset to null on every settings
        /// update, so the next call rebuilds it from the current settings.
        /// </summary>
        private ComboAvailableOperation comboAvailableOperation;
        /// <summary>
        /// Built by the private GetPriceCalculator using the denomination values of its first call;
        /// later calls reuse it, whatever values they pass, until Settings_SettingsUpdated clears
        /// it.
        /// </summary>
        private IComboPriceCalculator priceCalculator;

        public T ComboSettings => InternalSettings.CurrentSettings;
        public IComboActionSettings Settings => ComboSettings;

        public bool ChangesOrderSum => true;

        public Guid? CategoryId => InternalSettings.CurrentSettings.CategoryId;
        public string Name => InternalSettings.CurrentSettings.Name;
        public override bool SupportsSplitBill => true;

        protected BaseComboAction()
        {
            // This subscription is what keeps both caches consistent with the current settings.
            InternalSettings.SettingsUpdated += Settings_SettingsUpdated;
        }

        protected override T SetSettings(Dictionary<string, string> values)
        {
            // The whole model is a JSON string under the key "ComboModel"; if the key is absent,
            // the dictionary indexer throws KeyNotFoundException.
            var settingsModel = JsonConvert.DeserializeObject<ComboActionSettings>(values["ComboModel"]);

            // An empty Guid means "no category", so it is normalized to null.
            if (settingsModel.CategoryId == Guid.Empty)
            {
                settingsModel.CategoryId = null;
            }

            // Per-product amounts only matter for FixedPrice; for every other type they are
            // cleared, so later code reads them as 0 through "?? 0".
            if (settingsModel.PriceModificationType != ComboPriceModificationType.FixedPrice)
            {
                foreach (var comboProduct in settingsModel.Groups.SelectMany(g => g.Products))
                {
                    comboProduct.PriceModificationAmount = null;
                }
            }

            // A missing limit becomes int.MaxValue, which lets ProcessGroups accept any number of
            // empty non-main groups.
            settingsModel.LackingGroupsToSuggest = settingsModel.LackingGroupsToSuggest ?? int.MaxValue;
            // The "as" cast yields null unless the deserialized ComboActionSettings instance is a
            // T.
            return settingsModel as T;
        }

        protected void Settings_SettingsUpdated()
        {
            comboAvailableOperation = null;
            priceCalculator = null;
        }

        public IEnumerable<BaseOperation> GetOperations(IOrderItemActionContext context, OperationFactory factory)
        {
            // Item-level pricing runs only when the context lists this action's Id among the
            // combos in the order.
            return context.CombosInOrder.Contains(Id) ? GetPriceOperations(context, factory) : NoOperations;
        }

        public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            return GetFormationOperations(context, factory);
        }
        
        private IEnumerable<BaseOperation> GetPriceOperations(IOrderItemActionContext context, OperationFactory factory)
        {
            var result = new List<BaseOperation>();
            // Takes this combo's non-split items and groups them by ComboId, so each assembled
            // instance is checked and priced on its own; two instances of the same combo give two
            // groups.
            foreach (var comboItems in context.OrderItems
	            .Where(oi => !oi.IsSplitBill)
	            .Where(oi => oi.ComboInformation != null && oi.ComboInformation.ComboSourceId == Id)
	            .GroupBy(oi => oi.ComboInformation.ComboId))
            {
                result.AddRange(CheckAndGetPriceOperations(context, factory, comboItems.ToArray()));
            }

            return result;
        }

        private IEnumerable<BaseOperation> CheckAndGetPriceOperations(IOrderItemActionContext context,
            OperationFactory factory, LoyaltyOrderItem[] comboItems)
        {
            // One source OrderItem may appear as several loyalty items; the new price of the
            // source item is later spread over them by Amount.
            var comboItemsToContext = comboItems.Where(loi => !loi.IsSplitBill).GroupBy(loi => loi.SourceItem).ToDictionary(g => g.Key, g => g.ToArray());
            // Source items keyed by combo group id are the input the calculator uses to check that
            // each group is filled correctly.
            var comboGroups = comboItemsToContext.Keys.Where(ci => ci.ComboInformation != null).GroupBy(ci => ci.ComboInformation.GroupId)
                .ToDictionary(g => g.Key, g => g.ToArray());
            var priceCalculator = GetPriceCalculator(context.Organization.MinimumDenomination, context.Organization.DecimalPartLength);

            var comboId = comboItems[0].ComboInformation?.ComboId;
            var comboSize = comboItems[0].ComboInformation?.Size;
            // Only logs the situation; choosing a size when none is set is left to the calculator.
            context.Log.Info( comboSize.IsNullOrEmpty() ? 
	            $"Combo size is not set for order {context.Order.Id} and combo {comboId}. Size will be set automatically. If few sizes are available first one will be used" : 
	            $"Get combo (id:{comboId}, name: {ComboSettings.Name}) price operations for order {context.Order.Id} with size '{comboSize}'");
            // Returns a new price for each source item (not an absolute combo price), plus the ids
            // of any groups the given products fail to fill.
            var itemPriceModificators = priceCalculator.CheckAndGetPrices(comboGroups, out var incorrectlyFilledGroups, false, comboSize, context.PriceCategoryId);

            // One incorrectly filled group makes the whole combo instance invalid, so none of its
            // items gets a discount.
            if (incorrectlyFilledGroups.Count > 0)
            {
                context.Log.WarnFormat("Failed to fill groups '{0}' with given products. Combo {1} ({2}) is invalid",
                    string.Join(", ",
                        incorrectlyFilledGroups.Select(id => this.InternalSettings.CurrentSettings.Groups.First(g => g.Id == id))
                            .Select(g => string.Format(Resources.ComboGroupLogFormat, g.Name, g.Id))),
                    comboId,
                    this.InternalSettings.CurrentSettings.Name);
                return Array.Empty<BaseOperation>();
            }

            // Discount = SumForDiscounts minus the item's share of the new price, pro rata by
            // Amount. Example: a source item of amount 2 with a new price of 300 gives a loyalty
            // item of amount 1 and sum 200 a discount of 200 − 300/2×1 = 50. Only an exactly zero
            // difference is skipped.
            return itemPriceModificators.SelectMany(itemPriceModificator =>
                comboItemsToContext[itemPriceModificator.Key]
                    .Select(loi => new {Item = loi, DiscountSum = loi.SumForDiscounts - itemPriceModificator.Value/itemPriceModificator.Key.Amount*loi.Amount})
                    .Where(loi => loi.DiscountSum != 0m)
                    .Select(loi => factory.CreateOrderItemDiscountOperation(loi.Item, loi.DiscountSum, ComboSettings.Name)));
        }

        /// <summary>
        /// Built once and reused until the next settings update; the groups are copied into an
        /// array at build time.
        /// </summary>
        public ComboAvailableOperation CreateComboAvailableOperation()
        {
	        return this.comboAvailableOperation ?? (this.comboAvailableOperation = new ComboAvailableOperation(
			        Name,
			        ComboSettings.CategoryId,
			        ComboSettings.Groups.ToArray(),
			        ComboSettings.PriceModificationType,
			        ComboSettings.PriceModificationQuantity,
			        Id,
			        ComboSettings.Code,
			        ComboSettings.SizeScale?.Sizes,
			        ComboSettings.KitchenTag,
			        ComboSettings.SortOrder));
        }

        private IEnumerable<BaseOperation> GetFormationOperations(IOrderActionContext context, OperationFactory factory)
        {
            // The availability announcement is yielded first in every case, even when nothing can
            // be assembled.
            yield return factory.UpdateMarketingCampaignInfo(CreateComboAvailableOperation());

            // Assembly needs at least one main group; without one, only the announcement is
            // produced.
            if (!this.InternalSettings.CurrentSettings.Groups.Any(g => g.IsMainGroup))
                yield break;

            // Candidates are non-split source items that are not yet part of a combo; the set
            // removes duplicate source items.
            HashSet<OrderItem> candidateItems =
	            context.OrderItems.Where(oi => !oi.IsSplitBill).Select(oi => oi.SourceItem).Where(x => x.ComboInformation == null).ToHashSetOrEmpty();
            // This list is shared by every size's ProcessGroups call, so units used by an
            // assembled combo for one size are no longer available for later sizes.
            List<CountedOrderUnit> orderUnitsQuantity = OrderUnitConverter.ConvertToOrderUnits(candidateItems);
            if (this.InternalSettings.CurrentSettings.SizeScale != null)
            {
	            // One attempt per size, in scale order; each attempt yields at most one assemble
	            // operation.
	            foreach (string size in this.InternalSettings.CurrentSettings.SizeScale.Sizes)
	            {
		            foreach (BaseOperation operation in this.ProcessGroups(factory, orderUnitsQuantity, size))
			            yield return operation;
	            }
            }
            else
            {
	            foreach (BaseOperation operation in this.ProcessGroups(factory, orderUnitsQuantity, null))
		            yield return operation;
            }
        }

        private IEnumerable<BaseOperation> ProcessGroups(OperationFactory factory, List<CountedOrderUnit> orderUnitsQuantity, string comboSize)
        {
	        Dictionary<IComboGroup, Tuple<Guid?, string>> groupProducts = new Dictionary<IComboGroup, Tuple<Guid?, string>>();
	        List<CountedOrderUnit> consumedUnits = new List<CountedOrderUnit>();
	        
	        // Groups without products are ignored; ordering by IsMainGroup descending lets main
	        // groups pick units first.
	        foreach (var g in this.InternalSettings.CurrentSettings.Groups.Where(g => g.Products.Any()).OrderByDescending(g => g.IsMainGroup))
	        {
		        // A group limited to other sizes is left out of groupProducts entirely, so it does
		        // not count as lacking.
		        if (g.AvailableInSizes != null && g.AvailableInSizes.Length > 0 && comboSize != null &&
		            !g.AvailableInSizes.Contains(comboSize))
		        {
			        continue;
		        }
		        var optimalSuitableUnit = GetOptimalSuitableUnit(orderUnitsQuantity, g, comboSize);
		        if (optimalSuitableUnit != null)
		        {
			        groupProducts.Add(g, new Tuple<Guid?, string>(optimalSuitableUnit.OrderUnit.Id, comboSize));
			        // Reserves one unit in the shared list; consumedUnits remembers it in case the
			        // attempt has to be rolled back.
			        optimalSuitableUnit.Quantity--;
			        consumedUnits.Add(optimalSuitableUnit);
		        }
		        else //Support empty group
		        {
			        // A null product id marks the group as lacking for the check below.
			        groupProducts.Add(g, new Tuple<Guid?, string>(null, null));
		        }
	        }

	        // Accepts only if every main group is filled and the number of empty non-main groups
	        // is within LackingGroupsToSuggest. Example: with a limit of 1, two empty side groups
	        // cause a rejection.
	        if (groupProducts.Where(gm => gm.Key.IsMainGroup).All(m => m.Value.Item1.HasValue) &&
	            groupProducts.Count(gm => !gm.Key.IsMainGroup && !gm.Value.Item1.HasValue) <=
	            this.InternalSettings.CurrentSettings.LackingGroupsToSuggest)
	        {
		        // The size is read from the first enumerated entry: it is comboSize if that group
		        // was filled, and null if it was empty.
		        var assembleOperation = new AssembleComboOperation(
			        this.ComboSettings.Name,
			        this.ComboSettings.PriceModificationType,
			        this.ComboSettings.PriceModificationQuantity,
			        this.Id,
			        groupProducts.FirstOrDefault().Value.Item2,
			        this.ComboSettings.Code,
			        this.ComboSettings.KitchenTag,
			        this.ComboSettings.SortOrder)
		        {
			        Groups = groupProducts.ToDictionary(kv => kv.Key, kv => kv.Value.Item1)
		        };

		        yield return factory.UpdateMarketingCampaignInfo(assembleOperation);
	        }
	        else
	        {
		        // Rolls back the reservations so that a failed attempt leaves the quantities
		        // unchanged for the next size.
		        foreach (var unit in consumedUnits)
			        unit.Quantity++;
	        }
        }

        /// <summary>
        /// For each unit with remaining quantity, takes the matching product with the lowest amount
        /// (null counts as 0), then prefers the largest OriginalSum minus that amount. Example:
        /// unit A (500, 300) scores 200 and unit B (400, 100) scores 300, so B wins. Returns null
        /// if no unit matches.
        /// </summary>
        private static CountedOrderUnit GetOptimalSuitableUnit(List<CountedOrderUnit> orderUnitsQuantity, IComboGroup group, string comboSize)
        {
             return orderUnitsQuantity
                 .Where(x => x.Quantity >= 1)
                 .Select(unit => new
                 {
                     Unit = unit,
                     Product = group.Products.Where(p => unit.OrderUnit.IsSatisfies(p, comboSize)).OrderBy(x => x.PriceModificationAmount ?? 0).FirstOrDefault()
                 })
                 .Where(x => x.Product != null)
                 .OrderByDescending(x => x.Unit.OrderUnit.OriginalSum - (x.Product.PriceModificationAmount ?? 0))//For the best selection (decrease fixed price)
                 .FirstOrDefault()?
                 .Unit;
        }

        /// <summary>
        /// Category scores 10, Group 20 and Product 30, plus 5 each for a non-blank Size and a
        /// non-blank ForbiddenModifiers; for example, a Product with a size scores 35.
        /// </summary>
        public static int GetProductSettingWeight(IComboProduct setting)
        {
            var weight = 0;

            if (setting.Type == ComboProductType.Category)
                weight += 10;

            if (setting.Type == ComboProductType.Group)
                weight += 20;

            if (setting.Type == ComboProductType.Product)
                weight += 30;

            if (!string.IsNullOrWhiteSpace(setting.Size))
                weight += 5;

            if (!string.IsNullOrWhiteSpace(setting.ForbiddenModifiers))
                weight += 5;

            return weight;
        }

        /// <summary>
        /// The first element is the root item and the rest are its modifiers; First throws on an
        /// empty collection. Sorting ascending picks the lowest-weight match, and the result is
        /// null when nothing matches.
        /// </summary>
        public static IComboProduct GetMostProfitableProductCandidate(IComboGroup group, ICollection<OrderItem> itemWithModifiers)
        {
            var rootItem = itemWithModifiers.First();
            var modifiers = itemWithModifiers.Skip(1).ToArray();

            var candidate = group.Products
                .Where(cp => cp.IsSatisfies(rootItem, modifiers))
                .OrderBy(GetProductSettingWeight)
                .FirstOrDefault();

            return candidate;
        }

        /// <summary>
        /// Returns a result with its default price, without building a calculator, when every group
        /// is empty. Otherwise the price is the sum of the calculator's per-item prices, and the
        /// groups the calculator reports as incorrectly filled are copied into the result.
        /// </summary>
        public CalculateComboPriceResult CalculateComboPrice(Dictionary<Guid, OrderItem[]> comboGroups, decimal minDenomination,
	        int decimalPartLength, bool isAbsolutePrice, string comboSize = null, Guid? priceCategoryId = null)
        {
            var result = new CalculateComboPriceResult();

            if (!comboGroups.Any(kv => kv.Value.Any()))
            {
                return result;
            }

            var priceCalculator = GetPriceCalculator(minDenomination, decimalPartLength);
            result.Price = priceCalculator.CheckAndGetPrices(comboGroups, out var incorrectlyFilledGroups, isAbsolutePrice, comboSize, priceCategoryId).Sum(kv => kv.Value);
            result.IncorrectlyFilledGroups.Set(incorrectlyFilledGroups);

            return result;
        }

        private IComboPriceCalculator GetPriceCalculator(decimal minDenomination, int decimalPartLength)
        {
            if (priceCalculator != null)
            {
                return priceCalculator;
            }
            priceCalculator = GetPriceCalculator(minDenomination, decimalPartLength, InternalSettings.CurrentSettings);
            return priceCalculator;
        }

        /// <summary>
        /// Builds a new calculator on every call and never touches the cache; an unknown
        /// modification type throws ArgumentOutOfRangeException.
        /// </summary>
        public IComboPriceCalculator GetPriceCalculator(decimal minDenomination, int decimalPartLength, IComboActionSettings settings)
        {
            switch (settings.PriceModificationType)
            {
                case ComboPriceModificationType.FixedPrice:
                    return new ComboPriceCalculatorFixedPrice(settings, minDenomination, decimalPartLength);

                case ComboPriceModificationType.FixedPositionPrice:
                    return new ComboPriceCalculatorFixedPositionPrice(settings, minDenomination, decimalPartLength);

                case ComboPriceModificationType.DiscountPercent:
                    return new ComboPriceCalculatorDiscountPercent(settings, minDenomination, decimalPartLength);

                case ComboPriceModificationType.CheapestProductDiscountPercent:
                    return new ComboPriceCalculatorCheapestProductDiscountPercent(settings, minDenomination, decimalPartLength);

                case ComboPriceModificationType.MostExpensiveProductDiscountPercent:
                    return new ComboPriceCalculatorMostExpensiveProductDiscountPercent(settings, minDenomination, decimalPartLength);

                case ComboPriceModificationType.FixedCustomPositionPrice:
                    return new ComboPriceCalculatorFixedPositionCustomPrice(settings, minDenomination, decimalPartLength);

                default:
                    throw new ArgumentOutOfRangeException(nameof(settings.PriceModificationType), settings.PriceModificationType, "unknown priceModificationType");
            }
        }
    }
}
