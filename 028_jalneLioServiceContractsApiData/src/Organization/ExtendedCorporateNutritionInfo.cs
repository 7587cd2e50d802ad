/*
 * Carries one program's settings between service and client as a data contract: identity and
 * ownership ids, a service period given as two strings, flags, enum-typed kinds, a wallet id, and
 * the program's marketing campaigns and applied organization ids. The public constructor fills
 * every member in one call. All setters are public, so any member can be changed afterward. Nested
 * MarketingCampaignInfo entries are serialized inline under the "marketingCampaigns" key, so one
 * program carries its whole campaign tree.
 */
using jalneLio.Common.Enums;
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class ExtendedCorporateNutritionInfo
    {
        /// <summary>
        /// Private, so code outside the class cannot create an empty instance and must supply all
        /// sixteen values through the public constructor.
        /// </summary>
        private ExtendedCorporateNutritionInfo()
        {
        }

        /// <summary>
        /// Stores each argument as given, with no checks: null strings, null ids and null arrays
        /// all pass through. The arrays are kept by reference, so later edits to the caller's array
        /// show up in this object.
        /// </summary>
        public ExtendedCorporateNutritionInfo(Guid? id, string name, string description, string serviceFrom, string serviceTo,
                                Guid? organizationId, Guid? networkId, bool notifyAboutBalanceChanges, ProgramType programType, bool isActive,
                                Guid? walletId, MarketingCampaignInfo[] marketingCampaigns, Guid[] appliedOrganizations, TemplateType templateType, bool isExchangeRateEnabled, RefillType refillType)
        {
            Id = id;
            Name = name;
            Description = description;
            // ServiceFrom and ServiceTo are plain strings; nothing here parses them or checks that
            // From comes before To.
            ServiceFrom = serviceFrom;
            ServiceTo = serviceTo;
            OrganizationId = organizationId;
            NetworkId = networkId;
            NotifyAboutBalanceChanges = notifyAboutBalanceChanges;
            ProgramType = programType;
            IsActive = isActive;
            WalletId = walletId;
            MarketingCampaigns = marketingCampaigns;
            AppliedOrganizations = appliedOrganizations;
            TemplateType = templateType;
            IsExchangeRateEnabled = isExchangeRateEnabled;
            RefillType = refillType;
        }

        [DataMember(Name = "id")]
        public Guid? Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "serviceFrom")]
        public string ServiceFrom { get; set; }

        [DataMember(Name = "serviceTo")]
        public string ServiceTo { get; set; }

        [DataMember(Name = "organizationId")]
        public Guid? OrganizationId { get; set; }

        [DataMember(Name = "networkId")]
        public Guid? NetworkId { get; set; }

        [DataMember(Name = "notifyAboutBalanceChanges")]
        public bool NotifyAboutBalanceChanges { get; set; }

        [DataMember(Name = "programType")]
        public ProgramType ProgramType { get; set; }

        [DataMember(Name = "isActive")]
        public bool IsActive { get; set; }

        [DataMember(Name = "walletId")]
        public Guid? WalletId { get; set; }

        [DataMember(Name = "marketingCampaigns")]
        public MarketingCampaignInfo[] MarketingCampaigns { get; set; }

        [DataMember(Name = "appliedOrganizations")]
        public Guid[] AppliedOrganizations { get; set; }

        [DataMember(Name = "templateType")]
        public TemplateType TemplateType { get; set; }

        [DataMember(Name = "isExchangeRateEnabled")]
        public bool IsExchangeRateEnabled { get; set; }

        [DataMember(Name = "refillType")]
        public RefillType RefillType { get; set; }
    }
}
