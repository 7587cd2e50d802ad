/*
 * Settings batch holding campaigns, organization settings, wallets, campaign-to-wallet bindings,
 * guest and combo categories, programs, API clients and loyalty counters, plus the highest
 * revision it covers. The NotNull properties wrap the optional arrays so callers can enumerate
 * them without null checks. IsNotEmpty builds on those wrappers.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Settings;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MessagePack;

[DataContract(Name = "synchronizeSettingsResponse")]
[MessagePackObject]
public class SynchronizeSettingsResponse
{
	public SynchronizeSettingsResponse() { }

	/// <summary>
	/// Only marketingCampaigns and maxRevision are required on the wire. The other arrays may be
	/// absent and then stay null.
	/// </summary>
	[DataMember(Name = "marketingCampaigns", IsRequired = true)]
	[Key(0)]
	public MarketingCampaign[] MarketingCampaigns { get; internal set; }

	/// <summary>
	/// The wire name is common, not organization, so payloads must use that key.
	/// </summary>
	[DataMember(Name = "common", IsRequired = false)]
	[Key(1)]
	public OrganizationSettings Organization { get; internal set; }

	[DataMember(Name = "wallets", IsRequired = false)]
	[Key(2)]
	public Wallet[] Wallets { get; internal set; }

	[DataMember(Name = "marketingCampaignToWalletBindings", IsRequired = false)]
	[Key(3)]
	public MarketingCampaignToWalletBinding[] MarketingCampaignToWalletBindings { get; internal set; }

	[DataMember(Name = "guestCategories", IsRequired = false)]
	[Key(4)]
	public GuestCategory[] GuestCategories { get; internal set; }

	[DataMember(Name = "comboCategories", IsRequired = false)]
	[Key(5)]
	public ComboCategory[] ComboCategories { get; internal set; }

	[DataMember(Name = "programs", IsRequired = false)]
	[Key(6)]
	public Program[] Programs { get; set; }

	[DataMember(Name = "apiClients", IsRequired = false)]
	[Key(7)]
	public ApiClientLoginEntry[] ApiClients { get; set; }

	[DataMember(Name ="loyaltyCounters", IsRequired = false)]
	[Key(8)]
	public LoyaltyCounter[] LoyaltyCounters { get; set; }

	[DataMember(Name = "maxRevision", IsRequired = true)]
	[Key(9)]
	public long MaxRevision { get; protected set; }

	/// <summary>
	/// Each NotNull property returns the array when present and an empty sequence when it is null,
	/// never null itself.
	/// </summary>
	[IgnoreMember]
	public IEnumerable<MarketingCampaign> MarketingCampaignsNotNull => MarketingCampaigns ?? Enumerable.Empty<MarketingCampaign>();

	[IgnoreMember]
	public IEnumerable<Wallet> WalletsNotNull => Wallets ?? Enumerable.Empty<Wallet>();

	[IgnoreMember]
	public IEnumerable<MarketingCampaignToWalletBinding> MarketingCampaignToWalletBindingsNotNull
		=> MarketingCampaignToWalletBindings ?? Enumerable.Empty<MarketingCampaignToWalletBinding>();

	[IgnoreMember]
	public IEnumerable<GuestCategory> GuestCategoriesNotNull => GuestCategories ?? Enumerable.Empty<GuestCategory>();

	[IgnoreMember]
	public IEnumerable<ComboCategory> ComboCategoriesNotNull => ComboCategories ?? Enumerable.Empty<ComboCategory>();

	[IgnoreMember]
	public IEnumerable<Program> ProgramsNotNull => Programs ?? Enumerable.Empty<Program>();

	/// <summary>
	/// Short-circuits at the first of six collections that has an element. Organization,
	/// ApiClients, LoyaltyCounters and MaxRevision are not consulted, so a response holding only
	/// API clients reports false.
	/// </summary>
	[IgnoreMember]
	public bool IsNotEmpty => MarketingCampaignsNotNull.Any() ||
		GuestCategoriesNotNull.Any() || WalletsNotNull.Any() || MarketingCampaignToWalletBindingsNotNull.Any() || ComboCategoriesNotNull.Any() ||
		ProgramsNotNull.Any();

	/// <summary>
	/// Arrays are stored as given, so null arguments stay null and the NotNull views cover them.
	/// </summary>
	public SynchronizeSettingsResponse(MarketingCampaign[] marketingCampaigns, OrganizationSettings organization,
		Wallet[] wallets, MarketingCampaignToWalletBinding[] marketingCampaignToWalletBindings, GuestCategory[] guestCategories,
		ComboCategory[] comboCategories, Program[] programs, ApiClientLoginEntry[] apiClients, LoyaltyCounter[] loyaltyCounters,
		long maxRevision)
	{
		MarketingCampaigns = marketingCampaigns;
		Organization = organization;
		Wallets = wallets;
		MarketingCampaignToWalletBindings = marketingCampaignToWalletBindings;
		GuestCategories = guestCategories;
		ComboCategories = comboCategories;
		Programs = programs;
		ApiClients = apiClients;
		LoyaltyCounters = loyaltyCounters;
		MaxRevision = maxRevision;
	}
}
