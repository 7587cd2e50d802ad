using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common.Currency;
using evreRia.LoyaltyProgramEngine.Orders;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using Iesi.Collections.Generic;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Placeholders;

namespace Engine.Tests
{
    /// <summary>
    /// What the POS keeps for the engine, in memory: wallets with the guest's balances and no
    /// transactions waiting to be sent. Builds the order context the way LoyaltyEngineContextBuilder does.
    /// </summary>
    internal sealed class PosData : IWalletOperator, ITransactionsOperator, ICounterOperator<CounterMetric, decimal>,
        ICounterOperator<Guid, decimal>, ICustomCounterSettingsOperator, IMagnetCardOperator
    {
        /// <summary>
        /// The static constructor runs before the first use of PosData, so the loggers exist before
        /// any engine code asks for them.
        /// </summary>
        static PosData()
        {
            // As the POS host does at start: the engine takes its loggers from DaldeZaLogManager.
            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), false);
        }

        /// <summary>
        /// The fixed-sum spread rests on this rounding step of 0.01 to 2 decimals.
        /// </summary>
        public readonly Organization Organization = new Organization("Cafe", JalneLioCurrencyHelper.DefaultCurrency, 0.01m, 2, null, null);
        public readonly Dictionary<Guid, WalletInfo> Wallets = new Dictionary<Guid, WalletInfo>();
        public readonly Dictionary<Guid, decimal> Balances = new Dictionary<Guid, decimal>();
        public readonly ILog Log = DaldeZaLogManager.GetLogger("Engine.Tests");

        /// <summary>
        /// This one object serves every operator role; each access builds a new container around
        /// it.
        /// </summary>
        public ILoyaltyOperatorsContainer Operators => new LoyaltyOperatorsContainer(this, this, this, this, this, this, this);

        public static Guest NewGuest() => new Guest(Guid.NewGuid(), null, "Ann", "Lee", Sex.Female, null, null,
            new List<GuestCategory>(), DateTime.Today.AddYears(-1), null, SourceOfChange.POS);

        public static OrderItem Item(string code, decimal sum) => new OrderItem(OrderItem.OrderItemType.ProductItem, Guid.NewGuid(), null, null,
            code, code, "Food", null, 1, sum, null, null, sum, 0, 0, false);

        /// <summary>
        /// The order sum is the sum of the items' sums after discount.
        /// </summary>
        public static Order NewOrder(params OrderItem[] items) => new Order(Guid.NewGuid(), AuthType.None, null, items.ToList(), DateTimeOffset.Now, null,
            items.Sum(i => i.SumAfterDiscount), null, null, null, 1, null, false, null);

        /// <summary>
        /// Starts yesterday so the campaign is active today; walletId ties wallet actions to a
        /// wallet.
        /// </summary>
        public static MarketingCampaignInfo Campaign(string name, Guid? walletId = null) =>
            new MarketingCampaignInfo(Guid.NewGuid(), true, name, name, DateTime.Today.AddDays(-1), null, null, walletId, false, null);

        /// <summary>
        /// A binding as the POS stores it: actions and conditions by type name with JSON settings.
        /// </summary>
        public static ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition> Binding(MarketingCampaignInfo campaign,
            (Type type, string settings) action, params (Type type, string settings)[] conditions)
        {
            // The factory builds actions and conditions from the full type name and JSON settings,
            // so the type must be one the engine knows.
            var factory = new OrderEngineItemFactory();
            return new ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>(Guid.NewGuid(),
                new List<IOrderRelatedAction> { factory.GetAction(Guid.NewGuid(), action.type.FullName, action.settings) },
                conditions.Select(c => factory.GetCondition(Guid.NewGuid(), c.type.FullName, c.settings)).ToList(),
                false, campaign, 0);
        }

        public OrderRelatedLoyaltyEngineContext Context(Order order, Guest guest, ILoyaltyEnginePrintService printService,
            params ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>[] bindings)
        {
            return new OrderRelatedLoyaltyEngineContext(Operators, new Guid[0], Organization, order, bindings,
                new List<ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>>(), new OrderLoyaltyEngine(), Log, Log,
                new LinkedHashSet<Coupon>(), guest, null, null, ChequeGenerationMode.Bill, DiscountsMode.None, null, null, null,
                printService ?? new EmptyLoyaltyEnginePrintService(), _ => { }, false, true, false, false, new Dictionary<Guid, decimal>());
        }

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for a wallet that was never added.
        /// </summary>
        public WalletInfo GetWalletInfo(Guid walletId) => Wallets[walletId];

        public IList<WalletInfo> GetWallets() => Wallets.Values.ToList();

        public IPaymentBalanceInfo GetBalanceSource(Guid walletId, Guid? guestId, Guid? certificateId = null) =>
            new UserWalletInfo(walletId, Wallets[walletId], Balances.TryGetValue(walletId, out var balance) ? balance : 0);

        public IList<IPaymentBalanceInfo> GetUserWallets(Guid guestId, bool includeInactive) =>
            Wallets.Keys.Select(id => GetBalanceSource(id, guestId)).ToList();

        /// <summary>
        /// There are no transactions waiting to be sent, so every not-sent sum, count and date is
        /// zero or null.
        /// </summary>
        public decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, CounterPeriod counterPeriod) => 0;

        public decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, int periodInDays) => 0;

        public int GetNotSentCloseOrderTransactionsCount(Guid guestId, CounterPeriod counterPeriod) => 0;

        public int GetNotSentCloseOrderTransactionsCount(Guid guestId, int periodInDays) => 0;

        public DateTimeOffset? GetNotSentLastOrderDate(Guid guestId) => null;

        public DateTimeOffset? GetNotSentFirstOrderDate(Guid guestId) => null;

        public bool IsOrderClosed(Guid orderId) => false;

        public int GetNotSentRefillWalletFromOrderTransactionsCount(Guid userWalletId) => 0;

        public IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId, Guid orderId) =>
            new Dictionary<CounterPeriod, TransactionsSumInfo>();

        public decimal GetPayFromWalletTransactionsSumOrCount(Guid orderId, ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum)
        {
            holdSum = 0;
            return 0;
        }

        public IReadOnlyList<PayFromWalletTransactionInfo> GetPayFromWalletTransactions(Guid orderId) => new PayFromWalletTransactionInfo[0];

        /// <summary>
        /// Counters always read 0 and custom counters are off, so counter-based conditions see no
        /// history.
        /// </summary>
        public decimal GetCounterValue(Guid parentEntityId, CounterMetric metric, CounterPeriod period) => 0;

        public decimal GetCounterValue(Guid parentEntityId, Guid metric, CounterPeriod period) => 0;

        public bool AreCustomCountersEnabled() => false;

        public bool IsCustomCounterReady(OrderHistoryPeriod period) => false;

        public int GetPeriodInDays(CounterPeriod period) => 0;

        public IList<MagnetCard> GetMagnetCards(Guid guestId) => new List<MagnetCard>();
    }
}
