/*
 * Converts POS domain objects and contract DTOs into loyalty engine context types, and loads
 * marketing campaign action/condition bindings grouped by section. ConvertOrder changes the POS
 * order in place before mapping it. On Linux it re-offsets the open and close times to the
 * organization's time zone. ConvertComboInformation then copies combo fields onto modifiers, and
 * only after that is each item mapped by ConvertOrderItem. GetBindings and GetRegistrationBindings
 * both delegate to GetBindingsInternal, which reads campaigns, programs and wallets through the
 * NHibernate session and hands each matching binding to a factory callback. The enum mappers throw
 * on values they do not list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Quarimex.Pos.Converters.ActionConditionFactories;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Actions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;
using evreRia.LoyaltyProgramEngine.Orders;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.EngineBase.Binding;
using NHibernate;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;


namespace midaRex.Pos.Common
{
    /// <summary>
    /// Holds no per-call state; the only field is the AllSections cache, which is read-only after
    /// type initialization.
    /// </summary>
    internal static class PosToEngineConverter
    {
        /// <summary>
        /// The currency is resolved from its ISO name through the helper; every other setting is
        /// passed through unchanged, including both time zone ids.
        /// </summary>
        public static Organization ConvertOrganization(OrganizationSettings organizationSettings)
        {
            return new Organization(
                organizationSettings.Name,
                JalneLioCurrencyHelper.GetCurrencyByIsoName(organizationSettings.CurrencyIsoName),
                organizationSettings.MinimumDenomination,
                organizationSettings.DecimalPartLength,
                organizationSettings.OrganizationTimeZoneId,
                organizationSettings.PatternOrganizationTimeZoneId);
        }

        /// <summary>
        /// A null order throws, but an order without delivery data yields null rather than an empty
        /// Delivery. An unlisted delivery type surfaces as InvalidEnumArgumentException from
        /// ConvertDeliveryType.
        /// </summary>
        public static Delivery GetDelivery(PosOrder order)
        {
            if (order == null) throw new ArgumentNullException("order");
            var orderDelivery = order.Delivery;
            if (orderDelivery == null) return null;
            return new Delivery
            {
                DeliveryDate = orderDelivery.DeliveryDate,
                DeliveryType = ConvertDeliveryType(orderDelivery.DeliveryType),
                Street = orderDelivery.Street,
                City = orderDelivery.City,
                Region = orderDelivery.Region,
                SourceKey = orderDelivery.SourceKey,
                MarketingSource = orderDelivery.MarketingSource,
            };
        }

        /// <summary>
        /// Only Delivery and SelfPickup are mapped; any other value, including one cast from an
        /// arbitrary int, throws.
        /// </summary>
        private static DeliveryType ConvertDeliveryType(Quarimex.Pos.Domain.BO.Deliveries.DeliveryType deliveryType)
        {
            switch (deliveryType)
            {
                case Quarimex.Pos.Domain.BO.Deliveries.DeliveryType.Delivery:
                    return DeliveryType.Delivery;
                case Quarimex.Pos.Domain.BO.Deliveries.DeliveryType.SelfPickup:
                    return DeliveryType.SelfPickup;
                default:
                    throw new InvalidEnumArgumentException("deliveryType", (int)deliveryType, typeof(Quarimex.Pos.Domain.BO.Deliveries.DeliveryType));
            }
        }

        /// <summary>
        /// The mapping is by position, not by name: OnGuestRequest becomes Bill, OnTableClosing
        /// becomes CashRegister and Automatic becomes DeliveryBill. Adding a member on either side
        /// means extending this table by hand.
        /// </summary>
        public static LoyaltyProgramEngine.Context.ChequeGenerationMode ConvertChequeGenerationMode(Quarimex.Pos.Contracts.Data.ChequeGenerationMode chequeGenerationMode)
        {
            switch (chequeGenerationMode)
            {
                case Quarimex.Pos.Contracts.Data.ChequeGenerationMode.None:
                    return LoyaltyProgramEngine.Context.ChequeGenerationMode.None;
                case Quarimex.Pos.Contracts.Data.ChequeGenerationMode.OnGuestRequest:
                    return LoyaltyProgramEngine.Context.ChequeGenerationMode.Bill;
                case Quarimex.Pos.Contracts.Data.ChequeGenerationMode.OnTableClosing:
                    return LoyaltyProgramEngine.Context.ChequeGenerationMode.CashRegister;
                case Quarimex.Pos.Contracts.Data.ChequeGenerationMode.Automatic:
                    return LoyaltyProgramEngine.Context.ChequeGenerationMode.DeliveryBill;
                default:
                    throw new InvalidEnumArgumentException("chequeGenerationMode", (int)chequeGenerationMode, typeof(Quarimex.Pos.Contracts.Data.ChequeGenerationMode));
            }
        }

        /// <summary>
        /// Builds combo information with a null size, because the DTO carries none. A missing Id is
        /// replaced by a fresh Guid, so converting the same id-less DTO twice gives two different
        /// item ids. The two literal zeros take the places that ConvertOrderItem fills with the
        /// sums paid by bonuses and by money wallet.
        /// </summary>
        public static LoyaltyProgramEngine.Context.OrderItem FromDto(Quarimex.Pos.Contracts.Data.OrderItem orderItem)
        {
            var combo = orderItem.ComboInformation != null
                ? new LoyaltyProgramEngine.Context.OrderItem.ComboItemInformation(
                    orderItem.ComboInformation.ComboId, orderItem.ComboInformation.ComboSourceId,
                    orderItem.ComboInformation.GroupId, null)
                : null;

            return new LoyaltyProgramEngine.Context.OrderItem(
                FromDto(orderItem.ItemType),
                orderItem.Id ?? Guid.NewGuid(),
                orderItem.ParentId,
                combo,
                orderItem.ProductCode,
                orderItem.ProductName,
                orderItem.ProductCategory,
                orderItem.Size,
                orderItem.Amount,
                orderItem.SumAfterDiscount,
                orderItem.Comment,
                orderItem.PrintTime,
                orderItem.SumAfterAllDiscounts,
                0,
                0,
                orderItem.IsSplitBill);
        }

        /// <summary>
        /// Chosen over ConvertItemType by its parameter type, the contract enum. It covers the same
        /// four members but throws ArgumentOutOfRangeException instead of NotSupportedException.
        /// </summary>
        private static LoyaltyProgramEngine.Context.OrderItem.OrderItemType FromDto(Quarimex.Pos.Contracts.Data.OrderItem.OrderItemType source)
        {
            switch (source)
            {
                case Quarimex.Pos.Contracts.Data.OrderItem.OrderItemType.CompoundComponent:
                    return LoyaltyProgramEngine.Context.OrderItem.OrderItemType.CompoundComponent;
                case Quarimex.Pos.Contracts.Data.OrderItem.OrderItemType.ProductItem:
                    return LoyaltyProgramEngine.Context.OrderItem.OrderItemType.ProductItem;
                case Quarimex.Pos.Contracts.Data.OrderItem.OrderItemType.CommonModifier:
                    return LoyaltyProgramEngine.Context.OrderItem.OrderItemType.CommonModifier;
                case Quarimex.Pos.Contracts.Data.OrderItem.OrderItemType.Modifier:
                    return LoyaltyProgramEngine.Context.OrderItem.OrderItemType.Modifier;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unexpected order item type: {0}", source), "source");
            }
        }

        /// <summary>
        /// Which category source is read depends on an organization setting. With masks, categories
        /// come from the guest's CategoriesMask; without them, they come from the guest's category
        /// binding rows. Either way each category is mapped through ConvertGuestCategory.
        /// </summary>
        public static LoyaltyProgramEngine.Context.Guest ConvertGuest(ISession session, Quarimex.Pos.Domain.BO.Guest guest)
        {
            var categories = OrganizationSettingsManager.UsesCategoriesMasks(session) ?
                Quarimex.Pos.Domain.Repositories.Guest.GetCategoriesByMask(session, guest.CategoriesMask)
                    .Select(ConvertGuestCategory).ToList() :
                Quarimex.Pos.Domain.Repositories.GuestCategoryBinding.GetByGuest(session, guest, false)
                    .Select(gcb => ConvertGuestCategory(gcb.GuestCategory)).ToList();

            return new LoyaltyProgramEngine.Context.Guest(
                Guid.Parse(guest.Id.ToString()),
                guest.ReferrerId,
                guest.Name,
                guest.LastName,
                guest.Sex,
                guest.Birthday,
                guest.LastProcessedOrderDate,
                categories,
                guest.RegisteredDate,
                guest.FirstOrderDate,
                guest.RegistrationSource);
        }

        private static LoyaltyProgramEngine.Context.GuestCategory ConvertGuestCategory(Quarimex.Pos.Domain.BO.GuestCategory category)
        {
            // Uses the same string round trip to a Guid as ConvertGuest, with the same
            // FormatException on non-Guid text.
            return new LoyaltyProgramEngine.Context.GuestCategory(Guid.Parse(category.Id.ToString()), category.Name);
        }

        /// <summary>
        /// A null argument and NotSpecified both map to NotSpecified, so callers may pass a missing
        /// value.
        /// </summary>
        public static jalneLio.Common.Enums.Sex ConvertSex(Quarimex.Pos.Contracts.Data.Sex? sex)
        {
            switch (sex)
            {
                case null:
                case Quarimex.Pos.Contracts.Data.Sex.NotSpecified:
                    return jalneLio.Common.Enums.Sex.NotSpecified;
                case Quarimex.Pos.Contracts.Data.Sex.Male:
                    return jalneLio.Common.Enums.Sex.Male;
                case Quarimex.Pos.Contracts.Data.Sex.Female:
                    return jalneLio.Common.Enums.Sex.Female;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unexpected sex: {0}", sex));
            }
        }

        /// <summary>
        /// Maps the six listed authentication kinds one to one; any other value throws.
        /// </summary>
        private static LoyaltyProgramEngine.Context.AuthType ConvertAuthType(Quarimex.Pos.Domain.BO.AuthType authType)
        {
            switch (authType)
            {
                case Quarimex.Pos.Domain.BO.AuthType.None:
                    return LoyaltyProgramEngine.Context.AuthType.None;
                case Quarimex.Pos.Domain.BO.AuthType.CardNumber:
                    return LoyaltyProgramEngine.Context.AuthType.CardNumber;
                case Quarimex.Pos.Domain.BO.AuthType.Certificate:
                    return LoyaltyProgramEngine.Context.AuthType.Certificate;
                case Quarimex.Pos.Domain.BO.AuthType.CardTrack:
                    return LoyaltyProgramEngine.Context.AuthType.CardTrack;
                case Quarimex.Pos.Domain.BO.AuthType.Email:
                    return LoyaltyProgramEngine.Context.AuthType.Email;
                case Quarimex.Pos.Domain.BO.AuthType.Phone:
                    return LoyaltyProgramEngine.Context.AuthType.Phone;

                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unexpected authType: {0}", authType));
            }
        }

        /// <summary>
        /// For each item that has all three combo ids, every Modifier or CommonModifier whose
        /// ParentId equals that item's ParentId (a sibling) or that item's Id (a child) receives
        /// its combo id, source id, group id and size. For example, a combo product with Id A and a
        /// modifier with ParentId A gives the modifier the product's combo fields. When a modifier
        /// matches several combo items, the last one in Items wins. If the combo item's ParentId is
        /// null, any modifier whose ParentId is also null matches as well.
        /// </summary>
        private static void ConvertComboInformation(PosOrder order)
        {
            var comboItems = order.Items.Where(oi => oi.ComboId != null
                                                     && oi.ComboSourceId != null
                                                     && oi.ComboGroupId != null);
            foreach (var orderItem in comboItems)
            {
                foreach (var item in order.Items
                    .Where(item => item.ItemType.In(Quarimex.Pos.Domain.BO.OrderItem.OrderItemType.Modifier, Quarimex.Pos.Domain.BO.OrderItem.OrderItemType.CommonModifier) &&
                                   (item.ParentId == orderItem.ParentId || item.ParentId == orderItem.Id)))
                {
                    item.ComboId = orderItem.ComboId;
                    item.ComboSourceId = orderItem.ComboSourceId;
                    item.ComboGroupId = orderItem.ComboGroupId;
                    item.ComboSize = orderItem.ComboSize;
                }
            }
        }

        /// <summary>
        /// Mutates the passed order: its times may be rewritten and its modifiers gain combo
        /// fields. The returned Order is built from the updated values.
        /// </summary>
        public static Order ConvertOrder(PosOrder order, OrganizationSettings organizationSettings)
        {
            // Keeps the wall-clock part of each time and swaps in the organization's offset. For
            // example, an open time of 12:00+00:00 in a zone at +03:00 becomes 12:00+03:00.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // FindSystemTimeZoneById throws TimeZoneNotFoundException if the configured id is
                // not known to the host.
                var timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(organizationSettings.OrganizationTimeZoneId);
                // The offset is taken at the open time's instant and reused for the close time, so
                // both share one offset even if a daylight-saving change falls between them.
                var timeOffset = timeZoneInfo.GetUtcOffset(order.OpenTime.UtcDateTime);
                order.OpenTime = new DateTimeOffset(order.OpenTime.DateTime, timeOffset);
                order.CloseTime = order.CloseTime is null ? null : new DateTimeOffset(order.CloseTime.Value.DateTime, timeOffset);
            }

            // Must run before the item mapping below, because ConvertOrderItem builds combo
            // information only from fields this call may have filled in.
            ConvertComboInformation(order);

            var orderItems = order.Items
                .Select(ConvertOrderItem).ToList();
            return new Order(order.Id, ConvertAuthType(order.AuthType), order.AuthCredential, orderItems,
                order.OpenTime, order.CloseTime, order.SumAfterDiscount, order.OrderTypeId, order.OrderTypeName,
                order.PointOfSaleGroupName, order.Number, order.TerminalGroupId, order.IsSplitBill, order.PriceCategoryId);
        }

        /// <summary>
        /// Combo information is attached only when all three ids are present; ComboSize may still
        /// be null. Unlike FromDto, this passes the bonus and money wallet sums plus the actions
        /// that zeroed the sum after all discounts.
        /// </summary>
        private static LoyaltyProgramEngine.Context.OrderItem ConvertOrderItem(Quarimex.Pos.Domain.BO.OrderItem orderItem)
        {
            var comboItemInformation = orderItem.ComboId.HasValue && orderItem.ComboSourceId.HasValue && orderItem.ComboGroupId.HasValue
                ? new LoyaltyProgramEngine.Context.OrderItem.ComboItemInformation(orderItem.ComboId.Value,
                    orderItem.ComboSourceId.Value, orderItem.ComboGroupId.Value, orderItem.ComboSize)
                : null;

            return new LoyaltyProgramEngine.Context.OrderItem(ConvertItemType(orderItem.ItemType),
                orderItem.Id, orderItem.ParentId, comboItemInformation, orderItem.ProductCode, orderItem.ProductName, orderItem.ProductCategory,
                orderItem.Size, orderItem.Amount, orderItem.SumAfterDiscount, orderItem.Comment,
                orderItem.PrintTime, orderItem.SumAfterAllDiscounts, orderItem.SumPaidByBonuses, orderItem.SumPaidByMoneyWallet, 
                orderItem.IsSplitBill, orderItem.ActionsThatZeroedSumAfterAllDiscounts);
        }

        /// <summary>
        /// Same mapping as the contract-enum FromDto overload, but unknown values throw
        /// NotSupportedException.
        /// </summary>
        private static LoyaltyProgramEngine.Context.OrderItem.OrderItemType ConvertItemType(Quarimex.Pos.Domain.BO.OrderItem.OrderItemType source)
        {
            switch (source)
            {
                case Quarimex.Pos.Domain.BO.OrderItem.OrderItemType.CompoundComponent:
                    return LoyaltyProgramEngine.Context.OrderItem.OrderItemType.CompoundComponent;
                case Quarimex.Pos.Domain.BO.OrderItem.OrderItemType.ProductItem:
                    return LoyaltyProgramEngine.Context.OrderItem.OrderItemType.ProductItem;
                case Quarimex.Pos.Domain.BO.OrderItem.OrderItemType.CommonModifier:
                    return LoyaltyProgramEngine.Context.OrderItem.OrderItemType.CommonModifier;
                case Quarimex.Pos.Domain.BO.OrderItem.OrderItemType.Modifier:
                    return LoyaltyProgramEngine.Context.OrderItem.OrderItemType.Modifier;
                default:
                    throw new NotSupportedException(string.Format("Unknown OrderItemType '{0}'", source));
            }
        }

        /// <summary>
        /// Collects bindings from the Order and Overdraft sections. The returned dictionary still
        /// has a key for every Section, with empty lists for the sections not requested, because
        /// GetBindingsInternal seeds it from AllSections.
        /// </summary>
        public static Dictionary<Section, List<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>>> GetBindings(
            ISession session, DateTime loyaltyCalculationDate, bool onlyActive = true)
        {
            return GetBindingsInternal<IOrderRelatedAction, IOrderRelatedCondition>(session, onlyActive, loyaltyCalculationDate,
                new[] { Section.Order, Section.Overdraft },
                (b, c) => OrderActionConditionFactory.GetOrderBinding(b, c));
        }

        /// <summary>
        /// Every Section value, read once, so each result dictionary has a key for every section
        /// and the indexer in GetBindingsInternal cannot miss.
        /// </summary>
        private static readonly ICollection<Section> AllSections = EnumUtils<Section>.GetValues();

        /// <summary>
        /// Always filters to campaigns active at SystemTime.Now and collects only WelcomeBonus
        /// bindings.
        /// </summary>
        public static Dictionary<Section, List<ActionConditionBinding<IRegistrationAction, IRegistrationCondition>>> GetRegistrationBindings(ISession session)
        {
            return GetBindingsInternal<IRegistrationAction, IRegistrationCondition>(session, true, SystemTime.Now,
                new[] { Section.WelcomeBonus },
                (b, c) => RegistrationActionConditionFactory.GetRegistrationBinding(b, c));
        }

        /// <summary>
        /// Loads the campaigns, builds program and wallet lookups, skips campaigns not active on
        /// the date when filtering, and converts each binding in the requested sections through the
        /// callback. Within each section, bindings are appended campaign by campaign in the order
        /// the repository returned them.
        /// </summary>
        private static Dictionary<Section, List<ActionConditionBinding<TAction, TCondition>>> GetBindingsInternal<TAction, TCondition>(
            ISession session,
            bool onlyActive,
            DateTime loyaltyCalculationDate,
            IReadOnlyCollection<Section> sections,
            Func<MarketingCampaignActionConditionBinding, MarketingCampaignInfo, ActionConditionBinding<TAction, TCondition>> convertBidingFunc)
                where TAction : LoyaltyProgramEngine.Context.Action.IAction
                where TCondition : LoyaltyProgramEngine.Context.Condition.ICondition
        {
            // GetAllActive narrows by the campaigns' stored flag; the date check further down is
            // applied as well.
            var marketingCampaigns = !onlyActive
                ? Quarimex.Pos.Domain.Repositories.ReadonlyMarketingCampaign.GetAll(session)
                : Quarimex.Pos.Domain.Repositories.ReadonlyMarketingCampaign.GetAllActive(session);

            // Distinct relies on Program equality. If two Program objects that are not equal share
            // an Id, ToDictionary throws ArgumentException.
            var programs = marketingCampaigns
                .Select(mc => mc.Program)
                .Where(p => p != null)
                .Distinct()
                .ToDictionary(p => p.Id, ToProgramInfo);

            // Keyed by program id; two wallets for the same program make ToDictionary throw. The
            // value is cast to Guid? so that programs without a wallet yield null from
            // GetOrDefault.
            var wallets = Quarimex.Pos.Domain.Repositories.Wallet.GetAll(session).ToDictionary(w => w.Program.Id, w => (Guid?)w.Id);
            var result = AllSections.ToDictionary(s => s, _ => new List<ActionConditionBinding<TAction, TCondition>>());

            foreach (var mc in marketingCampaigns)
            {
                // The lookup cannot miss, because the programs dictionary was built from these
                // same campaigns.
                var programInfo = mc.Program != null ? programs[mc.Program.Id] : null;
                // A campaign without a program gets neither program info nor a wallet id.
                var walletId = programInfo != null
                    ? wallets.GetOrDefault(mc.Program.Id)
                    : null;

                var marketingCampaignInfo = new MarketingCampaignInfo(mc.Id, mc.IsActive, mc.Name, mc.NameForUser,
                    mc.PeriodFrom, mc.PeriodTo, programInfo, walletId, mc.CanHoldMoney, mc.HoldCampaignId);
                // The date filter applies only when onlyActive is set; with onlyActive false,
                // every campaign passes regardless of its period.
                if (onlyActive && !marketingCampaignInfo.IsActiveForDate(loyaltyCalculationDate))
                    continue;

                // Bindings are ordered by ascending Priority within each campaign. OrderBy is
                // stable, so equal priorities keep their original relative order.
                foreach (var binding in mc.Bindings
                    .Where(binding => sections.Contains(binding.Section))
                    .OrderBy(b => b.Priority))
                {
                    // The indexer always finds a list, because the result was seeded with every
                    // Section.
                    result[binding.Section].Add(convertBidingFunc(binding, marketingCampaignInfo));
                }
            }

            return result;
        }

        /// <summary>
        /// Produces text such as Gold (id '...'), with the Guid in its default hyphenated form
        /// inside single quotes.
        /// </summary>
        public static string GetCategoryTransactionDescription(string categoryName, Guid categoryId)
        {
            return $"{categoryName} (id '{categoryId}')";
        }

        /// <summary>
        /// Bundles the program's wallet notification type, push flag and push endpoint into
        /// NotificationSettings; the remaining program fields are copied across unchanged.
        /// </summary>
        private static ProgramInfo ToProgramInfo(Program program)
        {
            var notificationSettings = new NotificationSettings(program.WalletNotificationType, program.IsSendPush, program.PushEndpointId);
            return new ProgramInfo(program.Id, program.Name, program.IsActive, notificationSettings,
                program.ServiceFrom, program.ServiceTo);
        }
    }
}
