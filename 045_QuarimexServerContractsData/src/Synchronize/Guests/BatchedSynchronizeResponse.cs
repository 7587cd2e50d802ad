/*
 * Holds the reply to a batched synchronization: arrays of guests and related data such as
 * statistics, category bindings, cards, counters, certificates, coupons, wallets, card masks and
 * referrers. It also carries bindings, per-type entity info and nested responses for unconfirmed
 * guests. Every member is written under a data contract name. MessagePack writes the members by
 * integer key, and members marked IgnoreMember travel only through data contract. The full
 * constructor swaps nulls for empty arrays, while the parameterless one leaves them null, which
 * EntitiesCount tolerates. The MessagePack keys in use are 0, 1 and 3 to 18.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Certificates;
using Quarimex.Server.Contracts.Data.Synchronize.Counters;
using Quarimex.Server.Contracts.Data.Synchronize.Coupons;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[DataContract(Name = "batchedSynchronizeResponse")]
	[MessagePackObject]
	public class BatchedSynchronizeResponse
	{
		/// <summary>
		/// Leaves every array null until a serializer fills it.
		/// </summary>
		public BatchedSynchronizeResponse()
		{
			// Для сериализации
		}

		[Key(0)]
		[DataMember(Name = "bindings", IsRequired = true)]
		public GuestBinding[] Bindings { get; internal set; }

		[Key(1)]
		[DataMember(Name = "entitiesInfo", IsRequired = true)]
		public BatchKnownEntitiesInfo[] EntitiesInfo { get; internal set; }

		/// <summary>
		/// Nests instances of this same type, so each unconfirmed guest entry can carry its own
		/// full set of arrays.
		/// </summary>
		[Key(18)]
		[DataMember(Name = "unconfirmedGuests", IsRequired = true)]
		public BatchedSynchronizeResponse[] UnconfirmedGuests { get; internal set; }

		/// <summary>
		/// Every parameter is optional and every null becomes an empty array. For example, passing
		/// only `guest` with 3 elements leaves all other arrays empty and gives an EntitiesCount of
		/// 3.
		/// </summary>
		public BatchedSynchronizeResponse(Guest[] guest = null, GuestStatistics[] guestStatistics = null, GuestCategoryBindings[] categoryBindingOld = null, GuestCategoryBinding[] categoryBinding = null, MagnetCard[] magnetCard = null, GuestCounterNum[] guestCounter = null, UserWalletCounterNum[] userWalletCounter = null, CountersV2.GuestCounterNum[] guestCounterV2 = null, CountersV2.UserWalletCounterNum[] userWalletCounterV2 = null, CertificateSeries[] certificateSeries = null, Certificate[] certificates = null, GuestLoyaltyCounter[] guestLoyaltyCounter = null, CouponSeries[] seriesWithCoupons = null, CouponSeries[] couponSeries = null, Coupon[] coupons = null, UserWallet[] walletBalance = null, CardMask[] cardMask = null, GuestReferrer[] guestReferrers = null, GuestReferrer[] guestReferrersV2 = null, GuestBinding[] bindings = null, BatchKnownEntitiesInfo[] entitiesInfo = null, BatchedSynchronizeResponse[] unconfirmedGuests = null)
		{
			Guest = guest ?? Array.Empty<Guest>();
			GuestStatistics = guestStatistics ?? Array.Empty<GuestStatistics>();
			CategoryBindingOld = categoryBindingOld ?? Array.Empty<GuestCategoryBindings>();
			CategoryBinding = categoryBinding ?? Array.Empty<GuestCategoryBinding>();
			MagnetCard = magnetCard ?? Array.Empty<MagnetCard>();
			GuestCounter = guestCounter ?? Array.Empty<GuestCounterNum>();
			UserWalletCounter = userWalletCounter ?? Array.Empty<UserWalletCounterNum>();
			GuestCounterV2 = guestCounterV2 ?? Array.Empty<CountersV2.GuestCounterNum>();
			UserWalletCounterV2 = userWalletCounterV2 ?? Array.Empty<CountersV2.UserWalletCounterNum>();
			CertificateSeries = certificateSeries ?? Array.Empty<CertificateSeries>();
			Certificates = certificates ?? Array.Empty<Certificate>();
			GuestLoyaltyCounter = guestLoyaltyCounter ?? Array.Empty<GuestLoyaltyCounter>();
			// NOTE: Deprecated field CouponSeries
			SeriesWithCoupons = seriesWithCoupons ?? Array.Empty<CouponSeries>();
			// CouponSeries is filled from its own parameter, separately from SeriesWithCoupons,
			// although both hold the same element type.
			CouponSeries = couponSeries ?? Array.Empty<CouponSeries>();
			Coupons = coupons ?? Array.Empty<Coupon>();
			WalletBalance = walletBalance ?? Array.Empty<UserWallet>();
			CardMask = cardMask ?? Array.Empty<CardMask>();
			GuestReferrers = guestReferrers ?? Array.Empty<GuestReferrer>();
			GuestReferrersV2 = guestReferrersV2 ?? Array.Empty<GuestReferrer>();
			Bindings = bindings ?? Array.Empty<GuestBinding>();
			EntitiesInfo = entitiesInfo ?? Array.Empty<BatchKnownEntitiesInfo>();
			UnconfirmedGuests = unconfirmedGuests ?? Array.Empty<BatchedSynchronizeResponse>();
		}

		[Key(3)]
		[DataMember(Name = "guests", IsRequired = true)]
		public Guest[] Guest { get; internal set; }

		[Key(4)]
		[DataMember(Name = "guestStatisticses", IsRequired = true)]
		public GuestStatistics[] GuestStatistics { get; internal set; }

		/// <summary>
		/// Because of IgnoreMember, MessagePack skips this member, but data contract still writes
		/// it under "categoryBindings".
		/// </summary>
		[Obsolete("unknown")]
		[IgnoreMember]
		[DataMember(Name = "categoryBindings", IsRequired = true)]
		public GuestCategoryBindings[] CategoryBindingOld { get; internal set; }

		[Key(5)]
		[DataMember(Name = "guestCategoryBindings", IsRequired = true)]
		public GuestCategoryBinding[] CategoryBinding { get; internal set; }

		[Key(6)]
		[DataMember(Name = "magnetCards", IsRequired = true)]
		public MagnetCard[] MagnetCard { get; internal set; }

		/// <summary>
		/// Like CategoryBindingOld, this member and UserWalletCounter below exist only in the data
		/// contract form.
		/// </summary>
		[Obsolete("unknown")]
		[IgnoreMember]
		[DataMember(Name = "guestCountersNum", IsRequired = true)]
		public GuestCounterNum[] GuestCounter { get; internal set; }

		[Obsolete("unknown")]
		[IgnoreMember]
		[DataMember(Name = "guestWalletCountersNum", IsRequired = true)]
		public UserWalletCounterNum[] UserWalletCounter { get; internal set; }

		/// <summary>
		/// The V2 counter types come from the CountersV2 namespace and share their names with the
		/// older types, so the prefix is what tells them apart.
		/// </summary>
		[Key(7)]
		[DataMember(Name = "guestCountersNumV2", IsRequired = true)]
		public CountersV2.GuestCounterNum[] GuestCounterV2 { get; internal set; }

		[Key(8)]
		[DataMember(Name = "guestWalletCountersNumV2", IsRequired = true)]
		public CountersV2.UserWalletCounterNum[] UserWalletCounterV2 { get; internal set; }

		[Key(9)]
		[DataMember(Name = "certificateSeries", IsRequired = true)]
		public CertificateSeries[] CertificateSeries { get; internal set; }

		[Key(10)]
		[DataMember(Name = "certificates", IsRequired = true)]
		public Certificate[] Certificates { get; internal set; }

		[Key(11)]
		[DataMember(Name = "guestLoyaltyCounters", IsRequired = true)]
		public GuestLoyaltyCounter[] GuestLoyaltyCounter { get; internal set; }

		/// <summary>
		///     NOTE: Deprecated field, used till POS version 42
		///     Notion of serie with coupons which can present only some of the coupons (don't need to present all coupons)
		/// </summary>
		[Obsolete("POS Version before 42, isRequired changed to false from version 7.3.3")]
		[IgnoreMember]
		[DataMember(Name = "couponSeries", IsRequired = false)]
		public CouponSeries[] SeriesWithCoupons { get; internal set; }

		/// <summary>
		///     Notion of serie with all available information, must contain all coupons
		/// </summary>
		[Key(12)]
		[DataMember(Name = "series", IsRequired = true)]
		public CouponSeries[] CouponSeries { get; internal set; }

		[Key(13)]
		[DataMember(Name = "coupons", IsRequired = true)]
		public Coupon[] Coupons { get; internal set; }

		/// <summary>
		/// Holds UserWallet entries and is written under "userWallets", not under its property
		/// name.
		/// </summary>
		[Key(14)]
		[DataMember(Name = "userWallets", IsRequired = true)]
		public UserWallet[] WalletBalance { get; internal set; }

		[Key(15)]
		[DataMember(Name = "cardMasks", IsRequired = true)]
		public CardMask[] CardMask { get; internal set; }

		/// <summary>
		/// Unlike the other obsolete members, this one keeps MessagePack key 16, so both referrer
		/// arrays travel in both formats.
		/// </summary>
		[Obsolete("Use V2 instead")]
		[Key(16)]
		[DataMember(Name = "guestReferrers", IsRequired = true)]
		public GuestReferrer[] GuestReferrers { get; internal set; }

		[Key(17)]
		[DataMember(Name = "guestReferrersV2", IsRequired = true)]
		public GuestReferrer[] GuestReferrersV2 { get; internal set; }

		/// <summary>
		/// Sums the lengths of the nineteen entity arrays, treating a null array as 0. Bindings,
		/// EntitiesInfo and the nested UnconfirmedGuests are not counted; for example, 3 guests and
		/// 2 cards give 5. Neither serializer writes this value.
		/// </summary>
		[IgnoreMember]
		public int EntitiesCount =>
			(Guest?.Length
			 ?? 0) + (GuestStatistics?.Length
			        ?? 0) + (CategoryBindingOld?.Length
			                 ?? 0) + (CategoryBinding?.Length
			                          ?? 0) + (MagnetCard?.Length
			                                   ?? 0) + (GuestCounter?.Length
			                                            ?? 0) + (UserWalletCounter?.Length
			                                                     ?? 0) + (GuestCounterV2?.Length
			                                                              ?? 0) + (UserWalletCounterV2?.Length
			                                                                       ?? 0) + (CertificateSeries?.Length
			                                                                                ?? 0) + (Certificates?.Length
			                                                                                         ?? 0) + (GuestLoyaltyCounter?.Length
			                                                                                                  ?? 0) + (SeriesWithCoupons?.Length
			                                                                                                           ?? 0) + (CouponSeries?.Length
			                                                                                                                    ?? 0) + (Coupons?.Length
			                                                                                                                             ?? 0) + (WalletBalance?.Length
			                                                                                                                                      ?? 0) + (CardMask?.Length
			                                                                                                                                               ?? 0) + (GuestReferrers?.Length
			                                                                                                                                                        ?? 0) + (GuestReferrersV2?.Length
			                                                                                                                                                                 ?? 0);
	}
}
