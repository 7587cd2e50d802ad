/*
 * Maps each contract type of the synchronization protocol to a MessagePack formatter, and defines
 * formatters for the enums and for the plain classes and structs among them. The resolver's
 * generic GetFormatter<T> reads a static cache for T. The first time a type is asked for, that
 * cache asks the helper's Type-to-index dictionary and switch for a new formatter, so each T is
 * resolved once per process and unknown types yield null. Object formatters write a MessagePack
 * array whose slot order is the wire contract, and read it back slot by slot. Extra slots are
 * skipped and absent ones keep their defaults. Nested values are resolved through
 * options.Resolver, so the resolver callers configure must also cover Guid, string, decimal and
 * date types.
 */
using System;
using MessagePack;

#pragma warning disable SA1312 // Disable warnings about variable naming. These are auto generated.
#pragma warning disable CS0618 // Type or member is obsolete. This is auto generated.
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member. This is auto generated.

namespace MessagePack
{
    using System;
    using MessagePack;

    /// <summary>
    /// Exposes the table below through the library's IFormatterResolver contract. For any type
    /// outside the table GetFormatter&lt;T&gt; returns null, which lets a composite resolver fall
    /// through to its next member instead of failing here.
    /// </summary>
    internal class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// One shared instance serves every caller; the resolver has no instance fields, and all
        /// lookups live in static caches, so every holder of Instance sees the same formatters.
        /// </summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new GeneratedMessagePackResolver();

        /// <summary>
        /// Private, so the static Instance field is the only way to obtain this resolver.
        /// </summary>
        GeneratedMessagePackResolver()
        {
        }

