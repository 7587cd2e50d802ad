/*
 * Holds the server's batched sync answer: one array per entity kind, guest bindings, per-type
 * revision info and nested responses for unconfirmed guests. It is serializable by MessagePack
 * with integer keys and by DataContract with names. The parameterless constructor leaves every
 * array null for the serializers, while the component constructor replaces each null argument with
 * an empty array. A reflection-built list of all collection-typed properties drives IsNotEmpty and
 * ToLog, whereas EntitiesCount sums a fixed hand-picked subset, so the two can disagree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using MessagePack;
using Quarimex.Server.Contracts.Data.Synchronize.Counters;
using Quarimex.Server.Contracts.Data.Synchronize.CountersV2;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using Quarimex.Server.Contracts.Data.Synchronize.Certificates;
using Quarimex.Server.Contracts.Data.Synchronize.Coupons;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[MessagePackObject]
	[DataContract(Name = "batchedSynchronizeResponse")]
	public class BatchedSynchronizeResponse
	{
		/// <summary>
		/// For serialization/deserialization only
		/// </summary>
		public BatchedSynchronizeResponse()
		{
		}

		/// <summary>
		/// MessagePack keys are positional integers, so renumbering any Key breaks payloads
		/// exchanged with peers built against the current numbering. Key 18 is taken by
		/// UnconfirmedGuests, which is declared here out of numeric order.
		/// </summary>
		[Key(0)]
		[DataMember(Name = "bindings", IsRequired = true)]
		public GuestBinding[] Bindings { get; internal set; }

		[Key(1)]
		[DataMember(Name = "entitiesInfo", IsRequired = true)]
		public BatchKnownEntitiesInfo[] EntitiesInfo { get; internal set; }

		/// <summary>
		/// Each element is a whole nested response of this same type, so its arrays follow the same
		/// rules recursively.
		/// </summary>
		[Key(18)]
		[DataMember(Name = "unconfirmedGuests", IsRequired = true)]
		public BatchedSynchronizeResponse[] UnconfirmedGuests { get; internal set; }
        
		/// <summary>
		/// Built once per type from every public property whose type implements ICollection, which
		/// covers all array properties here, including the obsolete and IgnoreMember ones. A newly
		/// added array property joins IsNotEmpty and ToLog automatically but not EntitiesCount.
		/// </summary>
		private static readonly PropertyInfo[] Properties = typeof (BatchedSynchronizeResponse)
			.GetProperties()
			.Where(p => typeof(ICollection).IsAssignableFrom(p.PropertyType))
			.ToArray();

		/// <summary>
		/// Sums fifteen arrays and leaves out Bindings, EntitiesInfo, CategoryBindingOld,
		/// GuestCounter, UserWalletCounter, SeriesWithCoupons and GuestReferrers; each nested
		/// unconfirmed response counts as one. Any counted array that is null, as after the
		/// parameterless constructor, throws NullReferenceException. Marked IgnoreMember and
		/// without DataMember, so neither serializer writes it.
		/// </summary>
		[IgnoreMember]
		public int EntitiesCount
		{
			get
			{
				return Guest.Length + GuestStatistics.Length + CategoryBinding.Length + 
					MagnetCard.Length + GuestCounterV2.Length + UserWalletCounterV2.Length + 
					CertificateSeries.Length + Certificates.Length + GuestLoyaltyCounter.Length +
					CouponSeries.Length + Coupons.Length + WalletBalance.Length + CardMask.Length + 
					GuestReferrersV2.Length + UnconfirmedGuests.Length;
			}
		}

		/// <summary>
		/// Null properties drop out through OfType, so this does not throw on a partly filled
		/// instance. It returns true if any collection has an item; for example, a response with
		/// only EntitiesInfo entries is not empty although EntitiesCount is 0.
		/// </summary>
		public bool IsNotEmpty()
		{
			return 
				Properties
				.Select(property => property.GetValue(this, null))
				.OfType<ICollection>()
				.Any(propertyValue => propertyValue.Count > 0);
		}

		/// <summary>
		/// Writes "Name : Count (last item)" for each non-null collection in reflection order,
		/// joined by ", ". An empty array prints "Guest : 0 ()" because a null last item formats as
		/// an empty string.
		/// </summary>
		public string ToLog()
		{
			return string.Join(", ",
				Properties
					.Select(property => new {Name = property.Name, Value = (ICollection) property.GetValue(this, null)})
					.Where(property => property.Value != null)
					.Select(property => string.Format("{0} : {1} ({2})", property.Name, property.Value.Count, property.Value.OfType<object>().LastOrDefault()))
			);
		}

		/// <summary>
		/// Служебный, для сборки ответа из отдельных компонент
		/// </summary>
		public BatchedSynchronizeResponse(
			Guest[] Guests                                  = null,
			GuestStatistics[] GuestStatisticss                       = null,
			GuestCategoryBindings[] CategoryBindingOlds              = null,
			GuestCategoryBinding[] CategoryBindings                  = null,
			MagnetCard[] MagnetCards                        = null,
			Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestCounterNum[] GuestCounters                 = null,
			Quarimex.Server.Contracts.Data.Synchronize.Counters.UserWalletCounterNum[] UserWalletCounters       = null,
			Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum[] GuestCounterV2s               = null,
			Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum[] UserWalletCounterV2s     = null,
			CertificateSeries[] CertificateSeriess          = null,
			Certificate[] Certificatess                     = null,
			GuestLoyaltyCounter[] GuestLoyaltyCounters      = null,
			CouponSeries[] SeriesWithCouponss               = null,
			CouponSeries[] CouponSeriess                    = null,
			Coupon[] Couponss                               = null,
			Operational.UserWallet[] WalletBalances         = null,
			CardMask[] CardMasks                            = null,
			GuestReferrer[] GuestReferrerss                 = null,
			GuestReferrer[] GuestReferrersV2s               = null,
			GuestBinding[] bindings = null,
			BatchKnownEntitiesInfo[] entitiesInfo = null,
			BatchedSynchronizeResponse[] unconfirmedGuests = null
			)
		{
			// Each parameter fills the property of similar name; for example, GuestReferrerss
			// fills GuestReferrers and WalletBalances fills WalletBalance. Callers using named
			// arguments must spell the parameter names as declared. Substituting empty arrays
			// keeps EntitiesCount, which reads Length directly, from throwing.
			this.Guest = Guests ?? System.Array.Empty<Guest>();
			this.GuestStatistics = GuestStatisticss ?? new GuestStatistics[0];
			this.CategoryBindingOld = CategoryBindingOlds ?? new GuestCategoryBindings[0];
			this.CategoryBinding = CategoryBindings ?? new GuestCategoryBinding[0];
			this.MagnetCard = MagnetCards ?? new MagnetCard[0];
			this.GuestCounter = GuestCounters ?? new Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestCounterNum[0];
			this.UserWalletCounter = UserWalletCounters ?? new Quarimex.Server.Contracts.Data.Synchronize.Counters.UserWalletCounterNum[0];
			this.GuestCounterV2 = GuestCounterV2s ?? new Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum[0];
			this.UserWalletCounterV2 = UserWalletCounterV2s ?? new Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum[0];
			this.CertificateSeries = CertificateSeriess ?? new Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries[0];
			this.Certificates = Certificatess ?? new Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate[0];
			this.GuestLoyaltyCounter = GuestLoyaltyCounters ?? new Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter[0];
			// SeriesWithCoupons and CouponSeries share the CouponSeries element type but are
			// separate arguments and separate wire members.
			this.SeriesWithCoupons = SeriesWithCouponss ?? new Coupons.CouponSeries[0];
			this.CouponSeries = CouponSeriess ?? new Coupons.CouponSeries[0];
			this.Coupons = Couponss ?? new Coupons.Coupon[0];
			this.WalletBalance = WalletBalances ?? Array.Empty<Operational.UserWallet>();
			this.CardMask = CardMasks ?? new CardMask[0];
			this.GuestReferrers = GuestReferrerss ?? new GuestReferrer[0];
			this.GuestReferrersV2 = GuestReferrersV2s ?? new GuestReferrer[0];
			this.Bindings = bindings ?? System.Array.Empty<GuestBinding>();
			this.EntitiesInfo = entitiesInfo ?? System.Array.Empty<BatchKnownEntitiesInfo>();
			this.UnconfirmedGuests = unconfirmedGuests ?? System.Array.Empty<BatchedSynchronizeResponse>();
		}

		[Key(3)]
		[DataMember(Name = "guests", IsRequired =  true)]
		public Guest[] Guest { get; internal set; }

		[Key(4)]
		[DataMember(Name = "guestStatisticses", IsRequired = true)]
		public GuestStatistics[] GuestStatistics { get; internal set; }

		/// <summary>
		/// Excluded from MessagePack by IgnoreMember yet still written by DataContract, where it is
		/// required, so a DataContract payload lacking "categoryBindings" fails to deserialize.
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

		[Obsolete("unknown")]
		[IgnoreMember]
		[DataMember(Name = "guestCountersNum", IsRequired = true)]
		public Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestCounterNum[] GuestCounter { get; internal set; }

		[Obsolete("unknown")]
		[IgnoreMember]
		[DataMember(Name = "guestWalletCountersNum", IsRequired = true)]
		public Quarimex.Server.Contracts.Data.Synchronize.Counters.UserWalletCounterNum[] UserWalletCounter { get; internal set; }

		[Key(7)]
		[DataMember(Name = "guestCountersNumV2", IsRequired = true)]
		public Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum[] GuestCounterV2 { get; internal set; }

		[Key(8)]
		[DataMember(Name = "guestWalletCountersNumV2", IsRequired = true)]
		public Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum[] UserWalletCounterV2 { get; internal set; }

		[Key(9)]
		[DataMember(Name = "certificateSeries", IsRequired = true)]
		public Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries[] CertificateSeries { get; internal set; }

		[Key(10)]
		[DataMember(Name = "certificates", IsRequired = true)]
		public Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate[] Certificates { get; internal set; }

		[Key(11)]
		[DataMember(Name = "guestLoyaltyCounters", IsRequired = true)]
		public Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter[] GuestLoyaltyCounter { get; internal set; }

		/// <summary>
		/// POS Version before 42, isRequired changed to false from version 7.3.3
		/// </summary>
		[Obsolete("POS Version before 42, isRequired changed to false from version 7.3.3")]
		[IgnoreMember]
		[DataMember(Name = "couponSeries", IsRequired = false)]
		public CouponSeries[] SeriesWithCoupons { get; internal set; }

		[Key(12)]
		[DataMember(Name = "series", IsRequired = true)]
		public CouponSeries[] CouponSeries { get; internal set; }

		[Key(13)]
		[DataMember(Name = "coupons", IsRequired = true)]
		public Coupon[] Coupons { get; internal set; }

		/// <summary>
		/// Serialized under the name "userWallets", while the property is WalletBalance and the
		/// constructor argument is WalletBalances.
		/// </summary>
		[Key(14)]
		[DataMember(Name = "userWallets", IsRequired = true)]
		public Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet[] WalletBalance { get; internal set; }

		[Key(15)]
		[DataMember(Name = "cardMasks", IsRequired = true)]
		public CardMask[] CardMask { get; internal set; }

		/// <summary>
		/// Unlike the other obsolete members, this one keeps a MessagePack key and is still written
		/// by both serializers alongside GuestReferrersV2, which EntitiesCount counts instead.
		/// </summary>
		[Obsolete("Use V2 instead")]
		[Key(16)]
		[DataMember(Name = "guestReferrers", IsRequired = true)]
		public GuestReferrer[] GuestReferrers { get; internal set; }

		[Key(17)]
		[DataMember(Name = "guestReferrersV2", IsRequired = true)]
		public GuestReferrer[] GuestReferrersV2 { get; internal set; }
	}
}
