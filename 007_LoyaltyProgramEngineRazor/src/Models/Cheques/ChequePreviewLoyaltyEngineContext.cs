/*
 * Supplies a self-contained order-action context for previewing cheques. The constructor builds a
 * fixed order of two items, an optional guest with delivery details, a certificate and wallet
 * balances, so templates can be rendered without a real order or guest. Balance and wallet queries
 * create new WalletInfo objects based on the configured ProgramType, which also decides which
 * wallet is listed first. Counter, overdraft and status queries return constant values. The only
 * mutable shared state is RefillWalletOperations: AddOperation fills it, and
 * PaymentActionCheque.Create reads it back by wallet id.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using Iesi.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
	public sealed class ChequePreviewLoyaltyEngineContext :
		IOrderActionContext
	{
		/// <summary>
		/// Each read asks the log manager for the logger again; nothing is cached in the instance.
		/// </summary>
		public ILog Log => DaldeZaLogManager.GetLogger("ChequePreviewLoyaltyEngineContext", "LoyaltyEngine");

		public bool IsCheckAllConditions { get; }

		/// <summary>
		/// Chooses which wallet GetWalletInfo returns, whether a certificate balance is added, and
		/// which balance GetBalanceInfos lists first.
		/// </summary>
		private ProgramType ProgramType { get; }

		public ISet<Guid> CombosInOrder { get; } = new HashSet<Guid>();

		public LinkedHashSet<Coupon> Coupons { get; } = new LinkedHashSet<Coupon>();

		public ChequePreviewLoyaltyEngineContext(
			Organization organization,
			LoyaltyProgramEngine.Context.ChequeGenerationMode chequeGenerationMode,
			bool withGuest,
			ILoyaltyEnginePrintService loyaltyEnginePrintService,
			ProgramType programType = ProgramType.Bonus,
			bool isCheckAllConditions = false)
		{
			ProgramType = programType;
			Organization = organization;
			ChequeGenerationMode = chequeGenerationMode;
			// Rounding uses the organization's minimum denomination and decimal part length; the
			// third argument is passed as zero.
			Rounder = new PriceRounder(organization.MinimumDenomination, organization.DecimalPartLength, decimal.Zero);
			IsCheckAllConditions = isCheckAllConditions;

			// Guest and Delivery are only set here. Without a guest both stay null, every
			// Guest-derived property below yields null (or Unknown for RegistrationSource), and
			// GetMagnetCards returns an empty list.
			if (withGuest)
			{
				Guest = new Guest(
					Guid.NewGuid(),
					Guid.NewGuid(),
					"GuestName",
					"GuestLastName",
					Sex.Female,
					SystemTime.Now.AddYears(-19),
					SystemTime.Now.AddDays(-1),
					new List<GuestCategory>
					{
						new GuestCategory(Guid.NewGuid(), "Test Category")
					},
					SystemTime.Now.AddMonths(-1),
					SystemTime.Now.AddMonths(-1),
					SourceOfChange.Unknown
				);
				Delivery = new Delivery
				{
					City = "Megapolis-city",
					Street = "Downhill st.",
					DeliveryDate = SystemTime.NowOffset.AddHours(1),
					DeliveryType = DeliveryType.Delivery,
					Region = "Test region",
					MarketingSource = "marketing source",
					SourceKey = "source key"
				};
			}

			// The certificate is created whatever withGuest is, so CertificateId is never null and
			// the guest-or-certificate check in PaymentActionCheque.Create always passes for this
			// context.
			Certificate = new Certificate(Guid.NewGuid(), "0123456789", Guid.NewGuid());

			// Two items carry the payment, bonus and wallet amounts that the totals below are
			// summed from.
			var items = new List<OrderItem>
			{
				new OrderItem(
					OrderItem.OrderItemType.ProductItem,
					Guid.NewGuid(),
					parentId: null,
					comboInformation: null,
					productCode: "pizza 1",
					productName: "Pizza with free coffee (optional)",
					productCategory: "pizza",
					size: "medium",
					amount: 1,
					sumAfterDiscount: 123.45m,
					comment: "optional comment",
					printTime: null,
					sumForPayment: 1.00m,
					sumPaidByBonuses: 100m,
					sumPaidByMoneyWallet: 0m,
					isSplitBill: false),
				new OrderItem(
					OrderItem.OrderItemType.ProductItem,
					Guid.NewGuid(),
					parentId: null,
					comboInformation: null,
					productCode: "pasta 2",
					productName: "Italian pasta with ham and cheese",
					productCategory: "pasta",
					size: "small",
					amount: 1,
					sumAfterDiscount: 456.78m,
					comment: "optional comment",
					printTime: null,
					sumForPayment: 123.45m,
					sumPaidByBonuses: 0m,
					sumPaidByMoneyWallet: 100m,
					isSplitBill: false)
			};
			// Worked: SumForPayment = 1.00 + 123.45 = 124.45, SumForDiscounts = 124.45 + 1234 =
			// 1358.45, and SumAfterDiscount = 123.45 + 456.78 = 580.23.
			SumForPayment = items.Sum(x => x.SumForPayment);
			SumForDiscounts = SumForPayment + 1234;
			SumAfterDiscount = items.Sum(x => x.SumAfterDiscount);
			// With a guest, the order is authorised by card number "012345", the same number as
			// the first card from GetMagnetCards; without a guest, no auth value is set.
			Order = new Order(
				Guid.NewGuid(),
				withGuest ? AuthType.CardNumber : AuthType.None,
				withGuest ? "012345" : null,
				items,
				SystemTime.NowOffset,
				SystemTime.NowOffset.AddMinutes(5),
				SumForPayment,
				orderTypeId: null,
				orderTypeName: null,
				pointOfSaleGroupName: "SomePointOfSaleGroup",
				orderNumber: null,
				terminalGroupId: null,
				isSplitBill: false,
				priceCategoryId: null
			);
			// Each OrderItem is wrapped with Guid.Empty and null as the second and third
			// arguments, copying over its amount and money fields.
			OrderItems = items
				.Select(s => new LoyaltyOrderItem(s, Guid.Empty, null, s.Amount, s.SumAfterDiscount, s.SumForPayment, s.SumPaidByBonuses, s.SumPaidByMoneyWallet))
				.ToList();
			LoyaltyEnginePrintService = loyaltyEnginePrintService;
			// Starts empty so that AddOperation can index it directly.
			RefillWalletOperations = new Dictionary<Guid, IList<AddMoneyInWalletOperation>>();
		}

		public Organization Organization { get; }

		public PriceRounder Rounder { get; }

		#region Guest

		public Guest Guest { get; }

		public Guid? GuestId => Guest?.Id;
		public Guid? ReferrerId => Guest?.ReferrerId;

		public DateTime? GuestBirthday => Guest?.Birthday;

		public DateTimeOffset? GuestLastVisitDate => Guest?.LastVisitDate;

		public DateTimeOffset? GuestRegisteredDate => Guest?.RegisteredDate;

		public DateTimeOffset? GuestFirstOrderDate => Guest?.FirstOrderDate;

		/// <summary>
		/// Returns false for any categoryId, so category checks against the guest or referrer never
		/// match here.
		/// </summary>
		public bool GuestHasCategory(Guid categoryId)
		{
			return false;
		}

		public bool ReferrerHasCategory(Guid categoryId)
		{
			return false;
		}

		public SourceOfChange RegistrationSource => Guest?.RegistrationSource ?? SourceOfChange.Unknown;

		#endregion

		#region Certificates

		public Certificate Certificate { get; }
		public Guid? CertificateId => Certificate?.Id;

		#endregion

		public ILoyaltyEnginePrintService LoyaltyEnginePrintService { get; }

		public LoyaltyProgramEngine.Context.ChequeGenerationMode ChequeGenerationMode { get; }
		public DiscountsMode DiscountsMode => DiscountsMode.None;
		public bool IsOffline => false;
		public Func<OfflineStatus> OfflineStatusFunc => null;
		public Action<FailedPaymentReason> LogEventFunc => null;

		#region Orders

		public Order Order { get; }
		/// <summary>
		/// The cast succeeds because OrderItems holds a List, which implements IReadOnlyCollection.
		/// </summary>
		public IReadOnlyCollection<LoyaltyOrderItem> AllOrderItems => (IReadOnlyCollection<LoyaltyOrderItem>)OrderItems;

		/// <summary>
		/// Builds a new list on each read, leaving out items marked Claimed.
		/// </summary>
		public IList<LoyaltyOrderItem> AvailableOrderItems => OrderItems.Where(i => !i.Claimed).ToList();

		public bool IsCurrentOrderClosed()
		{
			return false;
		}

		public IList<LoyaltyOrderItem> OrderItems { get; }

		public Delivery Delivery { get; }

		#endregion

		#region DynamicInfo

		public decimal SumForPayment { get; set; }

		public decimal SumForDiscounts { get; set; }

		public decimal SumAfterDiscount { get; set; }

		/// <summary>
		/// The constructor does not set it, so it stays null until a caller assigns it.
		/// </summary>
		public Dictionary<Guid, decimal> DynamicDiscounts { get; set; }

		public bool IsSplitBill => false;

		public Guid? PriceCategoryId => null;

		#endregion

		#region Balances

		public IPaymentBalanceInfo GetBalanceInfo(Guid? guestId, Guid walletId)
		{
			// Throws for a missing guest id; the wallet id is passed on, but GetWalletInfo does
			// not read it.
			if (!guestId.HasValue)
			{
				throw new ArgumentNullException(nameof(guestId));
			}

			// Gets a fresh id and a fixed balance on each call.
			return new UserWalletInfo(Guid.NewGuid(), GetWalletInfo(walletId), 999999.99m);
		}

		public IPaymentBalanceInfo GetCertificateBalanceInfo(Guid? guestId, Guid certificateId, Guid walletId)
		{
			// Unlike GetBalanceInfo, no guest id is required, and the returned info keeps the
			// certificate id that was passed in.
			return new CertificateInfo(certificateId, GetWalletInfo(walletId), 987654.32m);
		}

		public WalletInfo GetWalletInfo(Guid walletId)
		{
			// Returns the wallet for the context's ProgramType whatever walletId is, with a new
			// Guid each call, so ids from repeated calls never match.
			return GetWalletInfoByProgramType(ProgramType);
		}

		public string GetSmsText(string template)
			=> LoyaltyEnginePrintService.GetSmsText(this, template);

		public string GetWebHookText(string template)
			=> LoyaltyEnginePrintService.GetWebHookText(this, template);

		public string GetUpsellingTipText(string template)
			=> LoyaltyEnginePrintService.GetUpsellingSuggestion(this, template);

		public IList<WalletInfo> GetWallets()
		{
			// Passes true for includeInactive, which GetBalanceInfos does not read.
			return GetBalanceInfos(true).Select(item => item.Wallet).ToList();
		}

		public IList<IPaymentBalanceInfo> GetBalanceInfos(bool includeInactive)
		{
			// Bonus, Discount and Money balances are always present.
			var result = new List<IPaymentBalanceInfo>
			{
				GetBalanceInfoByProgramType(ProgramType.Bonus, 999999.99m),
				GetBalanceInfoByProgramType(ProgramType.Discount, 967999.41m),
				GetBalanceInfoByProgramType(ProgramType.Money, 999399.56m)
			};

			// A certificate balance appears only when the context was created with
			// ProgramType.Certificate.
			if (ProgramType == ProgramType.Certificate)
			{
				result.Add(GetBalanceInfoByProgramType(ProgramType.Certificate, 984567.79m, CertificateId));
			}

			// OrderBy is stable, so the wallet matching ProgramType moves to the front and the
			// rest keep their order; for Money the result is Money, Bonus, Discount.
			return result.OrderBy(item => item.Wallet.ProgramType == ProgramType ? 0 : 1).ToList();
		}

		private static IPaymentBalanceInfo GetBalanceInfoByProgramType(ProgramType programType, decimal balance, Guid? certificateId = null)
		{
			var wallet = GetWalletInfoByProgramType(programType);

			// certificateId only selects CertificateInfo; the info itself gets a new Guid, not the
			// certificate's id.
			if (certificateId != null)
			{
				return new CertificateInfo(Guid.NewGuid(), wallet, balance);
			}

			return new UserWalletInfo(Guid.NewGuid(), wallet, balance);
		}

		private static WalletInfo GetWalletInfoByProgramType(ProgramType programType)
		{
			// The name is the enum member name followed by two spaces and "program", e.g. "Bonus
			// program"; the last argument is true.
			return new WalletInfo(
				Guid.NewGuid(),
				$"{programType:G}  program",
				programType,
				true);
		}

		#endregion

		public IList<MagnetCard> GetMagnetCards()
		{
			return Guest == null
				? new List<MagnetCard>(0)
				: new List<MagnetCard>
				{
					new MagnetCard("012345", "012345"),
					new MagnetCard("0123456", "0123456")
				};
		}

		#region Counters

		// ReSharper disable UnusedParameter.Local
		public decimal GetNotSentOrdersSum(CounterPeriod counterPeriod)
		{
			// The counter queries below ignore their arguments and return constants, so
			// counter-based conditions see the same values on every preview.
			return decimal.Zero;
		}

		public int GetNotSentOrdersCount(CounterPeriod counterPeriod)
		{
			return 1;
		}

		public int GetNotSentRefillCount(Guid userWalletId)
		{
			return 1;
		}
		// ReSharper restore UnusedParameter.Local

		public IDictionary<CounterPeriod, TransactionsSumInfo>
			GetNotSentPayFromWalletTransactions(
				Guid userWalletId)
		{
			// Returns null rather than an empty dictionary.
			return null;
		}

		public decimal GetDecimalCounterValue(
			CounterParentEntityType parentEntityType,
			Guid parentEntityId,
			CounterMetric metric,
			CounterPeriod period)
		{
			return 12345;
		}

		public CounterPeriodsMask PeriodsToLogOrderSums => CounterPeriodsMask.None;

		public decimal GetLoyaltyCounterValue(Guid guestId, Guid metricId)
		{
			return 12345;
		}

		public bool AreCustomCountersEnabled()
		{
			// Custom counters report as enabled, and IsCustomCounterReady reports ready for every
			// period.
			return true;
		}

		public bool IsCustomCounterReady(OrderHistoryPeriod period)
		{
			return true;
		}
		#endregion

		#region Overdraft

		public decimal? GetOverdraftLimit(MarketingCampaignInfo mcInfo)
		{
			// No overdraft limit is supplied for any campaign.
			return null;
		}

		// ReSharper disable UnusedParameter.Local
		public decimal GetPayFromWalletTransactionsSumOrCount(ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum)
		{
			// holdSum is always zero here, and the returned value is the same constant for any
			// program type or wallet.
			holdSum = default(decimal);
			return 12345;
		}

		// ReSharper restore UnusedParameter.Local

		public bool NeedApplyAction(MarketingCampaignInfo campaignInfo, IAction action)
		{
			// Every action is applied, whatever the campaign.
			return true;
		}

		#endregion

		public IDictionary<Guid, IList<AddMoneyInWalletOperation>> RefillWalletOperations { get; set; }

		public decimal SumPaidByBonuses
		{
			// Sums the current items on each read, so the total follows any change to their
			// bonus-paid amounts.
			get { return OrderItems.Sum(oi => oi.SumPayedByBonuses); }
		}

		public void AddOperation(BaseOperation operation)
		{
			// Only wallet refills are recorded; any other operation type is ignored.
			var refillOperation = operation as AddMoneyInWalletOperation;
			if (refillOperation != null)
			{
				// Refills are grouped by wallet id and kept in arrival order;
				// PaymentActionCheque.Create later looks up the list for the wallet it pays from.
				if (!RefillWalletOperations.ContainsKey(refillOperation.Wallet.Id))
				{
					RefillWalletOperations[refillOperation.Wallet.Id] = new List<AddMoneyInWalletOperation>();
				}
				RefillWalletOperations[refillOperation.Wallet.Id].Add(refillOperation);
			}
		}

		public bool IsOrderItemActionStillActual(Guid actionId)
		{
			// Every order-item action counts as still actual.
			return true;
		}
	}
}
