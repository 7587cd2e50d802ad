/*
 * Maps point-of-sale domain objects and contract DTOs into the loyalty engine's Context types, and
 * builds the per-section lists of action and condition bindings that the engine runs. Every enum
 * conversion is a one-to-one switch that throws on any value outside its listed cases, so a new
 * member on either side needs a matching case. ConvertOrder first copies combo identifiers onto
 * related items of the order itself and only then converts each item. ConvertGuest and GetBindings
 * read through the NHibernate session passed in. GetBindings loads all campaigns, programs and
 * wallets, keeps the campaigns active at the given date, and adds their bindings by ascending
 * priority.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Deliveries;
using Quarimex.Pos.Converters;
using jalneLio.Common.Domain.DAL;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using NHibernate;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using ActionConditionsBindingDictionary = System.Collections.Generic.Dictionary<Quarimex.Pos.Domain.BO.Section, System.Collections.Generic.List<LoyaltyProgramEngine.ActionConditionsBinding>>;
using GuestCategoryDto = Quarimex.Pos.Contracts.Data.GuestCategory;
using Context = LoyaltyProgramEngine.Context;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Host.Converter
{
	/// <summary>
	/// Класс, который предоставляет методы для преобразования сущностей evreRia в сущности движка акций и бонусных программ.
	/// </summary>
	internal static class PosToEngineConverter
	{
		/// <summary>
		/// Выполняет преобразование сущности <see cref="Domain.BO.OrganizationSettings"/> в сущность <see cref="Context.Organization"/>.
		/// </summary>
		public static Context.Organization ConvertOrganization(OrganizationSettings organizationSettings)
		{
			// The currency is looked up from the ISO name stored in the settings; the name and
			// minimum denomination are passed through unchanged.
			return new Context.Organization(organizationSettings.Name, JalneLioCurrencyHelper.GetCurrencyByIsoName(organizationSettings.CurrencyIsoName), organizationSettings.MinimumDenomination);
		}

		/// <summary>
		/// Выполняет преобразование сущности <see cref="Delivery"/> в сущность <see cref="Context.Delivery"/>.
		/// </summary>
		public static Context.Delivery GetDelivery(PosOrder order)
		{
			if (order == null)
			{
				throw new ArgumentNullException("order");
			}

			// A null order is rejected, but an order without delivery data is a normal case and
			// yields null, so callers must accept a null delivery.
			var deliveryForInfo = order.Delivery;
			if (deliveryForInfo == null)
			{
				return null;
			}
			// Only the two delivery types handled by ConvertDeliveryType are accepted; any other
			// value makes the whole conversion throw.
			return new Context.Delivery
			{
				DeliveryDate = (DateTimeOffset)deliveryForInfo.DeliveryDate,
				DeliveryType = ConvertDeliveryType(deliveryForInfo.DeliveryType),
				Street = deliveryForInfo.Street,
				City = deliveryForInfo.City,
				Region = deliveryForInfo.Region,
				SourceKey = deliveryForInfo.SourceKey,
				MarketingSource = deliveryForInfo.MarketingSource,
			};
		}
		
		/// <summary>
		/// Courier and PickUp map by name; any other value throws InvalidEnumArgumentException
		/// carrying its numeric value.
		/// </summary>
		private static Context.DeliveryType ConvertDeliveryType(Domain.BO.Deliveries.DeliveryType deliveryType)
		{
			switch (deliveryType)
			{
				case Domain.BO.Deliveries.DeliveryType.Courier:
					return Context.DeliveryType.Courier;
				case Domain.BO.Deliveries.DeliveryType.PickUp:
					return Context.DeliveryType.PickUp;
				default:
					throw new InvalidEnumArgumentException("deliveryType", (int) deliveryType, typeof (Domain.BO.Deliveries.DeliveryType));
			}
		}

		/// <summary>
		/// Выполняет преобразование <see cref="ChequeGenerationMode"/> в <see cref="Context.ChequeGenerationMode"/>.
		/// </summary>
		public static Context.ChequeGenerationMode ConvertChequeGenerationMode(ChequeGenerationMode chequeGenerationMode)
		{
			// Each of the four cheque generation modes maps to the engine member of the same name;
			// other values throw.
			switch (chequeGenerationMode)
			{
				case ChequeGenerationMode.Add30BonusesFor2500InCheque:
					return Context.ChequeGenerationMode.Add30BonusesFor2500InCheque;
				case ChequeGenerationMode.Standard:
					return Context.ChequeGenerationMode.Standard;
				case ChequeGenerationMode.Add300BonusesForMarkedItem:
					return Context.ChequeGenerationMode.Add300BonusesForMarkedItem;
				case ChequeGenerationMode.HasAddl800Bonus:
					return Context.ChequeGenerationMode.HasAddl800Bonus;
				default:
					throw new InvalidEnumArgumentException("chequeGenerationMode", (int)chequeGenerationMode, typeof (ChequeGenerationMode));
			}
		}
		
		/// <summary>
		/// Выполняет преобразование сущности <see cref="Contracts.Data.OrderItem"/> в сущность <see cref="Context.OrderItem"/>.
		/// </summary>
		public static Context.OrderItem FromDto(Contracts.Data.OrderItem orderItem)
		{
			// Combo information is built only when the DTO carries it; otherwise the engine item
			// has none.
			var comboInformation = orderItem.ComboInformation == null ? null : new Context.OrderItem.ComboItemInformation(orderItem.ComboInformation.ComboId, orderItem.ComboInformation.ComboSourceId, orderItem.ComboInformation.GroupId);
			// A DTO item without an Id gets a fresh Guid, so converting the same id-less item
			// twice gives two different ids; the last argument, which ConvertOrderItem fills from
			// SumPaidByBonuses, is always zero here.
			return new Context.OrderItem(FromDto(orderItem.ItemType), orderItem.Id ?? Guid.NewGuid(), orderItem.ParentId, comboInformation, orderItem.ProductCode, orderItem.ProductName, orderItem.ProductCategory, orderItem.Size, orderItem.Amount, orderItem.SumAfterDiscount, orderItem.Comment, orderItem.SumAfterAllDiscounts, Decimal.Zero);
		}
		
		/// <summary>
		/// DTO item types map by name to engine item types; an unknown value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private static Context.OrderItem.OrderItemType FromDto(Contracts.Data.OrderItem.OrderItemType source)
		{
			switch (source)
			{
				case Contracts.Data.OrderItem.OrderItemType.Product:
					return Context.OrderItem.OrderItemType.Product;
				case Contracts.Data.OrderItem.OrderItemType.Compound:
					return Context.OrderItem.OrderItemType.Compound;
				case Contracts.Data.OrderItem.OrderItemType.CustomService:
					return Context.OrderItem.OrderItemType.CustomService;
				case Contracts.Data.OrderItem.OrderItemType.Empty:
					return Context.OrderItem.OrderItemType.Empty;
				default:
					throw new ArgumentOutOfRangeException("source");
			}
		}

		/// <summary>
		/// Выполняет преобразование объекта evreRia <see cref="Guest"/> в объект движка <see cref="Context.Guest"/>.
		/// </summary>
		public static Context.Guest ConvertGuest(ISession session, Guest guest)
		{
			// Each category binding found for the guest through the session becomes an engine
			// category of id and name.
			var guestCategories = Domain.Repositories.GuestCategoryBinding.GetByGuest(session, guest, false).Select(gcb => ConvertGuestCategory(gcb.GuestCategory)).ToList();
			return new Context.Guest(guest.Id, guest.ReferrerId, guest.Name, guest.LastName, ConvertSex(guest.Sex), guest.Birthday, guest.LastProcessedOrderDate, guestCategories, guest.RegisteredDate, guest.FirstOrderDate);
		}
		
		/// <summary>
		/// Выполняет преобразование объекта evreRia <see cref="Domain.BO.GuestCategory"/> в объект движка <see cref="Context.GuestCategory"/>.
		/// </summary>
		private static Context.GuestCategory ConvertGuestCategory(Domain.BO.GuestCategory category)
		{
			return new Context.GuestCategory(category.Id, category.Name);
		}

		/// <summary>
		/// Выполняет преобразование объекта evreRia <see cref="Domain.BO.Sex"/> в объект движка <see cref="Context.Sex"/>.
		/// </summary>
		private static Context.Sex ConvertSex(Domain.BO.Sex sex)
		{
			// The three domain values map directly; any other value throws.
			switch (sex)
			{
				case Domain.BO.Sex.Unspecified:
					return Context.Sex.Unspecified;
				case Domain.BO.Sex.Male:
					return Context.Sex.Male;
				case Domain.BO.Sex.Female:
					return Context.Sex.Female;
				default:
					throw new ArgumentOutOfRangeException(string.Format("Unexpected sex: {0}", sex));
			}
		}
		/// <summary>
		/// Выполняет преобразование сущности <see cref="Contracts.Data.Sex"/> в сущность <see cref="Domain.BO.Sex"/>.
		/// </summary>
		public static Domain.BO.Sex ConvertSex(Contracts.Data.Sex? sex)
		{
			// This overload goes from contract to domain; a null value is treated as Unspecified,
			// so absent data never throws, while an undefined numeric value still does.
			switch (sex)
			{
				case null:
				case Contracts.Data.Sex.Unspecified:
					return Domain.BO.Sex.Unspecified;
				case Contracts.Data.Sex.Male:
					return Domain.BO.Sex.Male;
				case Contracts.Data.Sex.Female:
					return Domain.BO.Sex.Female;
				default:
					throw new ArgumentOutOfRangeException(string.Format("Unexpected sex: {0}", sex));
			}
		}
		
		/// <summary>
		/// Выполняет преобразование объекта evreRia <see cref="Domain.BO.AuthType"/> в объект движка <see cref="Context.AuthType"/>.
		/// </summary>
		private static Context.AuthType ConvertAuthType(Domain.BO.AuthType authType)
		{
			// All seven authentication types map one-to-one by name; anything else throws.
			switch (authType)
			{
				case Domain.BO.AuthType.None:
					return Context.AuthType.None;
				case Domain.BO.AuthType.Phone:
					return Context.AuthType.Phone;
				case Domain.BO.AuthType.CardTrack:
					return Context.AuthType.CardTrack;
				case Domain.BO.AuthType.Bonus:
					return Context.AuthType.Bonus;
				case Domain.BO.AuthType.Email:
					return Context.AuthType.Email;
				case Domain.BO.AuthType.Fiscal:
					return Context.AuthType.Fiscal;
				case Domain.BO.AuthType.SocialNetwork:
					return Context.AuthType.SocialNetwork;
				default:
					throw new ArgumentOutOfRangeException(string.Format("Unexpected authType: {0}", authType));
			}
		}

		/// <summary>
		/// For every item that has all three combo ids, each Empty or CustomService item that is
		/// its direct child or shares its parent receives the same three ids. The domain items are
		/// changed in place, so the copied ids remain on the PosOrder after conversion. Example:
		/// combo product P with Id A and a comment item C with ParentId A; C matches through
		/// ParentId == P.Id and takes P's combo, source and group ids.
		/// </summary>
		private static void ConvertComboInformation(PosOrder order)
		{
			foreach (var orderItem in order.Items.Where(oi => oi.ComboId.HasValue && oi.ComboSourceId.HasValue && oi.ComboGroupId.HasValue))
			{
				foreach (
					var item in
						order.Items.Where(
							item =>
								(item.ItemType == Domain.BO.OrderItem.OrderItemType.Empty ||
								 item.ItemType == Domain.BO.OrderItem.OrderItemType.CustomService) &&
								(item.ParentId == orderItem.ParentId || item.ParentId == orderItem.Id)))
				{
					// Existing combo ids on the matched item are overwritten; if several combo
					// items match the same item, the last one in list order wins.
					item.ComboId = orderItem.ComboId.Value;
					item.ComboSourceId = orderItem.ComboSourceId.Value;
					item.ComboGroupId = orderItem.ComboGroupId.Value;
				}
			}
		}

		/// <summary>
		/// Выполняет преобразование объекта evreRia <see cref="Domain.BO.PosOrder"/> в объект движка <see cref="Context.Order"/>.
		/// </summary>
		public static Context.Order ConvertOrder(PosOrder order)
		{
			// Must run before the items are converted, because ConvertOrderItem builds combo
			// information only for items whose three combo ids are all set.
			ConvertComboInformation(order);

			// Items are converted in the order's list order, and combo ids copied by the previous
			// step are included.
			return new Context.Order(order.Id, ConvertAuthType(order.AuthType), order.AuthCredential, order.Items.Select(ConvertOrderItem).ToList(), order.OpenTime, order.CloseTime, order.SumAfterDiscount, order.PointOfSaleGroupName);
		}

		private static Context.OrderItem ConvertOrderItem(Domain.BO.OrderItem orderItem)
		{
			// An item with only some of the three combo ids set converts without any combo
			// information.
			Context.OrderItem.ComboItemInformation comboItemInformation = orderItem.ComboId.HasValue && orderItem.ComboSourceId.HasValue && orderItem.ComboGroupId.HasValue ? new Context.OrderItem.ComboItemInformation(orderItem.ComboId.Value, orderItem.ComboSourceId.Value, orderItem.ComboGroupId.Value) : null;
			return new Context.OrderItem(ConvertItemType(orderItem.ItemType), orderItem.Id, orderItem.ParentId, comboItemInformation, orderItem.ProductCode, orderItem.ProductName, orderItem.ProductCategory, orderItem.Size, orderItem.Amount, orderItem.SumAfterDiscount, orderItem.Comment, orderItem.SumAfterAllDiscounts, orderItem.SumPaidByBonuses);
		}
		
		/// <summary>
		/// Domain item types map by name; an unknown value throws NotSupportedException rather than
		/// the exception used by the DTO overload.
		/// </summary>
		private static Context.OrderItem.OrderItemType ConvertItemType(Domain.BO.OrderItem.OrderItemType source)
		{
			switch (source)
			{
				case Domain.BO.OrderItem.OrderItemType.Product:
					return Context.OrderItem.OrderItemType.Product;
				case Domain.BO.OrderItem.OrderItemType.Compound:
					return Context.OrderItem.OrderItemType.Compound;
				case Domain.BO.OrderItem.OrderItemType.CustomService:
					return Context.OrderItem.OrderItemType.CustomService;
				case Domain.BO.OrderItem.OrderItemType.Empty:
					return Context.OrderItem.OrderItemType.Empty;
				default:
					throw new NotSupportedException(String.Format("Unknown OrderItemType '{0}'", source));
			}
		}
		
		
		/// <summary>
		/// Возвращает словарь стадий с привязанными к ним загруженными программами и акциями.
		/// </summary>
		public static ActionConditionsBindingDictionary GetBindings(ISession session, DateTime loyaltyCalculationDate)
		{
			// The campaigns are materialized once because they are enumerated twice, first to
			// collect programs and then in the loop.
			var marketingCampaigns = Domain.Repositories.MarketingCampaign.GetAll(session).ToList();
			// Each distinct program referenced by a campaign is converted to ProgramInfo once and
			// keyed by its Id; ToDictionary throws if two distinct entries share an Id.
			var programs =
				marketingCampaigns.Select(mc => mc.Program)
					.Where(p => p != null)
					.Distinct()
					.ToDictionary(p => p.Id, ToProgramInfo);
			// Wallet ids are keyed by program id, and ToDictionary throws if two wallets belong to
			// the same program; the value is widened to Guid? so a program without a wallet can be
			// represented as null.
			var walletIds = Domain.Repositories.Wallet.GetAll(session).ToDictionary(w => w.Program.Id, w => (Guid?)w.Id);
			// Every Section value gets an empty list up front, so result[binding.Section] never
			// misses a key and sections without active bindings still appear with empty lists.
			var result = Enum.GetValues(typeof(Section)).Cast<Section>().ToDictionary(s => s, _ => new List<ActionConditionsBinding>());
			foreach (var campaign in marketingCampaigns)
			{
				// A campaign without a program gets null program info and therefore a null wallet
				// id.
				var programInfo = campaign.Program == null ? null : programs[campaign.Program.Id];
				var campaignInfo = new MarketingCampaignInfo(campaign.Id, campaign.IsActive, campaign.Name, campaign.NameForUser, campaign.PeriodFrom, campaign.PeriodTo, programInfo, programInfo == null ? null : walletIds.GetOrDefault(campaign.Program.Id));
				// Campaigns that are not active at loyaltyCalculationDate contribute no bindings
				// at all.
				if (!campaignInfo.IsActiveForDate(loyaltyCalculationDate)) continue;
				// Bindings are sorted by Priority only within one campaign; across campaigns they
				// follow the repository's campaign order. A section's list is therefore grouped by
				// campaign, not sorted by priority overall.
				foreach (var binding in campaign.Bindings.OrderBy(b => b.Priority))
				{
					// Actions and conditions are created anew through the factory on every call.
					var actions = binding.Actions.Select(ActionConditionFactory.GetAction).ToList();
					var conditions = binding.Conditions.Select(ActionConditionFactory.GetCondition).ToList();
					// All bindings of one campaign share the same campaign info object, and each
					// carries its own StopFurtherExecution flag.
					result[binding.Section].Add(new ActionConditionsBinding(binding.Id, actions, conditions, binding.StopFurtherExecution, campaignInfo));
				}
			}
			return result;
		}

		public static string GetCategoryTransactionDescription(string categoryName, Guid categoryId)
		{
			// Produces the category name followed by its id in quotes inside parentheses, e.g.
			// "Gold (id '<guid>')".
			return string.Format("{0} (id '{1}')", categoryName, categoryId);
		}

		private static ProgramInfo ToProgramInfo(Program program)
		{
			// Only the activity flag, SMS flag and service period of the program are carried into
			// the engine.
			return new ProgramInfo(program.IsActive, program.IsSendSms, program.ServiceFrom, program.ServiceTo);
		}
	}
}
