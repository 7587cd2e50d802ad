/*
 * Holds what the registration engine needs while it evaluates campaigns for one guest: the guest
 * and an optional referrer, the organization and its price rounder, the campaign bindings to
 * check, and access to wallets and pending transactions. Conditions read guest data through the
 * properties, and some of these merge stored guest dates with the dates of orders not yet sent.
 * Actions read balances through the balance getters, which keep each answer in a cache for the
 * life of the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Exceptions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Actions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration
{
    public class RegistrationLoyaltyContext : IGuestContext
    {
        /// <summary>
        /// One cache serves both balance getters, keyed by wallet id in one and by certificate id
        /// in the other, so a repeated request for the same key reuses the stored answer.
        /// </summary>
        private readonly Dictionary<Guid, IPaymentBalanceInfo> paymentBalances = new Dictionary<Guid, IPaymentBalanceInfo>();

        private readonly IWalletOperator walletOperator;
        private readonly ITransactionsOperator transactionsOperator;

        public ILog Log { get; }

        public Organization Organization { get; }

        public PriceRounder Rounder { get; }

        public bool IsOffline { get; } = false;

        public DiscountsMode DiscountsMode { get; } = DiscountsMode.None;

        public Guid? GuestId => Guest?.Id;

        public Guest Guest { get; }

        public Guid? ReferrerId => Referrer?.Id;

        public Guest Referrer { get; }

        /// <summary>
        /// Unlike the other guest properties this one has no null check, so it needs a non-null
        /// Guest.
        /// </summary>
        public SourceOfChange RegistrationSource => Guest.RegistrationSource;

        public DateTime? GuestBirthday => Guest?.Birthday;

        /// <summary>
        /// Merges the stored last visit with the date of any order not yet sent and returns the
        /// later one: a stored visit on 10 March and a pending order on 12 March give 12 March, and
        /// when only one of the two is set, that one is returned.
        /// </summary>
        public DateTimeOffset? GuestLastVisitDate
        {
            get
            {
                if (Guest == null)
                    return null;

                var notSentLastOrderDate = transactionsOperator.GetNotSentLastOrderDate(Guest.Id);

                if (!notSentLastOrderDate.HasValue)
                    return Guest.LastVisitDate;

                if (!Guest.LastVisitDate.HasValue)
                    return notSentLastOrderDate;

                return (DateTimeOffset)DateTimeUtils.Max(Guest.LastVisitDate.Value, notSentLastOrderDate.Value.DateTime);
            }
        }
        public DateTimeOffset? GuestRegisteredDate => Guest?.RegisteredDate;

        /// <summary>
        /// Mirrors GuestLastVisitDate but keeps the earlier date: a stored first order on 5 May and
        /// a pending first order on 3 May give 3 May.
        /// </summary>
        public DateTimeOffset? GuestFirstOrderDate
        {
            get
            {
                if (Guest == null)
                    return null;

                var notSentFirstOrder = transactionsOperator.GetNotSentFirstOrderDate(Guest.Id);

                if (!notSentFirstOrder.HasValue)
                    return Guest.FirstOrderDate;

                if (!Guest.FirstOrderDate.HasValue)
                    return notSentFirstOrder;

                return (DateTimeOffset)DateTimeUtils.Min(Guest.FirstOrderDate.Value, notSentFirstOrder.Value.DateTime);
            }
        }

        public bool GuestHasCategory(Guid categoryId)
        {
            // Comparing with true turns the null from a missing guest into false.
            return Guest?.Categories.ContainsKey(categoryId) == true;
        }

        public bool IsCheckAllConditions { get; set; }

        public bool ReferrerHasCategory(Guid categoryId)
        {
            return Referrer?.Categories.ContainsKey(categoryId) == true;
        }

        public RegistrationLoyaltyContext(
            IWalletOperator walletOperator,
            ITransactionsOperator transactionsOperator,
            Organization organization,
            IList<ActionConditionBinding<IRegistrationAction, IRegistrationCondition>> registrationBindings,
            ILog log,
            Guest guest,
            Guest referrer,
            bool isInfoEnabled,
            bool isCheckAllConditions
            )

        {
            this.transactionsOperator = transactionsOperator ?? throw new ArgumentNullException(nameof(transactionsOperator));
            this.walletOperator = walletOperator ?? throw new ArgumentNullException(nameof(walletOperator));
            this.Bindings = registrationBindings.ToList();
            var campaignInfos = registrationBindings.Select(amc => amc.CampaignInfo).ToList();
            // Each distinct campaign is logged once, or '<null>' is logged when there are no
            // bindings.
            log.DebugFormat("Marketing campaigns are used: {0}.", campaignInfos.Any() ? campaignInfos.Select(mc => mc.ToString()).Distinct().Join(", ") : "<null>");
            Log = log;
            // The flag is set on the passed logger object itself, so other holders of that same
            // logger see the change too.
            Log.IsInfoEnabled = isInfoEnabled;
            Organization = organization;
            // Organization must be non-null here; the rounder takes its minimum denomination and
            // decimal part length.
            Rounder = new PriceRounder(Organization.MinimumDenomination, organization.DecimalPartLength);
            Guest = guest;
            Referrer = referrer;
            IsCheckAllConditions = isCheckAllConditions;
        }

        public ICollection<ActionConditionBinding<IRegistrationAction, IRegistrationCondition>> Bindings { get; }

        public IPaymentBalanceInfo GetBalanceInfo(Guid? guestId, Guid walletId)
        {
            // A balance cannot be requested without a guest, and the check runs before the cache
            // lookup, so nothing is cached for a null guest.
            if (!guestId.HasValue)
            {
                throw new LoyaltyProgramEngineException($"Guest and is null while call to GetBalanceInfo");
            }
            return paymentBalances.GetOrAdd(walletId, wId => walletOperator.GetBalanceSource(walletId, guestId));
        }

        public IPaymentBalanceInfo GetCertificateBalanceInfo(Guid? guestId, Guid certificateId, Guid walletId)
        {
            // This cache entry is keyed by certificate id rather than wallet id, and it skips the
            // guest check that GetBalanceInfo makes.
            return paymentBalances.GetOrAdd(certificateId, wId => walletOperator.GetBalanceSource(walletId, guestId, certificateId));
        }

        public WalletInfo GetWalletInfo(Guid walletId) => walletOperator.GetWalletInfo(walletId);
    }
}