        /// <summary>
        /// Does no lookup per call. The first access to FormatterCache&lt;T&gt; for a given T runs
        /// its static constructor, and later calls only read the stored field. For Guest[] this
        /// yields the ArrayFormatter from case 10; for int, which has no entry, it yields null.
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            // The result may be null; callers inside this file reach it through
            // GetFormatterWithVerify, which throws when the configured resolver chain has nothing
            // for the type.
            return FormatterCache<T>.Formatter;
        }

        /// <summary>
        /// The runtime creates one closed class per T and runs its static constructor once per T,
        /// even when several threads ask at the same time. That makes Formatter a write-once cache
        /// needing no lock.
        /// </summary>
        static class FormatterCache<T>
        {
            /// <summary>
            /// Stays null when T has no entry in the helper's table; nothing assigns it after the
            /// static constructor has run.
            /// </summary>
            internal static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            /// <summary>
            /// Runs on the first read of Formatter for this T and never again for the life of the
            /// process.
            /// </summary>
            static FormatterCache()
            {
                // Goes through the non-generic helper because the table is keyed by System.Type.
                // Each helper call builds a new formatter, but this initializer runs once per T,
                // so one instance ends up shared for each type.
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                // Leaving Formatter at its default null is how an unknown type is reported back
                // through GetFormatter<T>.
                if (f != null)
                {
                    // The helper returns object, so the cast restores the typed interface. If a
                    // table entry paired a type with a formatter for another type, this cast would
                    // throw InvalidCastException inside the type initializer. Every later access
                    // to that T's cache would then fail with TypeInitializationException.
                    Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }
    }

    /// <summary>
    /// Turns a System.Type into a formatter in two steps: the dictionary gives a small integer, and
    /// the switch in GetFormatter builds the formatter for that integer. The two must agree index
    /// for index, so adding a type means adding it to both with the same number.
    /// </summary>
    internal static class GeneratedMessagePackResolverGetFormatterHelper
    {
        /// <summary>
        /// Keys compare by exact Type identity. A derived class, a List&lt;Guest&gt; where Guest[]
        /// is registered, or a property declared as List&lt;X&gt; rather than ICollection&lt;X&gt;
        /// matches no entry and falls through to null.
        /// </summary>
        static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

        /// <summary>
        /// Runs once, before the first GetFormatter call, so the table is complete before any
        /// lookup and is only read afterwards; Dictionary supports concurrent readers as long as
        /// nothing writes.
        /// </summary>
        static GeneratedMessagePackResolverGetFormatterHelper()
        {
            // The initial capacity of 94 equals the number of entries, indexes 0 through 93, so
            // filling the table needs no resize. Entries fall into groups: arrays of contract
            // types (0 to 16), a nullable enum (17), a concrete List (18), ICollection and IList
            // interfaces (19 to 31), enums (32 to 52), and classes or structs (53 to 93).
            lookup = new global::System.Collections.Generic.Dictionary<Type, int>(94)
            {
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate[]), 0 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries[]), 1 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter[]), 2 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum[]), 3 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum[]), 4 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.Coupon[]), 5 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeries[]), 6 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfo[]), 7 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse[]), 8 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask[]), 9 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest[]), 10 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding[]), 11 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding[]), 12 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer[]), 13 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestStatistics[]), 14 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard[]), 15 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet[]), 16 },
                {typeof(global::System.Nullable<global::jalneLio.Common.Enums.WalletNotificationType>), 17 },
                {typeof(global::System.Collections.Generic.List<global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter.CounterValue>), 18 },
                {typeof(global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntry>), 19 },
                {typeof(global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory>), 20 },
                {typeof(global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettings>), 21 },
                {typeof(global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory>), 22 },
                {typeof(global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter>), 23 },
                {typeof(global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign>), 24 },
                {typeof(global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding>), 25 },
                {typeof(global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Program>), 26 },
                {typeof(global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet>), 27 },
                {typeof(global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommand>), 28 },
                {typeof(global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction>), 29 },
                {typeof(global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding>), 30 },
                {typeof(global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition>), 31 },
                {typeof(global::Quarimex.Server.Contracts.ErrorDetails), 32 },
                {typeof(global::Quarimex.Server.Contracts.ResponseStatus), 33 },
                {typeof(global::Quarimex.Server.Contracts.Data.GuestCategoryMasksMode), 34 },
                {typeof(global::Quarimex.Server.Contracts.Data.GuestsCheckinMode), 35 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedEntityType), 36 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportState), 37 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSection), 38 },
                {typeof(global::Quarimex.Server.Contracts.Versioning.GlobalContractsVersion), 39 },
                {typeof(global::jalneLio.Common.Enums.CertificateStatus), 40 },
                {typeof(global::jalneLio.Common.Enums.CertificateType), 41 },
                {typeof(global::jalneLio.Common.Enums.CounterMetric), 42 },
                {typeof(global::jalneLio.Common.Enums.CounterPeriod), 43 },
                {typeof(global::jalneLio.Common.Enums.CounterReadiness), 44 },
                {typeof(global::jalneLio.Common.Enums.CustomCounterType), 45 },
                {typeof(global::jalneLio.Common.Enums.PersonalDataConsentStatus), 46 },
                {typeof(global::jalneLio.Common.Enums.PosSyncMode), 47 },
                {typeof(global::jalneLio.Common.Enums.ProgramType), 48 },
                {typeof(global::jalneLio.Common.Enums.RefillType), 49 },
                {typeof(global::jalneLio.Common.Enums.Sex), 50 },
                {typeof(global::jalneLio.Common.Enums.SourceOfChange), 51 },
                {typeof(global::jalneLio.Common.Enums.WalletNotificationType), 52 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter.CounterValue), 53 },
                {typeof(global::Quarimex.Server.Contracts.ServerToPOSResponse), 54 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.UniformSynchronizeResponse), 55 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate), 56 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries), 57 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter), 58 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.AbstractGuestCounter), 59 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum), 60 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum), 61 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.Coupon), 62 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeries), 63 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfo), 64 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse), 65 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask), 66 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest), 67 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding), 68 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding), 69 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer), 70 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestStatistics), 71 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLink), 72 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard), 73 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet), 74 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.PosExchangeInfo), 75 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReport), 76 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommand), 77 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommandsRequest), 78 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommandsResponse), 79 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntry), 80 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory), 81 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettings), 82 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory), 83 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter), 84 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign), 85 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction), 86 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding), 87 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition), 88 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding), 89 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.OrganizationSettings), 90 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Program), 91 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.SynchronizeSettingsResponse), 92 },
                {typeof(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet), 93 },
            };
        }

        /// <summary>
        /// Returns a newly built formatter boxed as object, or null when the type has no entry.
        /// Example: typeof(Coupon[]) gives key 5, and case 5 returns an ArrayFormatter for Coupon.
        /// That formatter writes each element with the Coupon formatter, which the resolver chain
        /// obtains from case 62.
        /// </summary>
        internal static object GetFormatter(Type t)
        {
            // Filled by TryGetValue; its value only matters when the lookup succeeds.
            int key;
            // TryGetValue turns the common miss into a plain false instead of an exception. Such
            // misses include typeof(int) or typeof(Guid), which other resolvers in the chain
            // handle.
            if (!lookup.TryGetValue(t, out key))
            {
                // A miss is an expected outcome, so it is signalled with null and never thrown.
                return null;
            }

            // Each case number repeats the dictionary value of one type, so a renumbered entry
            // must be renumbered in both places at once.
            switch (key)
            {
                // The library's ArrayFormatter writes nil for a null array, and otherwise an array
                // header followed by each element through the formatter for the element type.
                // Cases 0 to 16 all follow that pattern for their element types.
                case 0: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate>();
                case 1: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries>();
                case 2: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter>();
                case 3: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum>();
                case 4: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum>();
                case 5: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.Coupon>();
                case 6: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeries>();
                case 7: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfo>();
                // An array of BatchedSynchronizeResponse lets one batch carry further batches;
                // BatchedSynchronizeResponseFormatter uses it for its UnconfirmedGuests slot.
                case 8: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse>();
                case 9: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask>();
                case 10: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest>();
                case 11: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding>();
                case 12: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding>();
                case 13: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer>();
                case 14: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestStatistics>();
                case 15: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard>();
                case 16: return new global::MessagePack.Formatters.ArrayFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet>();
                // NullableFormatter writes nil when the value is missing, and otherwise hands the
                // underlying enum to its formatter, which is case 52.
                case 17: return new global::MessagePack.Formatters.NullableFormatter<global::jalneLio.Common.Enums.WalletNotificationType>();
                // A concrete List of counter values; each element is a struct and goes through
                // CounterValueFormatter from case 53.
                case 18: return new global::MessagePack.Formatters.ListFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter.CounterValue>();
                // InterfaceCollectionFormatter2 is the library formatter for members declared as
                // ICollection<T>; cases 19 to 27 apply only when the declared type is exactly that
                // interface over the listed element.
                case 19: return new global::MessagePack.Formatters.InterfaceCollectionFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntry>();
                case 20: return new global::MessagePack.Formatters.InterfaceCollectionFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory>();
                case 21: return new global::MessagePack.Formatters.InterfaceCollectionFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettings>();
                case 22: return new global::MessagePack.Formatters.InterfaceCollectionFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory>();
                case 23: return new global::MessagePack.Formatters.InterfaceCollectionFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter>();
                case 24: return new global::MessagePack.Formatters.InterfaceCollectionFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign>();
                case 25: return new global::MessagePack.Formatters.InterfaceCollectionFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding>();
                case 26: return new global::MessagePack.Formatters.InterfaceCollectionFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Program>();
                case 27: return new global::MessagePack.Formatters.InterfaceCollectionFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet>();
                // InterfaceListFormatter2 handles members declared as IList<T>.
                // MarketingCampaignFormatter uses case 30 for its three binding lists, and
                // MarketingCampaignActionConditionBindingFormatter uses cases 29 and 31 for
                // Actions and Conditions.
                case 28: return new global::MessagePack.Formatters.InterfaceListFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommand>();
                case 29: return new global::MessagePack.Formatters.InterfaceListFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction>();
                case 30: return new global::MessagePack.Formatters.InterfaceListFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding>();
                case 31: return new global::MessagePack.Formatters.InterfaceListFormatter2<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition>();
                // Cases 32 to 52 return the enum formatters defined later in this file. All of
                // them write the enum as a bare integer, most as int and two as byte.
                case 32: return new MessagePack.Quarimex.Server.Contracts.ErrorDetailsFormatter();
                case 33: return new MessagePack.Quarimex.Server.Contracts.ResponseStatusFormatter();
                case 34: return new MessagePack.Quarimex.Server.Contracts.Data.GuestCategoryMasksModeFormatter();
                case 35: return new MessagePack.Quarimex.Server.Contracts.Data.GuestsCheckinModeFormatter();
                case 36: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedEntityTypeFormatter();
                case 37: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportStateFormatter();
                case 38: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSectionFormatter();
                case 39: return new MessagePack.Quarimex.Server.Contracts.Versioning.GlobalContractsVersionFormatter();
                case 40: return new MessagePack.jalneLio.Common.Enums.CertificateStatusFormatter();
                case 41: return new MessagePack.jalneLio.Common.Enums.CertificateTypeFormatter();
                case 42: return new MessagePack.jalneLio.Common.Enums.CounterMetricFormatter();
                case 43: return new MessagePack.jalneLio.Common.Enums.CounterPeriodFormatter();
                case 44: return new MessagePack.jalneLio.Common.Enums.CounterReadinessFormatter();
                case 45: return new MessagePack.jalneLio.Common.Enums.CustomCounterTypeFormatter();
                case 46: return new MessagePack.jalneLio.Common.Enums.PersonalDataConsentStatusFormatter();
                case 47: return new MessagePack.jalneLio.Common.Enums.PosSyncModeFormatter();
                case 48: return new MessagePack.jalneLio.Common.Enums.ProgramTypeFormatter();
                case 49: return new MessagePack.jalneLio.Common.Enums.RefillTypeFormatter();
                case 50: return new MessagePack.jalneLio.Common.Enums.SexFormatter();
                case 51: return new MessagePack.jalneLio.Common.Enums.SourceOfChangeFormatter();
                case 52: return new MessagePack.jalneLio.Common.Enums.WalletNotificationTypeFormatter();
                // CounterValue is a struct, so its formatter writes no nil and rejects nil when
                // reading.
                case 53: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter.CounterValueFormatter();
                // Some formatters are declared as nested types inside the contract classes
                // themselves and are reached through the global:: path; others live in the
                // MessagePack-prefixed namespaces of this file. The switch treats both kinds
                // alike.
                case 54: return new global::Quarimex.Server.Contracts.ServerToPOSResponse.ServerToPOSResponseFormatter();
                // Entities and Settings inside this response are written through cases 65 and 92,
                // so building it pulls those formatters into the cache on first use.
                case 55: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.UniformSynchronizeResponseFormatter();
                case 56: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateFormatter();
                case 57: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeriesFormatter();
                case 58: return new global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter.GuestLoyaltyCounterFormatter();
                // The abstract counter type has its own entry, so a member declared as
                // AbstractGuestCounter is formatted by the formatter nested in that type, not by
                // the ones for its derived classes.
                case 59: return new global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.AbstractGuestCounter.AbstractGuestCounterFormatter();
                case 60: return new global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum.GuestCounterNumFormatter();
                case 61: return new global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum.UserWalletCounterNumFormatter();
                case 62: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponFormatter();
                case 63: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeriesFormatter();
                case 64: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfoFormatter();
                case 65: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponseFormatter();
                case 66: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMaskFormatter();
                case 67: return new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest.GuestFormatter();
                case 68: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBindingFormatter();
                case 69: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBindingFormatter();
                case 70: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrerFormatter();
                case 71: return new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestStatistics.GuestStatisticsFormatter();
                case 72: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLinkFormatter();
                case 73: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCardFormatter();
                case 74: return new global::Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet.UserWalletFormatter();
                case 75: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.PosExchangeInfoFormatter();
                case 76: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportFormatter();
                case 77: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommandFormatter();
                case 78: return new global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommandsRequest.ServerCommandsRequestFormatter();
                case 79: return new global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommandsResponse.ServerCommandsResponseFormatter();
                case 80: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntryFormatter();
                case 81: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategoryFormatter();
                case 82: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettingsFormatter();
                case 83: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategoryFormatter();
                case 84: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounterFormatter();
                case 85: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignFormatter();
                case 86: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionFormatter();
                case 87: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBindingFormatter();
                case 88: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignConditionFormatter();
                case 89: return new MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBindingFormatter();
                case 90: return new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.OrganizationSettings.OrganizationSettingsFormatter();
                case 91: return new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Program.ProgramFormatter();
                case 92: return new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.SynchronizeSettingsResponse.SynchronizeSettingsResponseFormatter();
                case 93: return new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet.WalletFormatter();
                // No stored key reaches this branch, since every value 0 to 93 has a case; it
                // gives the method a return on every path.
                default: return null;
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
#pragma warning restore 414
#pragma warning restore 219
#pragma warning restore 164
#pragma warning restore CS1591
#pragma warning restore SA1312

namespace MessagePack.Quarimex.Server.Contracts
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Writes ErrorDetails as its underlying number and reads it back with a plain cast. Nothing
    /// checks that a number read from the wire names a defined member, so a value unknown to this
    /// side passes through as an unnamed enum value.
    /// </summary>
    internal sealed class ErrorDetailsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.ErrorDetails>
    {

        /// <summary>
        /// The int cast lets the writer choose the shortest MessagePack integer form. A member with
        /// value 3 goes out as the single byte 0x03, and -1 also fits in one byte as a negative
        /// fixint.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.ErrorDetails value, MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        /// <summary>
        /// ReadInt32 accepts any MessagePack integer encoding whose value fits in an int, so the
        /// width the peer chose does not matter.
        /// </summary>
        public global::Quarimex.Server.Contracts.ErrorDetails Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::Quarimex.Server.Contracts.ErrorDetails)reader.ReadInt32();
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Same bare-integer layout as ErrorDetails. No array header or nil is involved, so a
    /// ResponseStatus field takes exactly one MessagePack integer wherever it appears.
    /// </summary>
    internal sealed class ResponseStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.ResponseStatus>
    {

        /// <summary>
        /// A default ResponseStatus, whose underlying value is 0, is written as the single byte
        /// 0x00.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.ResponseStatus value, MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        /// <summary>
        /// The cast accepts any int, defined member or not; code that switches on the result needs
        /// a default branch for numbers it does not know.
        /// </summary>
        public global::Quarimex.Server.Contracts.ResponseStatus Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::Quarimex.Server.Contracts.ResponseStatus)reader.ReadInt32();
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Unlike most enums here, this one travels as a byte: the serializer casts to byte and the
    /// reader uses ReadByte, so both sides must keep that width.
    /// </summary>
    internal sealed class GuestCategoryMasksModeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.GuestCategoryMasksMode>
    {

        /// <summary>
        /// Only the range 0 to 255 fits the byte form; values up to 127 become a single fixint
        /// byte, and 128 to 255 take the two-byte uint8 form.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.GuestCategoryMasksMode value, MessagePackSerializerOptions options)
        {
            writer.Write((byte)value);
        }

        /// <summary>
        /// ReadByte expects an integer in the byte range, so a peer must not write this field as a
        /// wider int with a larger value.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.GuestCategoryMasksMode Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::Quarimex.Server.Contracts.Data.GuestCategoryMasksMode)reader.ReadByte();
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// GuestsCheckinMode uses the int form like most enums here, so values beyond the byte range
    /// remain representable.
    /// </summary>
    internal sealed class GuestsCheckinModeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.GuestsCheckinMode>
    {

        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.GuestsCheckinMode value, MessagePackSerializerOptions options)
        {
            // The writer picks the encoding by value, so small members take one byte on the wire.
            writer.Write((int)value);
        }

        public global::Quarimex.Server.Contracts.Data.GuestsCheckinMode Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // The number is cast straight to the enum without validation.
            return (global::Quarimex.Server.Contracts.Data.GuestsCheckinMode)reader.ReadInt32();
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Reads and writes a Certificate as a 14-slot MessagePack array in the fixed order Id, Number,
    /// SeriesId, CertificateType, Status, Nominal, Balance, LifeTimeDays, IssueDate,
    /// ActivationDate, BlockDate, BlockReason, GuestId, IsDeleted. The slot index is the field's
    /// identity on the wire, so reordering breaks every peer.
    /// </summary>
    internal sealed class CertificateFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate>
    {

        /// <summary>
        /// Writes the header and then one value per slot, in slot order; the order here must match
        /// the case numbers in Deserialize.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate value, MessagePackSerializerOptions options)
        {
            // A null certificate becomes a single nil instead of an array, which the matching
            // Deserialize turns back into null.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // Nested values are resolved through options.Resolver rather than through this file's
            // resolver directly, so the resolver the caller configured decides how Guid, string,
            // decimal and date values are encoded.
            var formatterResolver = options.Resolver;
            // The count in the header must equal the number of values written below. Declaring 14
            // and writing fewer would shift every later item in the stream and corrupt the rest of
            // the message.
            writer.WriteArrayHeader(14);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Number, options);
            // SeriesId is a nullable Guid, so it is written through the library's nullable
            // formatter, which emits nil when no series is set.
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Serialize(ref writer, value.SeriesId, options);
            // Enum slots go through the resolver and end up in CertificateTypeFormatter and
            // CertificateStatusFormatter from this file, both written as integers.
            formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CertificateType>().Serialize(ref writer, value.CertificateType, options);
            formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CertificateStatus>().Serialize(ref writer, value.Status, options);
            // Nominal and Balance are both decimals in adjacent slots 5 and 6, so swapping their
            // order would not fail on read but would exchange the two amounts.
            formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Nominal, options);
            formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Balance, options);
            // Plain int and bool values skip the resolver; the writer puts them down directly in
            // their shortest integer or boolean form.
            writer.Write(value.LifeTimeDays);
            formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Serialize(ref writer, value.IssueDate, options);
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Serialize(ref writer, value.ActivationDate, options);
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Serialize(ref writer, value.BlockDate, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.BlockReason, options);
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Serialize(ref writer, value.GuestId, options);
            // IsDeleted is the last slot, index 13; a reader that knows only 13 slots drops it and
            // leaves its own IsDeleted false.
            writer.Write(value.IsDeleted);
        }

        /// <summary>
        /// Builds the certificate from whatever number of slots the input holds. Known slots set
        /// their property, unknown ones are skipped, and properties without a slot keep the value
        /// the constructor gave them.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // TryReadNil consumes a nil marker when one is present; otherwise the reader stays on
            // the array header.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises reader.Depth and throws once it exceeds the nesting limit set in
            // options.Security. The decrement at the end keeps the count correct for sibling
            // objects read afterwards.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The length comes from the data, not from the 14 written by Serialize, so peers with
            // older or newer layouts can still exchange certificates.
            var length = reader.ReadArrayHeader();

            // The object is created with its parameterless constructor and filled through setters,
            // so the type must keep both a public parameterless constructor and settable
            // properties.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate();

            // Example: a 12-element array fills Id through BlockReason, while GuestId and
            // IsDeleted keep their initial values. A 16-element array fills all 14 properties and
            // skips slots 14 and 15.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Number = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.SeriesId = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.CertificateType = formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CertificateType>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.Status = formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CertificateStatus>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        ____result.Nominal = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                        break;
                    case 6:
                        ____result.Balance = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                        break;
                    case 7:
                        // LifeTimeDays is read with ReadInt32 directly, matching the direct
                        // writer.Write on the way out.
                        ____result.LifeTimeDays = reader.ReadInt32();
                        break;
                    case 8:
                        ____result.IssueDate = formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Deserialize(ref reader, options);
                        break;
                    case 9:
                        ____result.ActivationDate = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Deserialize(ref reader, options);
                        break;
                    case 10:
                        ____result.BlockDate = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Deserialize(ref reader, options);
                        break;
                    case 11:
                        ____result.BlockReason = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 12:
                        ____result.GuestId = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Deserialize(ref reader, options);
                        break;
                    case 13:
                        ____result.IsDeleted = reader.ReadBoolean();
                        break;
                    // Skip consumes one whole value of any type, including nested arrays and maps,
                    // so the reader stays aligned on the next slot.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Undoes the DepthStep before the object is handed to the caller, so the next sibling
            // starts at the same depth.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A certificate series travels as a 4-slot array: Id, Name, ProductCode, IsDeleted. The two
    /// strings sit next to each other, so their order is the only thing that tells them apart on
    /// the wire.
    /// </summary>
    internal sealed class CertificateSeriesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries>
    {

        /// <summary>
        /// Writes the four slots in key order after a header of 4.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries value, MessagePackSerializerOptions options)
        {
            // A null series is one nil byte instead of an array.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Must stay equal to the four values written after it.
            writer.WriteArrayHeader(4);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProductCode, options);
            writer.Write(value.IsDeleted);
        }

        /// <summary>
        /// Fills a new series from the slots present, skipping unknown ones; a 3-slot input from a
        /// peer without IsDeleted leaves IsDeleted false.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Counts this array against the nesting limit in options.Security; the decrement at
            // the end undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The header's count, not the constant 4, drives the loop below.
            var length = reader.ReadArrayHeader();

            // Setter-based construction: slots missing from the input keep the defaults of the
            // parameterless constructor.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.ProductCode = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.IsDeleted = reader.ReadBoolean();
                        break;
                    // Slots past index 3 are consumed without effect.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Balances the DepthStep above.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Wraps one synchronization answer as a 3-slot array: the entity batch, the settings, and the
    /// IsLastBatch flag. The type is built through a three-argument constructor, so its formatter
    /// gathers values into locals first.
    /// </summary>
    internal sealed class UniformSynchronizeResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.UniformSynchronizeResponse>
    {

        /// <summary>
        /// Writes Entities and Settings through their own formatters, so the whole batch and
        /// settings payload nests inside slots 0 and 1.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.UniformSynchronizeResponse value, MessagePackSerializerOptions options)
        {
            // A null response becomes one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Three values follow: two nested objects and one bool.
            writer.WriteArrayHeader(3);
            // Entities goes through BatchedSynchronizeResponseFormatter (case 65), which writes
            // nil when the batch is null.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse>().Serialize(ref writer, value.Entities, options);
            // Settings is written by the formatter nested in SynchronizeSettingsResponse (case
            // 92).
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.SynchronizeSettingsResponse>().Serialize(ref writer, value.Settings, options);
            // A bare boolean; a reader seeing it must be on slot 2.
            writer.Write(value.IsLastBatch);
        }

        /// <summary>
        /// Reads the three slots into locals and calls the constructor once the loop has finished.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.UniformSynchronizeResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // One depth level for this wrapper; the nested batch and settings formatters each add
            // their own level while they read.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // The locals start at their defaults, so a slot missing from the input reaches the
            // constructor as null or false.
            var __Entities__ = default(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse);
            var __Settings__ = default(global::Quarimex.Server.Contracts.Data.Synchronize.Settings.SynchronizeSettingsResponse);
            var __IsLastBatch__ = default(bool);

            // The loop runs over the count stored in the data; slot 3 and beyond are skipped.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Entities__ = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __Settings__ = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.SynchronizeSettingsResponse>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __IsLastBatch__ = reader.ReadBoolean();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Example: a 2-slot array from a peer that does not send IsLastBatch yields a response
            // whose IsLastBatch is false.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.UniformSynchronizeResponse(__Entities__, __Settings__, __IsLastBatch__);
            // Balances the DepthStep above, after the constructor has run.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Formats the CounterValue struct as a 2-slot array of CounterId and Value. As a struct it has
    /// no null form: the writer never emits nil and the reader refuses it.
    /// </summary>
    internal sealed class CounterValueFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter.CounterValue>
    {

        /// <summary>
        /// No null check, since a struct value is always present; every value becomes a header of 2
        /// followed by the Guid and the decimal.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter.CounterValue value, MessagePackSerializerOptions options)
        {
            var formatterResolver = options.Resolver;
            // Fixed at two slots, CounterId then Value.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.CounterId, options);
            formatterResolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.Value, options);
        }

        /// <summary>
        /// Reads CounterId and Value into locals and passes them to the struct's two-argument
        /// constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter.CounterValue Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Nil cannot stand for a struct, so instead of returning a default value this throws,
            // and the exception ends the whole read.
            if (reader.TryReadNil())
            {
                // A List of counter values that contains a nil element fails here rather than
                // yielding a zeroed entry.
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            // Raises the depth count like the class formatters do, and the end of the method
            // lowers it again.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // Both locals start at default, so a 1-slot array gives Value 0 and an empty array
            // gives a default CounterId.
            var __CounterId__ = default(global::System.Guid);
            var __Value__ = default(decimal);

            // Slots beyond index 1 are skipped, so a newer peer may append fields.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __CounterId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __Value__ = formatterResolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            // The constructor receives whatever was read or the defaults; the struct has no setter
            // path.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter.CounterValue(__CounterId__, __Value__);
            // Lowered after construction, matching the DepthStep above.
            reader.Depth--;
            return ____result;
        }
    }

}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Coupons
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Coupon travels as a 6-slot array: Id, Number, WhenActivated, IsDeleted, Reusable,
    /// CouponSerieId. IsDeleted and Reusable are adjacent booleans, so a change in their order
    /// would not fail on read but would quietly exchange their meanings.
    /// </summary>
    internal sealed class CouponFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.Coupon>
    {

        /// <summary>
        /// Writes the six slots in key order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.Coupon value, MessagePackSerializerOptions options)
        {
            // A null coupon is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Six values must follow this header exactly.
            writer.WriteArrayHeader(6);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Number, options);
            // WhenActivated is a nullable DateTimeOffset; an unactivated coupon carries nil in
            // slot 2.
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Serialize(ref writer, value.WhenActivated, options);
            writer.Write(value.IsDeleted);
            writer.Write(value.Reusable);
            // The series id is the last slot, index 5; readers with a 5-slot layout leave it at
            // its default.
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.CouponSerieId, options);
        }

        /// <summary>
        /// Setter-based reader: each known slot assigns one property, and unknown slots are
        /// skipped.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.Coupon Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Counted against the nesting limit and undone before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored length drives the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor, then filled slot by slot.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.Coupon();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Number = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.WhenActivated = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTimeOffset>>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.IsDeleted = reader.ReadBoolean();
                        break;
                    case 4:
                        ____result.Reusable = reader.ReadBoolean();
                        break;
                    case 5:
                        ____result.CouponSerieId = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    // Slot 6 and later are skipped whole.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Restores the depth raised at the start.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Coupons
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A coupon series travels as 3 slots: Id, Name, WhenCreated. WhenCreated is a DateTime, unlike
    /// the DateTimeOffset slots of Coupon and Certificate, so its encoding follows the resolver's
    /// DateTime formatter.
    /// </summary>
    internal sealed class CouponSeriesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeries>
    {

        /// <summary>
        /// Writes the three slots in key order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeries value, MessagePackSerializerOptions options)
        {
            // A null series is written as nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Three values follow.
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.WhenCreated, options);
        }

        /// <summary>
        /// Reads the slots present into a new series.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeries Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth and throws past the configured limit.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The count from the data, not the constant 3, bounds the loop.
            var length = reader.ReadArrayHeader();

            // Missing slots leave the constructor's values in place.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeries();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.WhenCreated = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        break;
                    // Unknown slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored before return.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Describes one entity the POS already knows: EntityType, KnownRevision, EntityId, as a 3-slot
    /// array. The type is immutable from the formatter's view and is built through its constructor.
    /// </summary>
    internal sealed class BatchKnownEntitiesInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfo>
    {

        /// <summary>
        /// Writes the enum, the revision and the optional id in that order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfo value, MessagePackSerializerOptions options)
        {
            // A null entry in the surrounding array is written as nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Three values follow.
            writer.WriteArrayHeader(3);
            // EntityType goes through BatchedEntityTypeFormatter and is written as an int.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedEntityType>().Serialize(ref writer, value.EntityType, options);
            // KnownRevision is a long written directly. The writer picks the shortest integer
            // form, so revision 5 costs one byte, while values beyond the int range take the
            // 64-bit form that ReadInt64 reads back.
            writer.Write(value.KnownRevision);
            // EntityId is nullable, so an entry may name a type and revision without a specific
            // entity.
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Serialize(ref writer, value.EntityId, options);
        }

        /// <summary>
        /// Collects the three slots into locals and builds the object through its constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfo Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises reader.Depth; lowered again before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();
            // Starts at the enum's default, the value 0, if slot 0 is absent.
            var __EntityType__ = default(global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedEntityType);
            // A missing revision reaches the constructor as 0.
            var __KnownRevision__ = default(long);
            var __EntityId__ = default(global::System.Nullable<global::System.Guid>);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __EntityType__ = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedEntityType>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        // Read with ReadInt64 to match the long written by Serialize.
                        __KnownRevision__ = reader.ReadInt64();
                        break;
                    case 2:
                        __EntityId__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Deserialize(ref reader, options);
                        break;
                    // Extra trailing slots are consumed and dropped.
                    default:
                        reader.Skip();
                        break;
                }
            }
            // The constructor receives the read values or their defaults.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfo(__EntityType__, __KnownRevision__, __EntityId__);
            // Balances the DepthStep above.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// The main batch payload as a 19-slot array of entity arrays. Slot 2 is written as nil and
    /// ignored on read, which keeps Guest and every later member at their fixed positions. Each
    /// member is an array of contract objects formatted through cases 0 to 16, and
    /// UnconfirmedGuests can nest further batches.
    /// </summary>
    internal sealed class BatchedSynchronizeResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse>
    {

        /// <summary>
        /// Writes each collection member in slot order, with nil standing in both for a null member
        /// and for the unused slot 2.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse value, MessagePackSerializerOptions options)
        {
            // A null batch becomes one nil; UniformSynchronizeResponseFormatter relies on this
            // when its Entities is null.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Nineteen values must follow, including the nil placeholder in slot 2.
            writer.WriteArrayHeader(19);
            // Slot 0: the id pairs, written through the GuestBinding array formatter.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding[]>().Serialize(ref writer, value.Bindings, options);
            // Slot 1: the known-entity entries, each written by BatchKnownEntitiesInfoFormatter.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfo[]>().Serialize(ref writer, value.EntitiesInfo, options);
            // Slot 2 carries no property. It is always nil so that Guest stays at 3,
            // GuestStatistics at 4, and so on; the reader has no case 2 and drops the value
            // through Skip.
            writer.WriteNil();
            // From here on a null property is written as nil by the array formatter, and a
            // non-null one as an array with one entry per element.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest[]>().Serialize(ref writer, value.Guest, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestStatistics[]>().Serialize(ref writer, value.GuestStatistics, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding[]>().Serialize(ref writer, value.CategoryBinding, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard[]>().Serialize(ref writer, value.MagnetCard, options);
            // The two counter arrays, slots 7 and 8, go through formatters nested in their own
            // types (cases 60 and 61).
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum[]>().Serialize(ref writer, value.GuestCounterV2, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum[]>().Serialize(ref writer, value.UserWalletCounterV2, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries[]>().Serialize(ref writer, value.CertificateSeries, options);
            // Certificates follow their series, slots 9 and 10; the order in this array does not
            // have to follow any dependency between them, only the slot numbers matter.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate[]>().Serialize(ref writer, value.Certificates, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter[]>().Serialize(ref writer, value.GuestLoyaltyCounter, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeries[]>().Serialize(ref writer, value.CouponSeries, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.Coupon[]>().Serialize(ref writer, value.Coupons, options);
            // WalletBalance holds UserWallet elements, written by the formatter nested in that
            // type (case 74).
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet[]>().Serialize(ref writer, value.WalletBalance, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask[]>().Serialize(ref writer, value.CardMask, options);
            // GuestReferrers and GuestReferrersV2 share the element type; only their slot index,
            // 16 or 17, tells them apart on the wire.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer[]>().Serialize(ref writer, value.GuestReferrers, options);
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer[]>().Serialize(ref writer, value.GuestReferrersV2, options);
            // UnconfirmedGuests holds further batches, so this formatter reaches itself again
            // through the resolver. On read, each nested level passes DepthStep, which bounds how
            // deep such nesting may go.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse[]>().Serialize(ref writer, value.UnconfirmedGuests, options);
        }

        /// <summary>
        /// Setter-based reader for the 19 slots. Slot 2 and any slot past 18 fall into the default
        /// branch and are skipped.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Nil yields a null batch.
            if (reader.TryReadNil())
            {
                return null;
            }

            // One level for this batch; nested UnconfirmedGuests batches each add another.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // A shorter array from an older peer leaves the later collection properties at their
            // constructor values.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor and filled through setters.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Bindings = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding[]>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.EntitiesInfo = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchKnownEntitiesInfo[]>().Deserialize(ref reader, options);
                        break;
                    // Jumping from case 1 to case 3 is what routes slot 2 to the default branch.
                    case 3:
                        ____result.Guest = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.Guest[]>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.GuestStatistics = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestStatistics[]>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        ____result.CategoryBinding = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding[]>().Deserialize(ref reader, options);
                        break;
                    case 6:
                        ____result.MagnetCard = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard[]>().Deserialize(ref reader, options);
                        break;
                    case 7:
                        ____result.GuestCounterV2 = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.GuestCounterNum[]>().Deserialize(ref reader, options);
                        break;
                    case 8:
                        ____result.UserWalletCounterV2 = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.CountersV2.UserWalletCounterNum[]>().Deserialize(ref reader, options);
                        break;
                    case 9:
                        ____result.CertificateSeries = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.CertificateSeries[]>().Deserialize(ref reader, options);
                        break;
                    case 10:
                        ____result.Certificates = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Certificates.Certificate[]>().Deserialize(ref reader, options);
                        break;
                    case 11:
                        ____result.GuestLoyaltyCounter = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Counters.GuestLoyaltyCounter[]>().Deserialize(ref reader, options);
                        break;
                    case 12:
                        ____result.CouponSeries = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.CouponSeries[]>().Deserialize(ref reader, options);
                        break;
                    case 13:
                        ____result.Coupons = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Coupons.Coupon[]>().Deserialize(ref reader, options);
                        break;
                    case 14:
                        ____result.WalletBalance = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Operational.UserWallet[]>().Deserialize(ref reader, options);
                        break;
                    case 15:
                        ____result.CardMask = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask[]>().Deserialize(ref reader, options);
                        break;
                    case 16:
                        ____result.GuestReferrers = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer[]>().Deserialize(ref reader, options);
                        break;
                    case 17:
                        ____result.GuestReferrersV2 = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer[]>().Deserialize(ref reader, options);
                        break;
                    case 18:
                        // The nested batches are read by this same formatter through the array
                        // formatter of case 8.
                        ____result.UnconfirmedGuests = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedSynchronizeResponse[]>().Deserialize(ref reader, options);
                        break;
                    // Handles slot 2 and any slot beyond 18 alike by skipping the whole value.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Restores the depth raised for this batch.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// BatchedEntityType is slot 0 of each BatchKnownEntitiesInfo and travels as an int.
    /// </summary>
    internal sealed class BatchedEntityTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedEntityType>
    {

        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedEntityType value, MessagePackSerializerOptions options)
        {
            // Written as a bare integer, one byte for members up to 127.
            writer.Write((int)value);
        }

        public global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedEntityType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without checking that the number is a defined member.
            return (global::Quarimex.Server.Contracts.Data.Synchronize.Guests.BatchedEntityType)reader.ReadInt32();
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A card mask travels as 4 slots: Id, Mask, IsDeleted, SortOrder. SortOrder is a bare int at
    /// the end, so a 3-slot input leaves it at its constructor value.
    /// </summary>
    internal sealed class CardMaskFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask>
    {

        /// <summary>
        /// Writes the four slots in key order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask value, MessagePackSerializerOptions options)
        {
            // A null mask is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Four values follow.
            writer.WriteArrayHeader(4);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Mask, options);
            writer.Write(value.IsDeleted);
            // SortOrder is written directly; 0 costs a single byte.
            writer.Write(value.SortOrder);
        }

        /// <summary>
        /// Setter-based reader over the slots present.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth and throws past the limit.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.CardMask();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Mask = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.IsDeleted = reader.ReadBoolean();
                        break;
                    case 3:
                        // Read with ReadInt32 to match the direct write.
                        ____result.SortOrder = reader.ReadInt32();
                        break;
                    // Unknown slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Pairs a main-server id with a POS id as a 2-slot array of Guids, built through the type's
    /// constructor. Both slots have the same type, so their order is the only thing that says which
    /// id is which.
    /// </summary>
    internal sealed class GuestBindingFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding>
    {

        /// <summary>
        /// Writes MainServerId first, then PosId.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding value, MessagePackSerializerOptions options)
        {
            // A null binding is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Exactly two Guid values follow.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.MainServerId, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.PosId, options);
        }

        /// <summary>
        /// Reads both Guids into locals and passes them to the two-argument constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();
            // A missing slot leaves a default Guid for the constructor.
            var __MainServerId__ = default(global::System.Guid);
            var __PosId__ = default(global::System.Guid);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __MainServerId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __PosId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    // Slots past index 1 are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Constructor call after the loop, so the object is never seen half-filled.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestBinding(__MainServerId__, __PosId__);
            // Balances the DepthStep above.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Links a guest to a category with a deletion flag, as a 3-slot array built through the
    /// constructor: GuestId, CategoryId, IsDeleted.
    /// </summary>
    internal sealed class GuestCategoryBindingFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding>
    {

        /// <summary>
        /// Writes the two Guids and then the flag.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding value, MessagePackSerializerOptions options)
        {
            // A null binding is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Three values follow.
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.GuestId, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.CategoryId, options);
            // The flag is written directly as a MessagePack boolean.
            writer.Write(value.IsDeleted);
        }

        /// <summary>
        /// Collects the three slots into locals and builds the binding through its constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();
            var __GuestId__ = default(global::System.Guid);
            var __CategoryId__ = default(global::System.Guid);
            // A 2-slot input reaches the constructor with IsDeleted false.
            var __IsDeleted__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __GuestId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __CategoryId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __IsDeleted__ = reader.ReadBoolean();
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }
            // The constructor receives the values read or their defaults.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestCategoryBinding(__GuestId__, __CategoryId__, __IsDeleted__);
            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Links a guest to an optional referrer as a 2-slot array: GuestId, then a nullable
    /// ReferrerId. It is used for both referrer slots, 16 and 17, of the batch.
    /// </summary>
    internal sealed class GuestReferrerFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer>
    {

        /// <summary>
        /// Writes GuestId and then ReferrerId, which is nil when there is no referrer.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer value, MessagePackSerializerOptions options)
        {
            // A null entry is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Two values follow.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.GuestId, options);
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Serialize(ref writer, value.ReferrerId, options);
        }

        /// <summary>
        /// Setter-based reader over the slots present.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor; a 1-slot input leaves ReferrerId at its
            // constructor value.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestReferrer();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.GuestId = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.ReferrerId = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Pairs a server-side guest id with a reported flag, as a 2-slot array built through the
    /// constructor: ServerGuestId, IsReportedToMain.
    /// </summary>
    internal sealed class GuestToPosLinkFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLink>
    {

        /// <summary>
        /// Writes the Guid and then the flag.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLink value, MessagePackSerializerOptions options)
        {
            // A null link is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Two values follow.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.ServerGuestId, options);
            // The flag is written directly as a boolean.
            writer.Write(value.IsReportedToMain);
        }

        /// <summary>
        /// Reads both slots into locals and calls the two-argument constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLink Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();
            var __ServerGuestId__ = default(global::System.Guid);
            // A 1-slot input gives IsReportedToMain false.
            var __IsReportedToMain__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ServerGuestId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __IsReportedToMain__ = reader.ReadBoolean();
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Constructor called once all slots are read.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.GuestToPosLink(__ServerGuestId__, __IsReportedToMain__);
            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A magnetic card travels as 6 slots: Id, Track, Number, MainServerGuestId, PosGuestId,
    /// IsDeleted. It has two string slots and two nullable Guid slots, each pair adjacent, so only
    /// the slot order separates track from number and main-server id from POS id.
    /// </summary>
    internal sealed class MagnetCardFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard>
    {

        /// <summary>
        /// Writes the six slots in key order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard value, MessagePackSerializerOptions options)
        {
            // A null card is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Six values follow.
            writer.WriteArrayHeader(6);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Track, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Number, options);
            // Either guest id may be nil; each is written through the nullable Guid formatter.
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Serialize(ref writer, value.MainServerGuestId, options);
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Serialize(ref writer, value.PosGuestId, options);
            writer.Write(value.IsDeleted);
        }

        /// <summary>
        /// Setter-based reader over the slots present.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor; absent slots keep its values.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Guests.MagnetCard();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Track = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.Number = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.MainServerGuestId = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.PosGuestId = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        ____result.IsDeleted = reader.ReadBoolean();
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.ServerCommands
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Reports exchange timing as a 4-slot array built through the constructor: LastExchangeTime,
    /// LastSuccessExchangeTime, LastErrorExchangeTime, LastErrorExchangeMessage. The first three
    /// are nullable DateTime values of the same type, so their order alone tells them apart.
    /// </summary>
    internal sealed class PosExchangeInfoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.PosExchangeInfo>
    {

        /// <summary>
        /// Writes the three times and then the message.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.PosExchangeInfo value, MessagePackSerializerOptions options)
        {
            // A null info is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Four values follow.
            writer.WriteArrayHeader(4);
            // Each time is nil when unset and otherwise written by the resolver's DateTime
            // formatter.
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref writer, value.LastExchangeTime, options);
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref writer, value.LastSuccessExchangeTime, options);
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref writer, value.LastErrorExchangeTime, options);
            // The error message is the last slot and may be nil.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LastErrorExchangeMessage, options);
        }

        /// <summary>
        /// Gathers the four slots into locals and calls the four-argument constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.PosExchangeInfo Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();
            // All locals start at default, so a missing slot reaches the constructor as null.
            var __LastExchangeTime__ = default(global::System.Nullable<global::System.DateTime>);
            var __LastSuccessExchangeTime__ = default(global::System.Nullable<global::System.DateTime>);
            var __LastErrorExchangeTime__ = default(global::System.Nullable<global::System.DateTime>);
            var __LastErrorExchangeMessage__ = default(string);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __LastExchangeTime__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __LastSuccessExchangeTime__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __LastErrorExchangeTime__ = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        __LastErrorExchangeMessage__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Constructor called after the loop with the values read or their defaults.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.PosExchangeInfo(__LastExchangeTime__, __LastSuccessExchangeTime__, __LastErrorExchangeTime__, __LastErrorExchangeMessage__);
            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.ServerCommands
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A credential report travels as 4 slots built through the constructor: CredentialId,
    /// AppliedAt, State, Reason. State is an enum written as an int.
    /// </summary>
    internal sealed class RabbitMqCredentialReportFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReport>
    {

        /// <summary>
        /// Writes the id, the time, the state and the reason in that order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReport value, MessagePackSerializerOptions options)
        {
            // A null report is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Four values follow.
            writer.WriteArrayHeader(4);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.CredentialId, options);
            // AppliedAt is a non-nullable DateTimeOffset, so it is always present on the wire.
            formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Serialize(ref writer, value.AppliedAt, options);
            // State goes through RabbitMqCredentialReportStateFormatter from this file.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportState>().Serialize(ref writer, value.State, options);
            // Reason may be nil.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Reason, options);
        }

        /// <summary>
        /// Gathers the four slots into locals and builds the report through its constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReport Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();
            var __CredentialId__ = default(global::System.Guid);
            // A missing AppliedAt reaches the constructor as the default DateTimeOffset.
            var __AppliedAt__ = default(global::System.DateTimeOffset);
            // A missing State becomes the enum's value 0.
            var __State__ = default(global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportState);
            var __Reason__ = default(string);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __CredentialId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __AppliedAt__ = formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __State__ = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportState>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        __Reason__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Constructor call after all slots are read.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReport(__CredentialId__, __AppliedAt__, __State__, __Reason__);
            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.ServerCommands
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A server command travels as 4 slots: Type, Message, CommandParametersJson, Revision. The
    /// first three are strings in adjacent slots, so their order is the only thing that separates
    /// them; Revision is a nullable long.
    /// </summary>
    internal sealed class ServerCommandFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommand>
    {

        /// <summary>
        /// Writes the three strings and then the optional revision.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommand value, MessagePackSerializerOptions options)
        {
            // A null command is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Four values follow.
            writer.WriteArrayHeader(4);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Type, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Message, options);
            // The parameters are carried as one opaque string; this formatter does not parse it.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CommandParametersJson, options);
            // Revision is nil when absent; otherwise the nullable long formatter writes the
            // number.
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<long>>().Serialize(ref writer, value.Revision, options);
        }

        /// <summary>
        /// Setter-based reader over the slots present.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommand Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor; absent slots keep its values.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.ServerCommand();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Type = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Message = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.CommandParametersJson = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.Revision = formatterResolver.GetFormatterWithVerify<global::System.Nullable<long>>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.ServerCommands
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// The State slot of a credential report, written as an int.
    /// </summary>
    internal sealed class RabbitMqCredentialReportStateFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportState>
    {

        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportState value, MessagePackSerializerOptions options)
        {
            // A bare integer, one byte for members up to 127.
            writer.Write((int)value);
        }

        public global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportState Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without checking for a defined member.
            return (global::Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.RabbitMqCredentialReportState)reader.ReadInt32();
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A login entry travels as 2 string slots, UserName then PasswordHash, built through the
    /// constructor. Both slots are strings, so their order alone separates them.
    /// </summary>
    internal sealed class ApiClientLoginEntryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntry>
    {

        /// <summary>
        /// Writes the two strings in key order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntry value, MessagePackSerializerOptions options)
        {
            // A null entry is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Two values follow.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.UserName, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PasswordHash, options);
        }

        /// <summary>
        /// Reads both strings into locals and calls the two-argument constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntry Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();
            var __UserName__ = default(string);
            // A 1-slot input reaches the constructor with a null second string.
            var __PasswordHash__ = default(string);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __UserName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __PasswordHash__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Constructor call after the loop.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntry(__UserName__, __PasswordHash__);
            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A combo category travels as 3 slots: Id, IsDeleted, Name. Here the flag comes before the
    /// name, unlike CertificateSeries, so each type's own slot list decides the order.
    /// </summary>
    internal sealed class ComboCategoryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory>
    {

        /// <summary>
        /// Writes the Guid, the flag and then the name.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory value, MessagePackSerializerOptions options)
        {
            // A null category is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Three values follow.
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            writer.Write(value.IsDeleted);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
        }

        /// <summary>
        /// Setter-based reader over the slots present.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.IsDeleted = reader.ReadBoolean();
                        break;
                    case 2:
                        ____result.Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Custom counter settings travel as 5 slots built through the constructor: Id, Readiness,
    /// Period, CounterType, Value. Three enums sit side by side, and each is written as an int by
    /// its own formatter.
    /// </summary>
    internal sealed class CustomCounterSettingsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettings>
    {

        /// <summary>
        /// Writes the id, the three enums and then the int value.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettings value, MessagePackSerializerOptions options)
        {
            // A null settings object is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Five values follow.
            writer.WriteArrayHeader(5);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            // Readiness, Period and CounterType use CounterReadinessFormatter,
            // CounterPeriodFormatter and CustomCounterTypeFormatter from this file.
            formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CounterReadiness>().Serialize(ref writer, value.Readiness, options);
            formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CounterPeriod>().Serialize(ref writer, value.Period, options);
            formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CustomCounterType>().Serialize(ref writer, value.CounterType, options);
            // Value is a plain int written directly.
            writer.Write(value.Value);
        }

        /// <summary>
        /// Gathers the five slots into locals and calls the five-argument constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettings Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();
            // All locals start at default, so each enum falls back to its value 0 and Value to 0
            // when its slot is missing.
            var __Id__ = default(global::System.Guid);
            var __Readiness__ = default(global::jalneLio.Common.Enums.CounterReadiness);
            var __Period__ = default(global::jalneLio.Common.Enums.CounterPeriod);
            var __CounterType__ = default(global::jalneLio.Common.Enums.CustomCounterType);
            var __Value__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Id__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __Readiness__ = formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CounterReadiness>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __Period__ = formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CounterPeriod>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        __CounterType__ = formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CustomCounterType>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        // Read with ReadInt32 to match the direct write.
                        __Value__ = reader.ReadInt32();
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Constructor call after the loop.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettings(__Id__, __Readiness__, __Period__, __CounterType__, __Value__);
            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A guest category travels as 6 slots: Id, IsActive, IsDeleted, Name, IsDefaultForNewGuests,
    /// Mask. Mask is a long written directly and read with ReadInt64, so a mask with its high bits
    /// set keeps its full 64 bits.
    /// </summary>
    internal sealed class GuestCategoryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory>
    {

        /// <summary>
        /// Writes the six slots in key order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory value, MessagePackSerializerOptions options)
        {
            // A null category is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Six values follow.
            writer.WriteArrayHeader(6);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            // IsActive and IsDeleted are adjacent booleans, so reordering them would quietly swap
            // their meanings.
            writer.Write(value.IsActive);
            writer.Write(value.IsDeleted);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
            writer.Write(value.IsDefaultForNewGuests);
            // Mask is written in the shortest integer form its value allows.
            writer.Write(value.Mask);
        }

        /// <summary>
        /// Setter-based reader over the slots present.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor; a 5-slot input leaves Mask at its
            // constructor value.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.IsActive = reader.ReadBoolean();
                        break;
                    case 2:
                        ____result.IsDeleted = reader.ReadBoolean();
                        break;
                    case 3:
                        ____result.Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.IsDefaultForNewGuests = reader.ReadBoolean();
                        break;
                    case 5:
                        // ReadInt64 accepts any integer encoding up to 64 bits.
                        ____result.Mask = reader.ReadInt64();
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A loyalty counter travels as 2 slots built through the constructor: CounterId, Period.
    /// Period is an int-form enum.
    /// </summary>
    internal sealed class LoyaltyCounterFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter>
    {

        /// <summary>
        /// Writes the Guid and then the period.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter value, MessagePackSerializerOptions options)
        {
            // A null counter is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Two values follow.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.CounterId, options);
            formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CounterPeriod>().Serialize(ref writer, value.Period, options);
        }

        /// <summary>
        /// Reads both slots into locals and calls the two-argument constructor.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();
            var __CounterId__ = default(global::System.Guid);
            // A missing Period reaches the constructor as the enum's value 0.
            var __Period__ = default(global::jalneLio.Common.Enums.CounterPeriod);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __CounterId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __Period__ = formatterResolver.GetFormatterWithVerify<global::jalneLio.Common.Enums.CounterPeriod>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Constructor call after the loop.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter(__CounterId__, __Period__);
            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A marketing campaign travels as 13 slots. Slots 7, 8 and 12 hold lists of action-condition
    /// bindings, written through the IList formatter of case 30, so each campaign carries its
    /// bindings and their actions and conditions nested inside it.
    /// </summary>
    internal sealed class MarketingCampaignFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign>
    {

        /// <summary>
        /// Writes the 13 slots in key order; the three binding lists sit at 7, 8 and 12, not next
        /// to each other.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign value, MessagePackSerializerOptions options)
        {
            // A null campaign is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Thirteen values follow.
            writer.WriteArrayHeader(13);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            writer.Write(value.IsActive);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
            // PeriodFrom is a non-nullable DateTime, and PeriodTo in the next slot is nullable, so
            // an open-ended campaign carries nil in slot 4.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.PeriodFrom, options);
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Serialize(ref writer, value.PeriodTo, options);
            // NameForUser and BillComment are adjacent strings, so only their order separates
            // them.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.NameForUser, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.BillComment, options);
            // Bindings and OverdraftBindings share the list type; each is nil when its property is
            // null.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding>>().Serialize(ref writer, value.Bindings, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding>>().Serialize(ref writer, value.OverdraftBindings, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.ProgramId, options);
            // CanHoldMoney is a plain boolean written directly.
            writer.Write(value.CanHoldMoney);
            // HoldCampaignId may be nil.
            formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Serialize(ref writer, value.HoldCampaignId, options);
            // RegistrationBindings is the last slot, index 12; a 12-slot input leaves it at its
            // constructor value.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding>>().Serialize(ref writer, value.RegistrationBindings, options);
        }

        /// <summary>
        /// Setter-based reader over the slots present; nested binding lists are read by their own
        /// formatters, each of which adds a depth level.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // One depth level for the campaign; each binding, and each action and condition inside
            // it, adds another while it is read.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.IsActive = reader.ReadBoolean();
                        break;
                    case 2:
                        ____result.Name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.PeriodFrom = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.PeriodTo = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.DateTime>>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        ____result.NameForUser = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 6:
                        ____result.BillComment = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 7:
                        ____result.Bindings = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding>>().Deserialize(ref reader, options);
                        break;
                    case 8:
                        ____result.OverdraftBindings = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding>>().Deserialize(ref reader, options);
                        break;
                    case 9:
                        ____result.ProgramId = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 10:
                        ____result.CanHoldMoney = reader.ReadBoolean();
                        break;
                    case 11:
                        ____result.HoldCampaignId = formatterResolver.GetFormatterWithVerify<global::System.Nullable<global::System.Guid>>().Deserialize(ref reader, options);
                        break;
                    case 12:
                        ____result.RegistrationBindings = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding>>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A campaign action travels as 3 slots: Id, TypeName, Settings. Settings is carried as one
    /// string and not interpreted here.
    /// </summary>
    internal sealed class MarketingCampaignActionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction>
    {

        /// <summary>
        /// Writes the Guid and the two strings in key order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction value, MessagePackSerializerOptions options)
        {
            // A null action is one nil, which the IList formatter may write as an element.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Three values follow.
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TypeName, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Settings, options);
        }

        /// <summary>
        /// Setter-based reader over the slots present.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.TypeName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.Settings = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Joins lists of actions and conditions with a priority, a stop flag and a section, as a
    /// 6-slot array: Id, Actions, Conditions, Priority, StopFurtherExecution, Section. The two
    /// lists go through the IList formatters of cases 29 and 31.
    /// </summary>
    internal sealed class MarketingCampaignActionConditionBindingFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding>
    {

        /// <summary>
        /// Writes the id, both lists, the priority, the flag and the section in key order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding value, MessagePackSerializerOptions options)
        {
            // A null binding is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Six values follow.
            writer.WriteArrayHeader(6);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            // Each list is nil when its property is null, and otherwise an array of actions or
            // conditions.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction>>().Serialize(ref writer, value.Actions, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition>>().Serialize(ref writer, value.Conditions, options);
            // Priority is a plain int written directly.
            writer.Write(value.Priority);
            writer.Write(value.StopFurtherExecution);
            // Section is written as an int by ActionConditionSectionFormatter.
            formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSection>().Serialize(ref writer, value.Section, options);
        }

        /// <summary>
        /// Setter-based reader; the nested lists are read before the scalar slots because they come
        /// first in the slot order.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; the nested actions and conditions each add a level while they are
            // read.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor; a 5-slot input leaves Section at its
            // constructor value.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Actions = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction>>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.Conditions = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IList<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition>>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        // Read with ReadInt32 to match the direct write.
                        ____result.Priority = reader.ReadInt32();
                        break;
                    case 4:
                        ____result.StopFurtherExecution = reader.ReadBoolean();
                        break;
                    case 5:
                        ____result.Section = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSection>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// A campaign condition uses the same three-slot layout as an action (Id, TypeName, Settings),
    /// but it is a separate type with its own formatter and table entry.
    /// </summary>
    internal sealed class MarketingCampaignConditionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition>
    {

        /// <summary>
        /// Writes the Guid and the two strings in key order.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition value, MessagePackSerializerOptions options)
        {
            // A null condition is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Three values follow.
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.TypeName, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Settings, options);
        }

        /// <summary>
        /// Setter-based reader over the slots present.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Id = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.TypeName = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.Settings = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Links a campaign to a wallet as 2 Guid slots, MarketingCampaignId then WalletId, filled
    /// through setters. Both slots are Guids, so their order is the only thing that says which is
    /// which.
    /// </summary>
    internal sealed class MarketingCampaignToWalletBindingFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding>
    {

        /// <summary>
        /// Writes the campaign id first, then the wallet id.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding value, MessagePackSerializerOptions options)
        {
            // A null link is one nil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Two values follow.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.MarketingCampaignId, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.WalletId, options);
        }

        /// <summary>
        /// Setter-based reader over the slots present.
        /// </summary>
        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth; lowered before return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The stored count bounds the loop.
            var length = reader.ReadArrayHeader();

            // Built with the parameterless constructor.
            var ____result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.MarketingCampaignId = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.WalletId = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                        break;
                    // Extra slots are skipped.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Depth restored.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// The Section slot of an action-condition binding, written as an int.
    /// </summary>
    internal sealed class ActionConditionSectionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSection>
    {

        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSection value, MessagePackSerializerOptions options)
        {
            // A bare integer, one byte for members up to 127.
            writer.Write((int)value);
        }

        public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSection Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without checking for a defined member.
            return (global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSection)reader.ReadInt32();
        }
    }
}

namespace MessagePack.Quarimex.Server.Contracts.Versioning
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Writes GlobalContractsVersion as an int, like the other int-form enums in this file.
    /// </summary>
    internal sealed class GlobalContractsVersionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Versioning.GlobalContractsVersion>
    {

        public void Serialize(ref MessagePackWriter writer, global::Quarimex.Server.Contracts.Versioning.GlobalContractsVersion value, MessagePackSerializerOptions options)
        {
            // The writer picks the shortest integer form for the value.
            writer.Write((int)value);
        }

        public global::Quarimex.Server.Contracts.Versioning.GlobalContractsVersion Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Any int is accepted and cast as is.
            return (global::Quarimex.Server.Contracts.Versioning.GlobalContractsVersion)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Slot 4 of a certificate, written as an int.
    /// </summary>
    internal sealed class CertificateStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.CertificateStatus>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.CertificateStatus value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.CertificateStatus Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.CertificateStatus)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Slot 3 of a certificate, written as an int.
    /// </summary>
    internal sealed class CertificateTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.CertificateType>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.CertificateType value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.CertificateType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.CertificateType)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// CounterMetric uses the int form, reachable through the resolver as case 42.
    /// </summary>
    internal sealed class CounterMetricFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.CounterMetric>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.CounterMetric value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.CounterMetric Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.CounterMetric)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Used for the Period slot of both CustomCounterSettings and LoyaltyCounter, so both carry it
    /// as an int.
    /// </summary>
    internal sealed class CounterPeriodFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.CounterPeriod>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.CounterPeriod value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.CounterPeriod Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.CounterPeriod)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// The Readiness slot of CustomCounterSettings, written as an int.
    /// </summary>
    internal sealed class CounterReadinessFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.CounterReadiness>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.CounterReadiness value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.CounterReadiness Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.CounterReadiness)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// The CounterType slot of CustomCounterSettings, written as an int.
    /// </summary>
    internal sealed class CustomCounterTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.CustomCounterType>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.CustomCounterType value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.CustomCounterType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.CustomCounterType)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// PersonalDataConsentStatus uses the int form, reachable as case 46.
    /// </summary>
    internal sealed class PersonalDataConsentStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.PersonalDataConsentStatus>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.PersonalDataConsentStatus value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.PersonalDataConsentStatus Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.PersonalDataConsentStatus)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// The second byte-form enum beside GuestCategoryMasksMode: it is written with a byte cast and
    /// read with ReadByte, so its wire range is 0 to 255.
    /// </summary>
    internal sealed class PosSyncModeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.PosSyncMode>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.PosSyncMode value, MessagePackSerializerOptions options)
        {
            // Values up to 127 become one fixint byte; 128 to 255 take the two-byte uint8 form.
            writer.Write((byte)value);
        }

        public global::jalneLio.Common.Enums.PosSyncMode Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // ReadByte expects an integer within the byte range.
            return (global::jalneLio.Common.Enums.PosSyncMode)reader.ReadByte();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// ProgramType uses the int form, reachable as case 48.
    /// </summary>
    internal sealed class ProgramTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.ProgramType>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.ProgramType value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.ProgramType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.ProgramType)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// RefillType uses the int form, reachable as case 49.
    /// </summary>
    internal sealed class RefillTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.RefillType>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.RefillType value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.RefillType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.RefillType)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Sex uses the int form, reachable as case 50.
    /// </summary>
    internal sealed class SexFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.Sex>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.Sex value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.Sex Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.Sex)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// SourceOfChange uses the int form, reachable as case 51.
    /// </summary>
    internal sealed class SourceOfChangeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.SourceOfChange>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.SourceOfChange value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.SourceOfChange Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation.
            return (global::jalneLio.Common.Enums.SourceOfChange)reader.ReadInt32();
        }
    }
}

namespace MessagePack.jalneLio.Common.Enums
{
    using System;
    using MessagePack;


    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Serves WalletNotificationType directly and also as the inner formatter of the nullable form
    /// in case 17, which writes nil for a missing value and otherwise the same integer.
    /// </summary>
    internal sealed class WalletNotificationTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::jalneLio.Common.Enums.WalletNotificationType>
    {

        public void Serialize(ref MessagePackWriter writer, global::jalneLio.Common.Enums.WalletNotificationType value, MessagePackSerializerOptions options)
        {
            // A bare integer in its shortest form; the nullable wrapper calls this only when a
            // value is present.
            writer.Write((int)value);
        }

        public global::jalneLio.Common.Enums.WalletNotificationType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Cast without validation; the last enum formatter in the table, case 52.
            return (global::jalneLio.Common.Enums.WalletNotificationType)reader.ReadInt32();
        }
    }
}
