/*
 * Carries a settings snapshot for synchronization. It holds many optional collections, the
 * organization settings, the highest revision included and the time counters were last
 * recalculated. Any collection may be null, so callers can use the NotNull views, IsNotEmpty or
 * Count, which all treat a null collection as empty. A nested MessagePack formatter writes the
 * twelve keyed members as an array in Key order and reads them back by position. The Key indices,
 * the write order in Serialize and the cases in Deserialize must therefore stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MessagePack;
using MessagePack.Formatters;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    [DataContract(Name = "synchronizeSettingsResponse")]
    [MessagePackObject]
    public class SynchronizeSettingsResponse
    {
        /// <summary>
        /// Used by serializers and by the nested formatter, which then fills members through their
        /// internal or protected setters.
        /// </summary>
        public SynchronizeSettingsResponse() { }

        /// <summary>
        /// The only collection marked required in the data contract, yet the property itself can
        /// still hold null.
        /// </summary>
        [DataMember(Name = "marketingCampaigns", IsRequired = true)]
        [Key(0)]
        public ICollection<MarketingCampaign> MarketingCampaigns { get; internal set; }

        /// <summary>
        /// The data-contract name is "common", not the property name, so contract readers look for
        /// that key.
        /// </summary>
        [DataMember(Name = "common", IsRequired = false)]
        [Key(1)]
        public OrganizationSettings Organization { get; internal set; }

        [DataMember(Name = "wallets", IsRequired = false)]
        [Key(2)]
        public ICollection<Wallet> Wallets { get; internal set; }

        [DataMember(Name = "marketingCampaignToWalletBindings", IsRequired = false)]
        [Key(3)]
        public ICollection<MarketingCampaignToWalletBinding> MarketingCampaignToWalletBindings { get; internal set; }

        [DataMember(Name = "guestCategories", IsRequired = false)]
        [Key(4)]
        public ICollection<GuestCategory> GuestCategories { get; internal set; }

        [DataMember(Name = "comboCategories", IsRequired = false)]
        [Key(5)]
        public ICollection<ComboCategory> ComboCategories { get; internal set; }

        [DataMember(Name = "programs", IsRequired = false)]
        [Key(6)]
        public ICollection<Program> Programs { get; set; }

        [DataMember(Name = "apiClients", IsRequired = false)]
        [Key(7)]
        public ICollection<ApiClientLoginEntry> ApiClients { get; set; }

        [DataMember(Name = "loyaltyCounters", IsRequired = false)]
        [Key(8)]
        public ICollection<LoyaltyCounter> LoyaltyCounters { get; set; }

        /// <summary>
        /// Required, and it can never be null because it is a long. If a MessagePack array is too
        /// short to reach index 9, this stays 0.
        /// </summary>
        [DataMember(Name = "maxRevision", IsRequired = true)]
        [Key(9)]
        public long MaxRevision { get; protected set; }

        /// <summary>
        /// Key 10 comes after MaxRevision at 9, so in the array the counter settings follow the
        /// revision number.
        /// </summary>
        [DataMember(Name = "customCounterSettings", IsRequired = false)]
        [Key(10)]
        public ICollection<CustomCounterSettings> CustomCounterSettings { get; set; }
        /// <summary>
        /// Key 11 is the last index, which is why the formatter writes an array header of 12.
        /// </summary>
        [Key(11)]
        [DataMember(Name = "lastCountersRecalculateDateUtc", IsRequired = false)]
        public DateTime? LastCountersRecalculateDateUtc { get; set; }

        /// <summary>
        /// Null-safe view: a null collection reads as an empty sequence rather than null.
        /// </summary>
        [IgnoreMember]
        public IEnumerable<MarketingCampaign> MarketingCampaignsNotNull => MarketingCampaigns ?? Enumerable.Empty<MarketingCampaign>();

        [IgnoreMember]
        public IEnumerable<Wallet> WalletsNotNull => Wallets ?? Enumerable.Empty<Wallet>();

        [IgnoreMember]
        public IEnumerable<MarketingCampaignToWalletBinding> MarketingCampaignToWalletBindingsNotNull => MarketingCampaignToWalletBindings ?? Enumerable.Empty<MarketingCampaignToWalletBinding>();

        [IgnoreMember]
        public IEnumerable<GuestCategory> GuestCategoriesNotNull => GuestCategories ?? Enumerable.Empty<GuestCategory>();

        [IgnoreMember]
        public IEnumerable<ComboCategory> ComboCategoriesNotNull => ComboCategories ?? Enumerable.Empty<ComboCategory>();

        [IgnoreMember]
        public IEnumerable<Program> ProgramsNotNull => Programs ?? Enumerable.Empty<Program>();


        /// <summary>
        /// Checks only the six collections that have NotNull views. Organization, ApiClients,
        /// LoyaltyCounters and CustomCounterSettings are not considered, so a response holding only
        /// API clients gives false while Count is above 0.
        /// </summary>
        [IgnoreMember]
        public bool IsNotEmpty => MarketingCampaignsNotNull.Any() || GuestCategoriesNotNull.Any() || WalletsNotNull.Any() || MarketingCampaignToWalletBindingsNotNull.Any() || ComboCategoriesNotNull.Any() || ProgramsNotNull.Any();

        /// <summary>
        /// Assigns each argument as given, with no null checks, so the response holds references to
        /// the caller's collections.
        /// </summary>
        public SynchronizeSettingsResponse(ICollection<MarketingCampaign> marketingCampaigns,
            OrganizationSettings organizationSettings, ICollection<Wallet> wallets, ICollection<MarketingCampaignToWalletBinding> marketingCampaignToWalletBindings, ICollection<GuestCategory> guestCategories, ICollection<ComboCategory> comboCategories, ICollection<Program> programs, ICollection<ApiClientLoginEntry> apiClients, ICollection<LoyaltyCounter> loyaltyCounters, ICollection<CustomCounterSettings> customCounterSettings, long maxRevision, DateTime? lastCounterRecalculateDateUtc)
        {
            MarketingCampaigns = marketingCampaigns;
            Organization = organizationSettings;
            Wallets = wallets;
            MarketingCampaignToWalletBindings = marketingCampaignToWalletBindings;
            GuestCategories = guestCategories;
            ComboCategories = comboCategories;
            Programs = programs;
            ApiClients = apiClients;
            LoyaltyCounters = loyaltyCounters;
            CustomCounterSettings = customCounterSettings;
            MaxRevision = maxRevision;
            LastCountersRecalculateDateUtc = lastCounterRecalculateDateUtc;
        }

        /// <summary>
        /// Sums the sizes of nine collections, counting null as 0; Organization, MaxRevision and
        /// the date add nothing. For example, 2 campaigns, null wallets, 3 programs and 1 API
        /// client give 2 + 0 + 3 + 1 = 6. LINQ Count on an ICollection uses its stored count rather
        /// than enumerating.
        /// </summary>
        [IgnoreMember]
        public int Count => MarketingCampaignsNotNull.Count() + WalletsNotNull.Count() +
                            MarketingCampaignToWalletBindingsNotNull.Count() + GuestCategoriesNotNull.Count() +
                            ComboCategoriesNotNull.Count() + ProgramsNotNull.Count() + (ApiClients?.Count ?? 0) + (LoyaltyCounters?.Count ?? 0) + (CustomCounterSettings?.Count() ?? 0);

        /// <summary>
        /// Positional MessagePack formatter that sends members as a plain array, not a map, so each
        /// element's index alone identifies its member.
        /// </summary>
        internal sealed class SynchronizeSettingsResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.SynchronizeSettingsResponse>
        {
            public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Quarimex.Server.Contracts.Data.Synchronize.Settings.SynchronizeSettingsResponse value, global::MessagePack.MessagePackSerializerOptions options)
            {
                // A null response is written as a single nil, which Deserialize turns back into
                // null.
                if(value == null)
                {
                    writer.WriteNil();
                    return;
                }
                // The resolver is read once and supplies the formatter for each member's declared
                // type.
                var formatterResolver = options.Resolver;
                // Twelve elements, one for each Key from 0 to 11. This count must match the number
                // of writes below, or the header will disagree with the data.
                writer.WriteArrayHeader(12);
                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign>>().Serialize(ref writer, value.MarketingCampaigns, options);
                formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.OrganizationSettings>().Serialize(ref writer, value.Organization, options);
                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet>>().Serialize(ref writer, value.Wallets, options);
                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding>>().Serialize(ref writer, value.MarketingCampaignToWalletBindings, options);
                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory>>().Serialize(ref writer, value.GuestCategories, options);
                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory>>().Serialize(ref writer, value.ComboCategories, options);
                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Program>>().Serialize(ref writer, value.Programs, options);
                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntry>>().Serialize(ref writer, value.ApiClients, options);
                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter>>().Serialize(ref writer, value.LoyaltyCounters, options);
                // MaxRevision at index 9 is written directly as an integer, matching ReadInt64 in
                // Deserialize.
                writer.Write(value.MaxRevision);
                formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettings>>().Serialize(ref writer, value.CustomCounterSettings, options);
                formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Serialize(ref writer, value.LastCountersRecalculateDateUtc, options);
            }

            public global::Quarimex.Server.Contracts.Data.Synchronize.Settings.SynchronizeSettingsResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
            {
                // A nil where the array should be yields null rather than an empty response.
                if(reader.TryReadNil())
                {
                    return null;
                }

                // Raises the reader's depth and checks it against the nesting limit in the
                // security options. The matching decrement happens just before returning.
                options.Security.DepthStep(ref reader);
                var formatterResolver = options.Resolver;
                // The length comes from the data, so arrays with fewer or more elements than
                // twelve can still be read.
                var length = reader.ReadArrayHeader();
                // Starts from the parameterless constructor, so any index missing from the array
                // keeps its default: null collections, null date and MaxRevision 0.
                var result = new global::Quarimex.Server.Contracts.Data.Synchronize.Settings.SynchronizeSettingsResponse();

                // Dispatches on position, so element i fills the member with Key i.
                for(int i = 0;i < length;i++)
                {
                    switch(i)
                    {
                        case 0:
                            result.MarketingCampaigns = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign>>().Deserialize(ref reader, options);
                            continue;
                        case 1:
                            result.Organization = formatterResolver.GetFormatterWithVerify<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.OrganizationSettings>().Deserialize(ref reader, options);
                            continue;
                        case 2:
                            result.Wallets = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Wallet>>().Deserialize(ref reader, options);
                            continue;
                        case 3:
                            result.MarketingCampaignToWalletBindings = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignToWalletBinding>>().Deserialize(ref reader, options);
                            continue;
                        case 4:
                            result.GuestCategories = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.GuestCategory>>().Deserialize(ref reader, options);
                            continue;
                        case 5:
                            result.ComboCategories = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ComboCategory>>().Deserialize(ref reader, options);
                            continue;
                        case 6:
                            result.Programs = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.Program>>().Deserialize(ref reader, options);
                            continue;
                        case 7:
                            result.ApiClients = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.ApiClientLoginEntry>>().Deserialize(ref reader, options);
                            continue;
                        case 8:
                            result.LoyaltyCounters = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.LoyaltyCounter>>().Deserialize(ref reader, options);
                            continue;
                        case 9:
                            // Reads index 9 as a 64-bit integer, mirroring the direct write in
                            // Serialize.
                            result.MaxRevision = reader.ReadInt64();
                            continue;
                        case 10:
                            result.CustomCounterSettings = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.ICollection<global::Quarimex.Server.Contracts.Data.Synchronize.Settings.CustomCounterSettings>>().Deserialize(ref reader, options);
                            continue;
                        case 11:
                            // The nullable date sits at the last index, so a nil element there
                            // gives null.
                            result.LastCountersRecalculateDateUtc = formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Deserialize(ref reader, options);
                            continue;
                        // Elements past index 11 are skipped, which keeps the reader aligned with
                        // whatever follows this object.
                        default:
                            reader.Skip();
                            continue;
                    }
                }

                // Undoes the DepthStep above, so the depth count is correct for sibling objects.
                reader.Depth--;
                return result;
            }
        }
    }
}
