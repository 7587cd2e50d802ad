/*
 * Builds the loyalty engine's context for one POS order from a single NHibernate session. The
 * constructor stores the caller's settings, loads organization settings once and creates every
 * operator on that same session. Order must be assigned before Get, because the setter also
 * captures the guest id that Get later uses. Each Get call reads the bindings, guest, referrer,
 * certificate and coupon afresh and hands them to the engine context, together with the operators
 * and two callbacks.
 */
using System;
using System.Collections.Generic;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Host.Converter;
using jalneLio.Common;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using NHibernate;
using ProgramType = Quarimex.Pos.Domain.BO.ProgramType;
using Section = Quarimex.Pos.Domain.BO.Section;
using midaRex.Pos.Synchronization.Services;

namespace Quarimex.Pos.Host
{
    internal class LoyaltyEngineContextBuilder
    {
        private static readonly ILog log = DaldeZaLogManager.GetLogger("LoyaltyProgramEngine");
        private readonly ISession session;
        private readonly IOfflineStatusChecker offlineStatusChecker;
        private readonly PosMonitoringService posMonitoringService;

        /// <summary>
        /// This is a copy of the order's GuestId taken when Order is assigned; Get reads this copy,
        /// so a later change to order.GuestId is not seen until Order is assigned again.
        /// </summary>
        private Guid? guestId;
        private PosOrder order;

        private readonly ChequeGenerationMode chequeGenerationMode;
        private readonly IPrintService printService;

        private readonly Guid[] applicableMarketingCampaignIds;
        private readonly OrganizationSettings organizationSettings;
        private readonly QuarimexPosWalletOperator walletOperator;
        private readonly QuarimexPosTransactionsOperator transactionsOperator;
        private readonly QuarimexPosGuestCounterOperator guestCounterOperator;
        private readonly QuarimexPosGuestLoyaltyCounterOperator guestCounterLoyaltyOperator;
        private readonly QuarimexPosUserWalletCounterOperator userWalletCounterOperator;
        private readonly QuarimexPosMagnetCardOperator magnetCardOperator;
        private readonly ISet<Guid> activatedManualConditions;

        /// <summary>
        /// A null campaign id array or null manual condition set is replaced with an empty one, so
        /// Get never passes null for either. Organization settings are read only here, so later
        /// changes made through the session are not reflected by this builder.
        /// </summary>
        public LoyaltyEngineContextBuilder(ISession session, IOfflineStatusChecker offlineStatusChecker, ChequeGenerationMode chequeGenerationMode, Guid[] applicableMarketingCampaignIds, DiscountsMode discountsMode, ISet<Guid> activatedManualConditions, IPrintService printService, PosMonitoringService posMonitoringService)
        {
            this.session = session;
            this.offlineStatusChecker = offlineStatusChecker;
            this.chequeGenerationMode = chequeGenerationMode;
            this.printService = printService;
            this.applicableMarketingCampaignIds = applicableMarketingCampaignIds ?? new Guid[0];
            this.activatedManualConditions = activatedManualConditions ?? new HashSet<Guid>();
            this.posMonitoringService = posMonitoringService;

            organizationSettings = session.GetSingleton<OrganizationSettings>();
            walletOperator = new QuarimexPosWalletOperator(session);
            transactionsOperator = new QuarimexPosTransactionsOperator(session);
            guestCounterOperator = new QuarimexPosGuestCounterOperator(session);
            guestCounterLoyaltyOperator = new QuarimexPosGuestLoyaltyCounterOperator(session);
            userWalletCounterOperator = new QuarimexPosUserWalletCounterOperator(session);
            magnetCardOperator = new QuarimexPosMagnetCardOperator(session);
            DiscountsMode = discountsMode;
        }

        public PosOrder Order
        {
            private get { return order; }
            // The setter reads value.GuestId, so assigning null throws a NullReferenceException
            // instead of clearing the order.
            set
            {
                order = value;
                guestId = order.GuestId;
            }
        }

        public DiscountsMode DiscountsMode { get; set; }

        public virtual ISet<Guid> ActivatedManualConditions => activatedManualConditions;

        /// <summary>
        /// Throws InvalidOperationException when no order has been assigned. Bindings are looked up
        /// by the calendar date of the order's open time, and the Item and Order sections are
        /// passed separately. The guest is loaded only when a guest id was captured. The referrer
        /// is loaded and converted only when that guest exists and has a ReferrerId. Campaign ids
        /// are copied into a new set on each call, while the manual condition set is passed as the
        /// same instance this builder holds. Offline status and failed-payment logging are passed
        /// as delegates, so they run only when the engine invokes them, against this builder's
        /// session.
        /// </summary>
        public LoyaltyEngineContext Get()
        {
            if (Order == null)
            {
                throw new InvalidOperationException("Order must be initialized before calling to Get()");
            }

            var bindings = PosToEngineConverter.GetBindings(session, order.OpenTime.Date);
            var guest = guestId == null ? null : Repositories.Guest.GetById(session, guestId.Value);
            LoyaltyEngineContext context = new LoyaltyEngineContext(
                magnetCardOperator,
                walletOperator,
                transactionsOperator,
                guestCounterOperator,
                guestCounterLoyaltyOperator,
                userWalletCounterOperator,
                activatedManualConditions,
                PosToEngineConverter.ConvertOrganization(organizationSettings),
                PosToEngineConverter.ConvertOrder(Order),
                bindings[Section.Item],
                bindings[Section.Order],
                log,
                ConvertCoupons(),
                guest == null ? null : PosToEngineConverter.ConvertGuest(session, guest),
                PosToEngineConverter.GetDelivery(Order),
                new HashSet<Guid>(applicableMarketingCampaignIds),
                PosToEngineConverter.ConvertChequeGenerationMode(chequeGenerationMode),
                DiscountsMode,
                () => offlineStatusChecker.GetOfflineStatus(session),
                ConvertCertificate(),
                guest?.ReferrerId == null ? null : PosToEngineConverter.ConvertGuest(session, Repositories.Guest.GetById(session, guest.ReferrerId.Value)),
                printService,
                (reason) => posMonitoringService.LogFailedPayment(reason));
            return context;
        }

        /// <summary>
        /// Returns null when the order has no certificate id. Otherwise it builds the engine
        /// certificate from the stored id and number, with a null series id when the certificate
        /// has no series.
        /// </summary>
        private LoyaltyProgramEngine.Context.Certificate ConvertCertificate()
        {
            if (order.CertificateId == null)
            {
                return null;
            }
            var certificate = Repositories.Certificate.GetById(session, order.CertificateId.Value);
            return new LoyaltyProgramEngine.Context.Certificate(certificate.Id, certificate.Number, certificate.Series?.Id);
        }

        /// <summary>
        /// Returns a set holding at most one coupon, and an empty set when the order has no coupon
        /// id. Unlike the certificate's series, the coupon's Series is dereferenced without a null
        /// check.
        /// </summary>
        public virtual HashSet<Coupon> ConvertCoupons()
        {
            var coupons = new HashSet<Coupon>();

            if (!order.CouponId.HasValue)
            {
                return coupons;
            }

            var couponBO = Repositories.Coupon.GetById(session, order.CouponId.Value);
            coupons.Add(new Coupon(couponBO.Number, couponBO.Series.Id));
            return coupons;
        }
    }
}
